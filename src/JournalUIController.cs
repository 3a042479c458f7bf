/*
 * Drives a two-page journal UI that shows either diary entries or costume cards. Start builds the
 * page-turn and fade tweens and then runs LoadJSONJournal, which reads both entry lists from JSON
 * resources and opens the current section on the latest unlocked spread. Page turns run as chained
 * tweens: the first tween shrinks one page, the second grows the other, and the second one's
 * completion runs ChangePage, which rebuilds the widgets for the new spread. Click and drag
 * handlers are unsubscribed after every accepted action. They are subscribed again when the panel
 * fade completes, or after the new-clue banner animation, and the Click, Drag and DragEnd flags
 * record whether each handler is currently attached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Journal user interface controller.
/// the general handle of all UI journal.
/// handles all the implementation, repositioning and disabling and enabling required
/// </summary>
public class JournalUIController : MonoBehaviour
{

    /// <summary>
    /// Which content the pages show. LoadJSONJournal and both ChangePage overloads branch on it,
    /// and chapter buttons only react while it is Diary.
    /// </summary>
    private enum OptionSelected
    {
        Diary,
        Map,
        Costume
    }

    /// <summary>
    /// Parallel to ChapterPage: button i jumps to the chapter starting at page ChapterPage[i].
    /// Loops over ChapterButton index ChapterPage with the same i, so ChapterPage must be at least
    /// as long.
    /// </summary>
    public GameObject[] ChapterButton;
    public int[] ChapterPage;

    /// <summary>
    /// When true, Diario shows a banner for the last entry on the spread, and the fade completion
    /// leaves input subscription to DestroyNewClueAnimation.
    /// </summary>
    public bool isNewClue;
    public float PageMoveTime;
    public float AlphaTime;
    public AudioClip AdvancePage;
    public AudioClip BackPage;
    public AudioClip NewClueAudio;

    [Space(10)]
    public UIButton ButtonClose;
    public GameObject ButtonDiary;
    public GameObject ButtonMap;
    public GameObject ButtonCostume;

    [Space(10)]
    public GameObject ContainerLeft, ContainerRight;

    [Space(10)]
    public GameObject WidgetPortada, WidgetClue, WidgetNewClue, WidgetCard;
    public Transform PanelNewClue;

    public UIPanel PanelPages;
    public UI2DSprite LeftPageImage, RightPageImage;

    [Space(10)]
    public RuntimeAnimatorController animatoriPhone;
    public RuntimeAnimatorController animatoriPad;
	
	// animation variable
	private bool DragEnd = false, Drag = false, Click = false;

    /// <summary>
    /// Set while a ChangePage coroutine is rebuilding the pages; a second call made during that
    /// time returns without doing anything.
    /// </summary>
    private bool Changing = false;
    private bool isTutorial;

    /// <summary>
    /// The five page and panel tween definitions built in Start and replayed through
    /// iTween.ValueTo.
    /// </summary>
    Hashtable LeftPageToLeft;
    Hashtable LeftPageToRight;
    Hashtable RightPageToLeft;
    Hashtable RightPageToRight;
    Hashtable TweenAlphaPanel;

    // var to estabilish the current show
    private OptionSelected optionSelected;
    // lists that load the journal data
    private List<DiaryContainer> Diary;
    private List<CostumeContainer> Costumes;
    // variables to move the pages
    private int ActualPage, MaxPage;
    private Vector2 deltaDrag; 
    private bool firstTime = true;
    
    private void ChangeChapter(int chapter)
    {
        // Out-of-range chapter indices are ignored.
        if (ChapterPage.Length > chapter)
        {

            Animator ui;

            // Moves so that the chapter lands on the left page, which shows even offsets. Example:
            // ChapterPage[chapter] = 5 and ActualPage = 0 give 5 - 1 - 0 = 4, so pages 4 and 5 are
            // shown. A start page of 6 gives 6.
            int xxxDif = (ChapterPage[chapter] % 2 == 0) ? ChapterPage[chapter] - (ActualPage) : ChapterPage[chapter] - 1 - (ActualPage);

            PanelPages.depth = 5;
            // Runs the overload that afterwards disables only this chapter's button.
            StartCoroutine(ChangePage(xxxDif, chapter));
        }
    }
    /// <summary>
    /// Cerrar this instance.
    /// cerrar the UI.
    /// </summary>
    private void Cerrar()
    {
        // The journal is hidden through whichever UI root owns it: the environment UIController,
        // or the HOG UI found by name.
        if (GameManager.Instance.actualScene.isEnviroment)
        {
            UIController.Instance.HideJournalUI(false);
        }
        else
        {
            HOGControllerUI hog = GameObject.Find("HOGUI Root").GetComponent<HOGControllerUI>();
            hog.HideJournalUI();
        }
    }

     /// <summary>
    /// Diario this instance.
    /// showing the diary part.
    /// </summary>
    private IEnumerator Diario()
    {
        // Depth 5 keeps the pages panel on top while it is rebuilt; the TweenAlphaPanel completion
        // lowers it to 3.
        PanelPages.depth = 5;
		ActivateButton( ButtonCostume.GetComponent<UIButton>(), true);
		ActivateButton( ButtonDiary.GetComponent<UIButton>(), false);
        optionSelected = OptionSelected.Diary;

        int actualWorld = ActualWorld();
        int actualMission = ActualMission(actualWorld);
        
        // Also sets ActualPage and MaxPage to the latest unlocked spread.
        List<DiaryContainer> diaryContainters = LoadDiary(actualWorld, actualMission);
        
	    // The journal opens on the last reachable spread, so only going back can be possible at
	    // this point.
	    LeftPageImage.collider.enabled = ActualPage > 0;
	    RightPageImage.collider.enabled = false;

	    for (int i = 0; i < ChapterButton.Length; i++)
	    {
	        // Hides chapters whose first page is beyond the last unlocked page.
	        ChapterButton[i].SetActive(ChapterPage[i] <= MaxPage);
        }
	    for (int i = 0; i < ChapterButton.Length; i++)
	    {
	        // Disables only the button of the chapter the current page is in. Example: ChapterPage
	        // {0,4,8} with ActualPage 4 leaves buttons 0 and 2 enabled and disables button 1. A
	        // page that is past the last chapter's start disables the last button, because it has
	        // no following chapter to compare with.
	        ActivateButton(ChapterButton[i].GetComponent<UIButton>(), 
	            ChapterPage[i] > ActualPage || (ChapterPage[i] < ActualPage && (i + 1 < ChapterPage.Length && ChapterPage[i + 1] <= ActualPage)));
	    }

        CleanPage(ContainerLeft.transform);
        CleanPage(ContainerRight.transform);


        // Entry 0 goes to the left container and entry 1 to the right one.
        for (int i = 0; i < diaryContainters.Count; i++)
        {
            GameObject container = (i % 2 == 0) ? ContainerLeft : ContainerRight;

            ResourceRequest request = Resources.LoadAsync<Texture2D>("Diary/" + diaryContainters[i].Sprite);

            // Waits for the asynchronous load. A missing texture gives null and leaves the sprite
            // empty.
            yield return request;

            Texture2D texture = request.asset as Texture2D;

            container.transform.Find("TituloPortada").GetComponent<UILabel>().text = Localization.Get(diaryContainters[i].Title);

            GameObject widget = GetDiaryWidget(diaryContainters[i].widgetType);
            widget.transform.parent = container.transform;
            widget.transform.localPosition = Vector3.zero;
            widget.transform.localScale = Vector3.one;

            widget.transform.Find("Imagen").GetComponent<UI2DSprite>().sprite2D = (texture) ? Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f)) : null;
            widget.transform.Find("Titulo").GetComponent<UILabel>().text = Localization.Get(diaryContainters[i].SubTitle);
            widget.transform.Find("Descripcion").GetComponent<UILabel>().text = Localization.Get(diaryContainters[i].Description);

            // Only the last entry of the spread gets the banner. Its widget is set nearly
            // transparent so that DestroyNewClueAnimation can fade it in.
            if (isNewClue && i == diaryContainters.Count - 1)
            {
                Transform newClue = Instantiate(WidgetNewClue.transform) as Transform;
                newClue.parent = PanelNewClue;
                newClue.localPosition = Vector3.zero;
                newClue.localScale = Vector3.one;
                widget.GetComponent<UIWidget>().alpha = 0.01f;

                StartCoroutine(DestroyNewClueAnimation(newClue.gameObject, widget));
            }
        }

        // Fades the panel from 1 to 0.01. The completion then resets depth and alpha and attaches
        // the input handlers, unless a new clue is still animating.
        iTween.ValueTo(gameObject, TweenAlphaPanel);
        SetColliders(true);
        
        SetPageNumber();
    }
    /// <summary>
    /// Destroy the new clue banner wirth an animation.
    /// </summary>
    private IEnumerator DestroyNewClueAnimation(GameObject objectToDestroy, GameObject widgetToLook)
    {
        // wait for the banner to instantiate on the panel
        yield return new WaitForEndOfFrame();
        // Banner timing comes from the length of the clip playing on the banner's Animator layer
        // 0. Waiting a frame first gives the Animator a state to report.
        float time = objectToDestroy.GetComponent<Animator>().GetCurrentAnimationClipState(0)[0].clip.length;
        // The banner slides to the x position of the page container holding the clue. It starts at
        // 30% of the clip length and lasts another 30%, and the clue sound plays when it arrives.
        Hashtable tween = iTween.Hash("name", "JournalNewClueMove", "x", widgetToLook.transform.parent.localPosition.x, "islocal", true, "delay", time * .3f, "time", time * .3f, "oncomplete", new Action<object>((newAlpha) =>
        {
            SoundManager.Instance.playSfx(NewClueAudio);
        }));
        iTween.MoveTo(objectToDestroy, tween);
        // The banner is kept for the full clip length before it is destroyed.
        yield return new WaitForSeconds(time);
        Destroy(objectToDestroy);

        // The clue widget then fades from the 0.01 alpha set in Diario up to fully visible.
        iTween.ValueTo(gameObject, iTween.Hash("name", "AlphaPanel", "from", 0.01f, "to", 1f, "time", AlphaTime,
			"onupdate", new Action<object>((newAlpha) =>
		    {
		        widgetToLook.GetComponent<UIWidget>().alpha = (float)newAlpha;
		    })));

        // Input is attached here because the panel fade's completion skipped it while isNewClue
        // was true.
        isNewClue = false;

        if (!Click)
        {
            Click = true;
            InputManager.Instance.UIClick += HandleUIClick;
        }

        if (!Drag)
        {
            Drag = true;
            InputManager.Instance.UIDrag += HandleUIDrag;
        }
    }
    
    /// <summary>
    /// Loads the diary.
    /// </summary>
    /// <returns>The diary.</returns>
    /// <param name="world">World.</param>
    /// <param name="mission">Mission.</param>
    private List<DiaryContainer> LoadDiary(int world, int mission)
    {
        // Returns the one or two entries of the spread just before the first locked entry, and
        // sets MaxPage and ActualPage to that spread's left index.
        List<DiaryContainer> containers = new List<DiaryContainer>();

        for (int i = 0; i < Diary.Count; i++)
        {
            // An entry is locked when it belongs to the given world but needs a later mission, or
            // belongs to a later world.
            if ((Diary[i].World == world && Diary[i].MissionUnlock > mission) || Diary[i].World > world)
            {
                // When the first locked index is odd, the entry before it is alone on the left
                // page. Example: locked at 5 gives [Diary[4]] and MaxPage 4, while locked at 4
                // gives [Diary[2], Diary[3]] and MaxPage 2. When the first locked index is 0,
                // neither branch runs, so the list is empty and MaxPage keeps its old value.
                if (i > 0 && (i - 1) % 2 == 0)
                {
                    containers.Clear();
                    containers.Insert(0, Diary[i - 1]);

                    MaxPage = i - 1;
                }
                else if (i > 1)
                {
                    containers.Clear();
                    containers.Insert(0, Diary[i - 2]);

                    containers.Insert(1, Diary[i - 1]);

                    MaxPage = i - 2;
                }
                ActualPage = MaxPage;
                return containers;
            }
        }

        // Every entry is unlocked here. The last two entries form the final spread, so Diary needs
        // at least two items.
        containers.Clear();
        containers.Insert(0, Diary[Diary.Count - 2]);

        // The last entry is added only if it is unlocked by mission in this world, or lies in an
        // earlier world than ActualWorld().
        if ((Diary[Diary.Count - 1].World == world && Diary[Diary.Count - 1].MissionUnlock <= mission)
            || Diary[Diary.Count - 1].World < ActualWorld())
        {
            containers.Insert(1, Diary[Diary.Count - 1]);
        }

        MaxPage = Diary.Count - 2;
        ActualPage = MaxPage;
        return containers;
    }
    /// <summary>
    /// Gets the diary entries of the two pages starting at index.
    /// </summary>
    /// <returns>The diary entries.</returns>
    /// <param name="index">Index.</param>
    private List<DiaryContainer> DiaryPages(int index)
    {
        // Builds the spread for a requested left index and stores the clamped index in ActualPage.
        List<DiaryContainer> containers = new List<DiaryContainer>();

        // The upper bound is MaxPage, capped at Count - 2 so that index + 1 stays valid. Example:
        // with MaxPage 4, a request for 6 becomes 4 and a request for -2 becomes 0.
        index = Mathf.Clamp(index, 0, Mathf.Clamp(MaxPage, 0, Diary.Count - 2));

        containers.Insert(0, Diary[index]);

        // The left entry is always shown; the right one only when the player's progress has
        // unlocked it.
        if ((Diary[index + 1].World == ActualWorld() && Diary[index + 1].MissionUnlock <= ActualMission(ActualWorld())) ||
            Diary[index + 1].World < ActualWorld())
        {
            containers.Insert(1, Diary[index + 1]);
        }

        ActualPage = index;

        return containers;
    }

    private GameObject GetDiaryWidget(DiaryContainer.WidgetType widgetType)
    {
        // Instantiates the prefab matching the entry's layout. Callers then look up its Imagen,
        // Titulo and Descripcion children.
        switch (widgetType)
        {
            case DiaryContainer.WidgetType.Clue:
                return Instantiate(WidgetClue) as GameObject;
            case DiaryContainer.WidgetType.Portada:
                return Instantiate(WidgetPortada) as GameObject;
            default:
                Debug.LogError("WidgetType Error: " + widgetType);
                // An unknown type is logged and replaced by an empty object.
                return new GameObject();
        }
    }
    /// <summary>
    /// Mapa this instance.
    /// on click, use the universal Board
    /// </summary>
    private void Mapa()
    {
        // Opens the board UI for the current world, then hides the journal with true, whereas
        // Cerrar passes false.
        Instantiate(UIReferences.LoadUI(GameManager.Instance.actualScene.worldIndex, UIReferences.board));
        EventManager.TriggerOnBoardIn(false);

        if (GameManager.Instance.actualScene.isEnviroment)
        {
            UIController.Instance.HideJournalUI(true);
        }
        else
        {
            HOGControllerUI hog = GameObject.Find("HOGUI Root").GetComponent<HOGControllerUI>();
            hog.HideJournalUI(true);
        }
    }

    /// <summary>
    /// Show the Costume part.
    /// </summary>
    private IEnumerator Costume()
    {
        PanelPages.depth = 5;
		ActivateButton( ButtonCostume.GetComponent<UIButton>(), false);
		ActivateButton( ButtonDiary.GetComponent<UIButton>(), true);
        // Costume mode always hides the chapter buttons.
        optionSelected = OptionSelected.Costume;

        int actualWorld = ActualWorld();
        int actualMission = ActualMission(actualWorld);

        // Like LoadDiary, this leaves ActualPage at the latest reachable spread.
        List<CostumeContainer> costumeContainers = LoadCostumes(actualWorld, actualMission);

	    LeftPageImage.collider.enabled = ActualPage > 0;
	    RightPageImage.collider.enabled = false;

        foreach (var chapter in ChapterButton)
        {
            chapter.SetActive(false);
        }


        CleanPage(ContainerLeft.transform);
        CleanPage(ContainerRight.transform);

        for (int i = 0; i < costumeContainers.Count; i++)
        {
            GameObject container = (i % 2 == 0) ? ContainerLeft : ContainerRight;

            GameObject widget = WidgetCard;

            container.transform.Find("TituloPortada").GetComponent<UILabel>().text = Localization.Get(costumeContainers[i].Title);
            // Each card is a new instance, so CleanPage can find it by its "(Clone)" name.
            widget = Instantiate(WidgetCard) as GameObject;

            widget.transform.parent = container.transform;
            widget.transform.localPosition = Vector3.zero;
            widget.transform.localScale = Vector3.one;
            
            widget.GetComponentInChildren<CardBehaviour>().Initialize(costumeContainers[i].Image, costumeContainers[i].Gesture, costumeContainers[i].CardTitle, costumeContainers[i].World);
            widget.GetComponentInChildren<CardBehaviour>().localizeReverse.key = costumeContainers[i].CardTitle;
            // Cards are built one per frame.
            yield return new WaitForEndOfFrame();
        }

        SetPageNumber();

        iTween.ValueTo(gameObject, TweenAlphaPanel);
        SetColliders(true);

    }
    /// <summary>
    /// Load the costumes.
    /// </summary>
    /// <returns>The costumes.</returns>
    /// <param name="world">World.</param>
    /// <param name="mission">Mission.</param>
    private List<CostumeContainer> LoadCostumes(int world, int mission)
    {
        List<CostumeContainer> containers = new List<CostumeContainer>();

        for (int i = 0; i < Costumes.Count; i++)
        {
            // Same lock test as LoadDiary, except that a later world is compared against
            // ActualWorld() rather than the world argument.
            if ((Costumes[i].World == world && Costumes[i].MissionUnlock > mission) || Costumes[i].World > ActualWorld())
            {
                // With i = 0 nothing is added. With i = 1 the result is [Costumes[0]]; with i = 2
                // it is [Costumes[0], Costumes[1]], and MaxPage is 0 in both cases.
                if (i > 0)
                {
                    if ((i - 1) % 2 == 0)
                    {
                        containers.Clear();
                        containers.Insert(0, Costumes[i - 1]);

                        MaxPage = i - 1;
                    }
                    else
                    {
                        containers.Clear();
                        containers.Insert(0, Costumes[i - 2]);

                        containers.Insert(1, Costumes[i - 1]);

                        MaxPage = i - 2;
                    }
                }

                ActualPage = MaxPage;
                return containers;
            }
        }

        // When nothing is locked, both of the last two costumes are shown without a further unlock
        // check.
        containers.Insert(0, Costumes[Costumes.Count - 2]);
        containers.Insert(1, Costumes[Costumes.Count - 1]);
        MaxPage = Costumes.Count - 2;
        ActualPage = MaxPage;
        return containers;
    }
    /// <summary>
    /// Gets the costumes of the two pages starting at index.
    /// </summary>
    /// <returns>The costumes.</returns>
    /// <param name="index">Index.</param>
    private List<CostumeContainer> CostumePages(int index)
    {
        List<CostumeContainer> containers = new List<CostumeContainer>();

        // Clamped like DiaryPages, so Costumes[index + 1] is always a valid index.
        index = Mathf.Clamp(index, 0, Mathf.Clamp(MaxPage, 0, Costumes.Count - 2));

        containers.Insert(0, Costumes[index]);
        if ((Costumes[index + 1].World == ActualWorld() && Costumes[index + 1].MissionUnlock <= ActualMission(ActualWorld())) ||
            Costumes[index + 1].World < ActualWorld())
        {
            containers.Insert(1, Costumes[index + 1]);
        }

        ActualPage = index;

        return containers;
    }

    /// <summary>
    /// Moves the pages by the given number.
    /// </summary>
	private IEnumerator ChangePage(int changeNumber)
	{
        // Returns at once while another page change is running.
        if (!Changing)
        {
            Changing = true;
            foreach (var chapterButton in ChapterButton)
            {
                // Chapter button colliders stay off until the rebuild is finished.
                chapterButton.collider.enabled = false;
            }
			
            // Disables the page collider on the side that cannot be turned any further, based on
            // the unclamped target page.
            if (ActualPage + changeNumber >= MaxPage)
            {
                RightPageImage.collider.enabled = false;
            }
            else if (ActualPage + changeNumber <= 0)
            {
                LeftPageImage.collider.enabled = false;
            }
            CleanPage(ContainerLeft.transform);
            CleanPage(ContainerRight.transform);

            switch (optionSelected)
            {
                case OptionSelected.Diary:

                    // DiaryPages clamps the target and updates ActualPage, so the code below sees
                    // the new page.
                    List<DiaryContainer> diaryContainters = DiaryPages(ActualPage + changeNumber);
                    for (int i = 0; i < diaryContainters.Count; i++)
                    {
                        GameObject container = (i % 2 == 0) ? ContainerLeft : ContainerRight;

                        ResourceRequest request = Resources.LoadAsync("Diary/" + diaryContainters[i].Sprite);

                        yield return request;

                        container.transform.Find("TituloPortada").GetComponent<UILabel>().text = Localization.Get(diaryContainters[i].Title);


                        Texture2D texture = request.asset as Texture2D;

                        GameObject widget = GetDiaryWidget(diaryContainters[i].widgetType);
                        widget.transform.parent = container.transform;
                        widget.transform.localPosition = Vector3.zero;
                        widget.transform.localScale = Vector3.one;

                        widget.transform.Find("Imagen").GetComponent<UI2DSprite>().sprite2D = (texture) ? Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f)) : null;
                        widget.transform.Find("Titulo").GetComponent<UILabel>().text = Localization.Get(diaryContainters[i].SubTitle);
                        widget.transform.Find("Descripcion").GetComponent<UILabel>().text = Localization.Get(diaryContainters[i].Description);
                    }
                    break;
                case OptionSelected.Costume:
                    List<CostumeContainer> costumeContainers = CostumePages(ActualPage + changeNumber);
                    for (int i = 0; i < costumeContainers.Count; i++)
                    {
                        GameObject container = (i % 2 == 0) ? ContainerLeft : ContainerRight;

                        GameObject widget = WidgetCard;

                        container.transform.Find("TituloPortada").GetComponent<UILabel>().text = Localization.Get(costumeContainers[i].Title);
                        widget = Instantiate(widget) as GameObject;

                        widget.transform.parent = container.transform;
                        widget.transform.localPosition = Vector3.zero;
                        widget.transform.localScale = Vector3.one;

                        widget.GetComponentInChildren<CardBehaviour>().Initialize(costumeContainers[i].Image, costumeContainers[i].Gesture, costumeContainers[i].CardTitle, costumeContainers[i].World);
                        widget.GetComponentInChildren<CardBehaviour>().localizeReverse.key = costumeContainers[i].CardTitle;
                        yield return new WaitForEndOfFrame();
                    }
                    break;
            }
            // Only one page collider is enabled again here: the left one whenever ActualPage > 0,
            // and otherwise the right one when more pages follow.
            if (ActualPage > 0)
            {
                LeftPageImage.collider.enabled = true;
            }
            else if (ActualPage < MaxPage)
            {
                RightPageImage.collider.enabled = true;
            }

            // Page labels, the fade and colliders are handled only after every widget exists.
            SetPageNumber();

            iTween.ValueTo(gameObject, TweenAlphaPanel);
            SetColliders(true);

            // Same chapter-button rule as in Diario, applied to the new ActualPage.
            for (int i = 0; i < ChapterButton.Length; i++)
            {
                ActivateButton(ChapterButton[i].GetComponent<UIButton>(), ChapterPage[i] > ActualPage ||
                    (ChapterPage[i] < ActualPage && (i + 1 < ChapterPage.Length && ChapterPage[i + 1] <= ActualPage)));
            }


		// Releases the guard only after the whole rebuild has finished.
		Changing = false;
        }
	}

    /// <summary>
    /// Moves the pages by the given number to the page of a chapter.
    /// </summary>
	private IEnumerator ChangePage(int changeNumber, int chapter)
	{
        // Same rebuild as ChangePage(int); only the chapter button handling at the end differs.
        if (!Changing)
        {
            Changing = true;
            foreach (var chapterButton in ChapterButton)
            {
                chapterButton.collider.enabled = false;
            }
			
                if (ActualPage + changeNumber >= MaxPage)
                {
                    RightPageImage.collider.enabled = false;
                }
                else if (ActualPage + changeNumber <= 0)
                {
                    LeftPageImage.collider.enabled = false;
                }
                CleanPage(ContainerLeft.transform);
                CleanPage(ContainerRight.transform);

                switch (optionSelected) 
                {
                    case OptionSelected.Diary:

                        List<DiaryContainer> diaryContainters = DiaryPages(ActualPage + changeNumber);
                        for (int i = 0; i < diaryContainters.Count; i++)
                        {
                            GameObject container = (i % 2 == 0) ? ContainerLeft : ContainerRight;

                            ResourceRequest request = Resources.LoadAsync("Diary/" + diaryContainters[i].Sprite);

                            yield return request;

                            Texture2D texture = request.asset as Texture2D;

                            container.transform.Find("TituloPortada").GetComponent<UILabel>().text = Localization.Get(diaryContainters[i].Title);

                            GameObject widget = GetDiaryWidget(diaryContainters[i].widgetType);
                            widget.transform.parent = container.transform;
                            widget.transform.localPosition = Vector3.zero;
                            widget.transform.localScale = Vector3.one;

                            widget.transform.Find("Imagen").GetComponent<UI2DSprite>().sprite2D = (texture) ? Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f)) : null;
                            widget.transform.Find("Titulo").GetComponent<UILabel>().text = Localization.Get(diaryContainters[i].SubTitle);
                            widget.transform.Find("Descripcion").GetComponent<UILabel>().text = Localization.Get(diaryContainters[i].Description);
                        }
                        break;
                    case OptionSelected.Costume:
                        List<CostumeContainer> costumeContainers = CostumePages(ActualPage + changeNumber);
                        for (int i = 0; i < costumeContainers.Count; i++)
                        {
                            GameObject container = (i % 2 == 0) ? ContainerLeft : ContainerRight;

                            GameObject widget = WidgetCard;

                            container.transform.Find("TituloPortada").GetComponent<UILabel>().text = Localization.Get(costumeContainers[i].Title);
                            widget = Instantiate(widget) as GameObject;

                            widget.transform.parent = container.transform;
                            widget.transform.localPosition = Vector3.zero;
                            widget.transform.localScale = Vector3.one;
                            widget.GetComponentInChildren<CardBehaviour>().Initialize(costumeContainers[i].Image, costumeContainers[i].Gesture, costumeContainers[i].CardTitle, costumeContainers[i].World);
                            widget.GetComponentInChildren<CardBehaviour>().localizeReverse.key = costumeContainers[i].CardTitle;
                            yield return new WaitForEndOfFrame();
                        }
                        break;

                }
                if (ActualPage > 0)
                {
                    LeftPageImage.collider.enabled = true;
                }
                else if (ActualPage < MaxPage)
                {
                    RightPageImage.collider.enabled = true;
                }

                SetPageNumber();

                iTween.ValueTo(gameObject, TweenAlphaPanel);
                SetColliders(true);
                for (int i = 0; i < ChapterButton.Length; i++)
                {
                    // Every chapter except the one just jumped to becomes selectable.
                    ActivateButton(ChapterButton[i].GetComponent<UIButton>(), i != chapter);
                }

            Changing = false;
        }
    }

    /// <summary>
    /// When is to change page you will clean the page
    /// </summary>
    private void CleanPage(Transform container)
    {
        // Iterates backwards because DestroyImmediate removes the child at once, which would shift
        // the indices still to be visited.
        for (int i = container.childCount - 1; i >= 0; i--)
        {
            // Only instantiated widgets are removed. Other children, such as the Page label, stay
            // in place, and only the chapter title text is cleared.
            if (container.GetChild(i).name.Contains("(Clone)"))
            {
                DestroyImmediate(container.GetChild(i).gameObject);
            }
            else if (container.GetChild(i).name == "TituloPortada")
            {
                container.GetChild(i).GetComponent<UILabel>().text = string.Empty;
            }

        }
    }
    /// <summary>
    /// Always must to set in number of page.
    /// </summary>
    private void SetPageNumber()
    {
        // Labels are one-based: ActualPage 0 shows 1 and 2.
        ContainerLeft.transform.Find("Page").GetComponent<UILabel>().text = (ActualPage + 1).ToString();
        ContainerRight.transform.Find("Page").GetComponent<UILabel>().text = (ActualPage + 2).ToString();
    }
    /// <summary>
    /// Sets colliders on/off.
    /// </summary>
    /// <param name="active">If set to <c>true</c> active.</param>
    private void SetColliders(bool active)
    {
        // Button colliders change only when the button's isEnabled state equals active. Every
        // other collider in the children follows active, except this object's own collider.
        foreach (Collider col in GetComponentsInChildren<Collider>())
        {
            if (col.gameObject.GetComponent<UIButton>())
            {
                if (col.gameObject.GetComponent<UIButton>().isEnabled != active)
                {
                    continue;
                }
            }
            if (col.gameObject != gameObject)
            {
                col.enabled = active;
            }
        }
    }

    private void ActivateButton(UIButton button, bool enable)
    {
        button.isEnabled = enable;
    }

    private IEnumerator LoadJSONJournal()
    {
        // Loads both lists before any page is built; the Diario, Costume and Pages methods all
        // index into them.
        ResourceRequest request = Resources.LoadAsync("Data/JournalDiary");
        yield return request;
        TextAsset textAsset = request.asset as TextAsset;
        Diary = DataStore<List<DiaryContainer>>.RetrieveDirecltyFormTextFile(textAsset.ToString());

        request = Resources.LoadAsync("Data/JournalCostumes");
        yield return request;
        textAsset = request.asset as TextAsset;
        Costumes = DataStore<List<CostumeContainer>>.RetrieveDirecltyFormTextFile(textAsset.ToString());

        // Waits one clip length at a time until the journal's opening animation is no longer
        // playing.
        while (GetComponent<Animator>().GetCurrentAnimationClipState(0)[0].clip.name.Contains("JournalShowing"))
        {
            yield return new WaitForSeconds(GetComponent<Animator>().GetCurrentAnimationClipState(0)[0].clip.length);
        }

        Resources.UnloadUnusedAssets();

        // optionSelected starts out as Diary, its default enum value, unless something set it
        // earlier.
        switch (optionSelected)
        {
            case OptionSelected.Costume:
                StartCoroutine(Costume());
                break;
            case OptionSelected.Diary:
                StartCoroutine(Diario());
                break;
        }
    }
    private int ActualWorld()
    {
        int i = 0;

        // Counts the consecutive saved keys MissionIndex1, MissionIndex2 and so on whose value is
        // above -1. Example: keys 1 and 2 exist and key 3 does not, giving 2.
        for (int index = 1; Singleton<DataManager>.Instance.GetData<int>("MissionIndex" + index, -1) > -1; index++)
        {
            i++;
        }

        // A player with no saved world still counts as world 1.
        return Mathf.Clamp(i, 1, int.MaxValue);
    }
    private int ActualMission(int actualWorld)
    {
        // Returns the mission saved for that world, or 0 when nothing is stored.
        return Singleton<DataManager>.Instance.GetData<int>("MissionIndex" + actualWorld, 0);
    }
	#region controls input
		private void HandleUIDrag(UIInputEventArgs obj)
		{
		    if (isTutorial)
            {
                return;
            }
            // Only the latest delta is kept, so the direction of the last drag event decides the
            // turn.
            deltaDrag = obj.dragDelta;
			
			// Attaches the drag-end handler once per gesture.
			if (!DragEnd)
			{
				DragEnd = true;
				InputManager.Instance.UIDragEnd += HandleUIDragEnd;
			}
		}

	    private void HandleUIDragEnd(UIInputEventArgs obj)
	    {
			Resources.UnloadUnusedAssets();

			// A rightward drag goes back a spread and a leftward drag goes forward, each only when
			// that direction is possible.
			if (deltaDrag.x > 0 && ActualPage > 0)
	        {
				iTween.ValueTo(gameObject,LeftPageToRight);
	        }
	        else if (deltaDrag.x < 0 && ActualPage < MaxPage)
	        {
				iTween.ValueTo(gameObject,RightPageToLeft);
	        }
	        else
	        {
	            // A drag that cannot turn leaves every handler attached.
	            return;
	        }
			SetColliders(false);
			

			// All input stays detached until the page-turn chain ends in TweenAlphaPanel, whose
			// completion attaches it again.
			InputManager.Instance.UIClick -= HandleUIClick;
			InputManager.Instance.UIDrag -= HandleUIDrag;
			InputManager.Instance.UIDragEnd -= HandleUIDragEnd;
			DragEnd = false;

			Drag = false;
			Click = false;
	    }

	    private void HandleUIClick(UIInputEventArgs obj)
	    {
	        if (isTutorial)
	        {
	            return;
	        }

	        // Buttons are compared by GameObject. Close has a UIButton field, so its gameObject is
	        // used.
	        if (obj.sender == ButtonClose.gameObject)
	        {
	            Cerrar();
	        }
	        else if (obj.sender == ButtonDiary)
	        {
	            StartCoroutine(Diario());
	        }
	        else if (obj.sender == ButtonMap)
	        {
	            Mapa();
	        }
	        else if (obj.sender == ButtonCostume)
	        {
	            StartCoroutine(Costume());
	        }
	        else if (obj.sender == RightPageImage.gameObject && ActualPage < MaxPage)
	        {
				iTween.ValueTo(gameObject,RightPageToLeft);
	        }
	        else if (obj.sender == LeftPageImage.gameObject && ActualPage > 0)
	        {
				iTween.ValueTo(gameObject,LeftPageToRight);
	        }
	        else if (obj.sender.IsInObjects(ChapterButton) > -1 && optionSelected == OptionSelected.Diary)
	        {
	            ChangeChapter(obj.sender.IsInObjects(ChapterButton));
	        }
	        else
	        {
	            Cerrar();
	        }

	        // After any click, input is detached until a fade or rebuild attaches it again. The
	        // drag-end handler is not removed here.
	        SetColliders(false);

	        InputManager.Instance.UIClick -= HandleUIClick;
	        InputManager.Instance.UIDrag -= HandleUIDrag;
	        Drag = false;
	        Click = false;
	    }

        #endregion

        #region controls input event tutorial
        private void HandleOnStartGroupTutorialEvent(int obj)
        {
            // Journal input is disabled while a tutorial group runs.
            isTutorial = true;
            Click = false;
            Drag = false;
            InputManager.Instance.UIClick -= HandleUIClick;
            InputManager.Instance.UIDrag -= HandleUIDrag;

        }

        private void HandleOnFinishGroupTutorialEvent(int obj)
        {
            isTutorial = false;
            // The flags keep each handler from being attached twice.
            if (!Click)
            {
                Click = true;
                InputManager.Instance.UIClick += HandleUIClick;
            }
            if (!Drag)
            {
                Drag = true;
                InputManager.Instance.UIDrag += HandleUIDrag;
            }
        }
        #endregion

        #region Unity methods
        void Awake()
        {

        }
    void Start()
    {
        // Starts in tutorial mode when a tutorial is already showing; the two events toggle the
        // mode later.
        isTutorial = Singleton<TutorialManager>.Instance.IsTutorialShowing();
        Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
        Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;
        // Touches stay disabled while the journal exists and are enabled again in OnDestroy.
        InputManager.Instance.EnableTouches(false);
        // The starting page widths and container anchors are the targets the tweens return to.
        int InitialLeftPageWidth = LeftPageImage.width;
        int InitialRightPageWidth = RightPageImage.width;

        int InitialLeftContainerWidth = ContainerLeft.GetComponent<UIRect>().leftAnchor.absolute;
        int InitialRightContainerWidth = ContainerRight.GetComponent<UIRect>().rightAnchor.absolute;

        // Back turn, first half: the left page shrinks to width 2 while its container's left
        // anchor follows, interpolated with SelbevelUtils.FindLerpValue.
        LeftPageToRight = iTween.Hash("name", "leftToRight", "from", InitialLeftPageWidth, "to", 2, "time", PageMoveTime, "onstart",
			new Action<object>((newWidth) =>
			{
				SoundManager.Instance.playSfx(BackPage);
			}), "onupdate", new Action<object>((newWidth) =>
			{
				LeftPageImage.width = (int)((float)newWidth);
				ContainerLeft.GetComponent<UIRect>().leftAnchor.absolute = (int)Mathf.Lerp(ContainerLeft.GetComponent<UIRect>().rightAnchor.absolute, InitialLeftContainerWidth, SelbevelUtils.FindLerpValue(2,InitialLeftPageWidth, (float)newWidth));

		}), "oncomplete", new Action<object>((x) =>
		{
            // Chains into RightPageToRight. The right page is set to width 0 before it grows, and
            // the left page is restored.
            iTween.ValueTo(gameObject, RightPageToRight);
			LeftPageImage.width = InitialLeftPageWidth;
			RightPageImage.width = 0;
		}));

        // Forward turn, first half: the mirror image of LeftPageToRight, applied to the right page
        // and right anchor.
        RightPageToLeft = iTween.Hash("name", "RightToLeft", "from", InitialRightPageWidth, "to", 2, "time", PageMoveTime, "onstart",
			new Action<object>((newWidth) =>
			{
				SoundManager.Instance.playSfx(AdvancePage);
			}), "onupdate", new Action<object>((newWidth) =>
		{
			RightPageImage.width = (int)((float)newWidth);
			ContainerRight.GetComponent<UIRect>().rightAnchor.absolute = (int)Mathf.Lerp(ContainerRight.GetComponent<UIRect>().leftAnchor.absolute, InitialRightContainerWidth, SelbevelUtils.FindLerpValue(2,InitialRightPageWidth, (float)newWidth));

			}), "oncomplete", new Action<object>((x) =>
			{
			 iTween.ValueTo(gameObject, LeftPageToLeft);
			RightPageImage.width = InitialRightPageWidth;
			LeftPageImage.width = 0;
		}));


        // Forward turn, second half: the left page grows from 2 back to full width, and completion
        // advances two pages.
        LeftPageToLeft = iTween.Hash("name", "leftToLeft", "from", 2, "to", InitialLeftPageWidth, "time", PageMoveTime, "onstart", new Action<object>((newWidth) =>
		{
			PanelPages.depth = 5;
		}), "onupdate", new Action<object>((newWidth) =>
        {
            LeftPageImage.width = (int)((float)newWidth);
        }), "oncomplete", new Action<object>((newVal) =>
        {
			// Advancing by 2 moves by one whole spread.
			StartCoroutine(ChangePage(2));
            ContainerRight.GetComponent<UIRect>().rightAnchor.absolute = InitialRightContainerWidth;
		}));

        // Back turn, second half: the right page grows back, and completion moves back one spread.
        RightPageToRight = iTween.Hash("name", "RightToRight", "from", 2, "to", InitialRightPageWidth, "time", PageMoveTime,  "onstart", new Action<object>((newWidth) =>
		{
			PanelPages.depth = 5;
		}), "onupdate", new Action<object>((newWidth) =>
        {
            RightPageImage.width = (int)((float)newWidth);
        }), "oncomplete", new Action<object>((newVal) =>
        {
			StartCoroutine(ChangePage(-2));
            ContainerLeft.GetComponent<UIRect>().leftAnchor.absolute = InitialLeftContainerWidth;

		}));

        // Panel fade from 1 to 0.01. Completion drops the panel to depth 3, restores alpha and
        // attaches input, unless a new clue banner will do that.
        TweenAlphaPanel = iTween.Hash("name", "AlphaPanel", "from", 1f, "to", 0.01f, "time", AlphaTime, "onstart",
			new Action<object>((newAlpha) =>
			{
				PanelPages.depth = 5;
			}), "onupdate", new Action<object>((newAlpha) =>
        {
            PanelPages.alpha = (float)newAlpha;
        }), 
			"oncomplete", new Action<object>((newAlpha) =>
        {
			PanelPages.depth = 3;
            PanelPages.alpha = 1f;
            if (!isNewClue)
            {
                if (!Click)
                {
                    Click = true;
                    InputManager.Instance.UIClick += HandleUIClick;
                }

                if (!Drag)
                {
                    Drag = true;
                    InputManager.Instance.UIDrag += HandleUIDrag;
                }
            }
        }));

        // Runs last, because the pages it builds use the tween tables above.
        StartCoroutine(LoadJSONJournal());
    }
	

    void OnEnable()
    {
        // Colliders are turned on whenever the journal becomes active again.
        Resources.UnloadUnusedAssets();
        SetColliders(true);
    }
    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
        // Detaches every input handler and enables the touches that Start disabled.
        if (InputManager.Instance)
        {
            InputManager.Instance.UIClick -= HandleUIClick;
            InputManager.Instance.UIDrag -= HandleUIDrag;
            InputManager.Instance.UIDragEnd -= HandleUIDragEnd;
            InputManager.Instance.EnableTouches(true);
        }

        if (Singleton<TutorialManager>.Instance) {
            Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent -= HandleOnStartGroupTutorialEvent;
            Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
        }

        // Stops this object's tweens and its children's, so that no callback runs on destroyed
        // objects.
        iTween.Stop(gameObject, true);

        
    }
    #endregion


	/// <summary>
	/// Turns off the dark background behind the journal, from whichever UI root owns it.
	/// </summary>
	public void OnDiferentUICloseDeactivateBackground()
	{
        if (GameManager.Instance.actualScene.isEnviroment)
        {
            UIController.Instance.background.gameObject.GetComponent<DarkBackgroundController>().DeactivateBackground();
        }
        else
        {
            GameObject.Find("HOGUI Root").GetComponent<HOGControllerUI>().darkBackground.GetComponent<DarkBackgroundController>().DeactivateBackground();         
        }
	}
}
