/*
 * Shows the saved screenshots as a paged grid of twelve thumbnail slots, opens a chosen picture
 * full size, and deletes one picture or all of them. Awake creates the gallery and viewer prefabs
 * for the screen's aspect ratio and scans the persistent data folder into two lists, paths and
 * thumbnailPaths, which must stay aligned so that entry i of each belongs to the same picture.
 * Awake then computes the page count and starts on the last page; Start spawns that page's
 * thumbnails through coroutines and subscribes to UI clicks. page and maxPages are zero-based and
 * shared by the click handler, the loaders and CalculatePage, which also sets the page label and
 * button states.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;
using Holoville.HOTween;


public class UIGaleryController : MonoBehaviour
{
	//Buttons
	public GameObject quitBtn;
	public GameObject nextBtn;
	public GameObject previousBtn;
	public GameObject deleteAllBtn;

	[Space(10)]
	//Page Controller
	public float margen = 15f;
	public UILabel label;
	public GameObject emptyLabel;
	/// <summary>
	/// Upper limit on stored pictures; Loader deletes the lowest-numbered pairs beyond it, so 50
	/// found pairs lose the first two.
	/// </summary>
	int maxScreens = 48;

	public Animator notificatorAnimator;
	public GameObject markPositive;
	public GameObject markNegative;
	public GameObject CheckBoxTextPositive;
	public GameObject CheckBoxTextNegative;
	public UILocalize savedDescription;

	public List<string> paths;
	/// <summary>
	/// Spawned thumbnail objects; GaleryCleaner destroys them before every rebuild.
	/// </summary>
	public List<GameObject> scrollables;
	public List<string> thumbnailPaths;
	/// <summary>
	/// One anchor object per grid slot, filled in Awake from the first child of each of the
	/// gallery's first twelve children.
	/// </summary>
	public List<GameObject> thumbPositions;


	[Space(20)]
	public UI2DSprite backgroundSprite;
	public UI2DSprite BigFrameWideSprite;
	public UI2DSprite BigFrameSquareSprite;

	[HideInInspector]
	public bool isNotifying;

    GameObject galery;
    GameObject screenSelected;
    UIScreenshotShowController screenshotShow;

	UIPanel panel;
	int page;
	int maxPages;
	List<UIPanel> thumbPanels;
	List<Transform> positions;
	bool firstTime;

	private DarkBackgroundController darkBackgroundController;

	[HideInInspector]
	public GameObject showingPicture;

	/// <summary>
	/// Number of thumbnails that existed when PageLoader started, so its coroutines know which
	/// slots to reuse and which to fill with new instances.
	/// </summary>
	private int originalScrollableCount = 0;

	void Awake()
	{
		// Must run first because it creates galery and screenSelected, which the rest of Awake
		// reads; QualitySpritesLoader then loads textures into the frame sprites this step
		// reassigned.
		ARPrefabsChooser();
		QualitySpritesLoader();
		MemoryCleaner();

		screenshotShow = screenSelected.GetComponent<UIScreenshotShowController>();
		for(int i=0 ; i<12 ; i++)
		{
			thumbPositions.Add(galery.transform.GetChild(i).GetChild(0).gameObject);
		}
		isNotifying = false;

		positions = new List<Transform>();
		thumbPanels = new List<UIPanel>();

		for(int i=0 ; i<thumbPositions.Count ; i++)
		{
			positions.Add(thumbPositions[i].transform);
			thumbPanels.Add(positions[i].transform.parent.gameObject.GetComponent<UIPanel>());
		}
		// Every thumbnail and its height offset are sized from this first slot's panel.
		panel = thumbPanels[0];
		firstTime = true;
		Loader();



		// The first pass finds maxPages so page can jump to the last page; the second pass redraws
		// the label and buttons for that page.
		CalculatePage();
		page = maxPages; //Thumbnails are charged in reverse order just to point and load the last pages first
		CalculatePage();
		FramesEnabler(false);

		if(paths.Count == 0)
		{
			ButtonBlocker(deleteAllBtn, true);
		}
 		darkBackgroundController = gameObject.GetComponent<DarkBackgroundController>();
		darkBackgroundController.ActivateBackground();
	}

	void Start()
	{
		screenshotShow.SetActive(false);
		scrollables = new List<GameObject>();
		InputManager.Instance.EnableTouches(false);
		// Moves each slot anchor to its panel's top-left corner (NGUI orders localCorners
		// bottom-left, top-left, top-right, bottom-right), matching the TopLeft pivot set on every
		// thumbnail.
		TransformsPositioner();
		ThumbNailsLoader();
		if(thumbnailPaths.Count == 0){EmptyGaleryLabel();}
		galery.SetActive(false);
		galery.SetActive(true);
		if(thumbnailPaths.Count == 0)
		{
			emptyLabel.SetActive(true);
		}
		else
		{
			emptyLabel.SetActive(false);
		}
		
		InputManager.Instance.UIClick += HandleUIClick;
	}

	void OnDestroy()
	{
		if(InputManager.Instance)
        {
            InputManager.Instance.EnableTouches(true);
        }

		// Puts the time scale back to normal in case it was changed while the gallery was open.
		Time.timeScale = 1f;
		Unsubscriber();
		MemoryCleaner();
	}

	/// <summary>
	/// Removes the click handler, drops the delayed calls this controller scheduled through
	/// SelbevelUtils, and stops the thumbnail coroutines.
	/// </summary>
	void Unsubscriber()
	{
		if(InputManager.Instance)
		{
			InputManager.Instance.UIClick -= HandleUIClick;
		}
		if(SelbevelUtils.Instance)
		{
			SelbevelUtils.Instance.CancelInvoke(this, new Task(ResetPage));
			SelbevelUtils.Instance.CancelInvoke(this, new Task(MemoryCleaner));
			SelbevelUtils.Instance.CancelInvoke(this, new Task(DeleteShowingPictureDelayer));
		}

		StopAllCoroutines();
	}

	void HandleUIClick (UIInputEventArgs obj)
	{
		if(obj.sender == quitBtn && !isNotifying)
		{
			darkBackgroundController.DeactivateBackground();
			UIController.Instance.HideGaleryUI();
		}
		else if(obj.sender == nextBtn)
		{
			// Moves forward only if pictures exist beyond the current page. With 30 pictures on
			// page 1, 30 > 24 moves to page 2, and then 30 <= 36 disables Next.
			if((paths.Count > 12 + (12*page)))
			{
				page++;

				// The label is one-based, so page 0 of maxPages 2 shows "1 / 3".
				int pageLabel = page + 1;
				int maxPagesLabel = maxPages + 1;
				label.text = pageLabel.ToString() + " / " + (maxPagesLabel).ToString();

				ButtonBlocker(previousBtn, false);
				PageLoader();

				if(paths.Count <= 12 + (12*page))
				{
					ButtonBlocker(nextBtn, true);
				}
			}
		}
		else if(obj.sender == previousBtn)
		{
			if(page>0)
			{
				page--;

				int pageLabel = page + 1;
				int maxPagesLabel = maxPages + 1;
				label.text = pageLabel.ToString() + " / " + (maxPagesLabel).ToString();

				ButtonBlocker(nextBtn, false);
				PageLoader();

				if(page == 0)
				{
					ButtonBlocker(previousBtn, true);
				}
			}
		}
		else if(obj.sender == deleteAllBtn)
		{
			UIController.Instance.ShowConfirmDeleteUI();
		}
		else
		{
			// A thumbnail's position in scrollables is taken as its slot on the page, so slot i on
			// page p opens picture i + 12*p.
			for(int i=0; i<scrollables.Count ; i++)
			{
				if(obj.sender == scrollables[i])
				{
					// The animator is off while the picture is built and on again afterward, so
					// the viewer's animation starts with the new picture in place.
					Animator animator = screenshotShow.GetComponent<Animator>();
					screenshotShow.SetActive(true);
					animator.enabled = false;
					ScreenShotLoader(i + (12*page));
					animator.enabled = true;
					SelbevelUtils.Instance.Invoke(this, new Task(MemoryCleaner), 1f);
				}
			}
		}
	}

	/// <summary>
	/// The index addresses both lists. After removing the pair, the folder is rescanned, the
	/// thumbnails are rebuilt for the current page, and the open picture is closed half a second
	/// later.
	/// </summary>
	public void DeleteScreenshot(int index)
	{
        File.Delete(paths[index]);
        File.Delete(thumbnailPaths[index]);
		paths.RemoveAt(index);
		thumbnailPaths.RemoveAt(index);

		galery.SetActive(false);
		Loader();
		ResetPage();

		SelbevelUtils.Instance.Invoke(this, new Task(DeleteShowingPictureDelayer), 0.5f);
		int finalCount = thumbnailPaths.Count;
		if(finalCount == 0)
		{
			EmptyGaleryLabel();
		}
	}

	/// <summary>
	/// Puts the shared background panel back at depth 1 and closes the viewer, but only if a
	/// picture is open.
	/// </summary>
	void DeleteShowingPictureDelayer()
	{
		if(showingPicture)
		{

			UIController.Instance.background.gameObject.GetComponent<UIPanel>().depth = 1;
			showingPicture.SetActive(false);
			Destroy(showingPicture);
			screenSelected.SetActive(false);
		}
	}

	/// <summary>
	/// The files are deleted over several frames by AsyncDeleter; the empty-gallery state is
	/// applied after a 0.5 second delay.
	/// </summary>
	public void DeleteAllScreenshots()
	{
		FramesEnabler(false);
		StartCoroutine("AsyncDeleter");
		SelbevelUtils.Instance.Invoke(this, new Task(DeleteAllScreenshotsDelayer), 0.5f);
	}

	void DeleteAllScreenshotsDelayer()
	{
		EmptyGaleryLabel();
	}

    /// <summary>
    /// Destroys the current thumbnails, recomputes page bounds (clamping page if the last page
    /// disappeared), and respawns the thumbnails for the resulting page.
    /// </summary>
    public void ResetPage()
    {
        GaleryCleaner();
        galery.SetActive(true);
        CalculatePage();
        ThumbNailsLoader();
    }

	public void ReEnableEmptyLabelIfEnabled()
	{
		if(emptyLabel.activeSelf)
		{
			emptyLabel.SetActive(false);
			emptyLabel.SetActive(true);
		}
	}

	/// <summary>
	/// In environment scenes the dark background belongs to the main UI controller; in other scenes
	/// it is found on the object named "HOGUI Root".
	/// </summary>
	public void OnDiferentUICloseDeactivateBackground()
	{
		if(GameManager.Instance.actualScene.isEnviroment)
		{
			UIController.Instance.background.gameObject.GetComponent<DarkBackgroundController>().DeactivateBackground();
		}
		else
		{
			GameObject.Find("HOGUI Root").GetComponent<HOGControllerUI>().darkBackground.GetComponent<DarkBackgroundController>().DeactivateBackground();
		}
	}

	/// <summary>
	/// Both lists come from the same folder and are in ascending number order, which keeps
	/// screenshot n paired with thumbnail n.
	/// </summary>
	void Loader()
	{
		string ruta = Application.persistentDataPath + "/Selbevel-Doo/";
		
		paths = PathsCollector(ruta);
		thumbnailPaths = ThumbnailPathsCollector(ruta);
		
		if(paths.Count > maxScreens)
		{
			DeleteExtraScreenshots(paths.Count - maxScreens);
		}
	}

	void MemoryCleaner()
	{
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Always removes index 0, so the lowest-numbered pairs go first, and both lists are trimmed
	/// together to stay aligned.
	/// </summary>
	void DeleteExtraScreenshots(int extraFiles)
	{
		for(int i=0 ; i<extraFiles ; i++)
		{
			File.Delete(paths[0]);
			File.Delete(thumbnailPaths[0]);
			paths.RemoveAt(0);
			thumbnailPaths.RemoveAt(0);
		}
	}

	/// <summary>
	/// Deletes one screenshot and thumbnail pair per frame, skipping entries whose screenshot file
	/// is already gone, then clears the thumbnails and both lists.
	/// </summary>
	IEnumerator AsyncDeleter()
	{

		for(var i = 0; i < paths.Count; i++)
		{
		    if(File.Exists(paths[i]))
		    {
		        File.Delete(paths[i]);
		        File.Delete(thumbnailPaths[i]);
				yield return new WaitForEndOfFrame();
		    }
		}
		GaleryCleaner();
		thumbnailPaths.Clear();
		paths.Clear();
		emptyLabel.SetActive(true);
	}

	/// <summary>
	/// Resets the pager to "1 / 1" and disables navigation and Delete All.
	/// </summary>
	void EmptyGaleryLabel()
	{
		maxPages = 0;
		page = 0;

		int pageLabel = page + 1;
		int maxPagesLabel = maxPages + 1;
		label.text = pageLabel.ToString() + " / " + (maxPagesLabel).ToString();

		emptyLabel.SetActive(true);
		ButtonBlocker(nextBtn, true);
		ButtonBlocker(previousBtn, true);
		ButtonBlocker(deleteAllBtn, true);
		Resources.UnloadUnusedAssets();
	}

	void TransformsPositioner()
	{
		for(int i=0; i<positions.Count ; i++)
		{
			positions[i].transform.localPosition = thumbPanels[i].localCorners[1];
		}
	}

    /// <summary>
    /// Walks backward so that RemoveAt does not shift the entries still to be visited.
    /// </summary>
    void GaleryCleaner()
    {
		for( int i = scrollables.Count-1 ; i>=0 ; i-- )
        {
            Destroy(scrollables[i]);
            scrollables.RemoveAt(i);
        }
        FramesEnabler(false);
    }

	void ButtonBlocker(GameObject button, bool block)
	{
		UIButton but = button.GetComponent<UIButton>();
		if(block)
		{
			but.isEnabled = false;
		}
		else
		{
			but.isEnabled = true;
		}
	}

	/// <summary>
	/// numScreenshots/12 is integer division, so the ceiling has no effect: 13 pictures give
	/// maxPages 1 (pages 0 and 1), and 12 pictures give 1, then the exact-multiple branch lowers it
	/// to 0.
	/// </summary>
	void CalculatePage()
	{
		int numScreenshots = thumbnailPaths.Count;
		maxPages = Mathf.CeilToInt(numScreenshots/12);

		if(numScreenshots == 0)
		{
			EmptyGaleryLabel();
		}
		else if(numScreenshots % 12 == 0)
		{
			maxPages = maxPages - 1;
			if(maxPages == 0)
			{
				page = 0;
			}
			// Clamps page when deletions remove the page being shown, for example dropping from 25
			// to 24 pictures while on page 2.
			if(maxPages < page)
			{
				page = maxPages;
			}
		}

		int pageLabel = page + 1;
		int maxPagesLabel = maxPages + 1;
		label.text = pageLabel.ToString() + " / " + (maxPagesLabel).ToString();

		// Together these blocks give the first page Previous disabled, the last page Next
		// disabled, and a middle page both enabled; a single page disables both.
		if(page == 0)
		{
			ButtonBlocker(previousBtn, true);
			if(page != maxPages){ButtonBlocker(nextBtn, false);}
			else{
				ButtonBlocker(nextBtn, true);
			}
		}
		if( (page != 0) && (page != maxPages) )
		{
			ButtonBlocker(previousBtn, false);
			ButtonBlocker(nextBtn, false);
		}
		if(page == maxPages)
		{
			ButtonBlocker(nextBtn, true);
			if(page>0)
			{
				ButtonBlocker(previousBtn, false);
			}
			else
			{
				ButtonBlocker(previousBtn, true);
			}
		}
	}

	void FramesEnabler(bool enabled) 
	{
		// With no thumbnails, all twelve frames are hidden whatever the argument is, and page and
		// maxPages are set to 1.
		if(thumbnailPaths.Count == 0)
		{
			for(int i=0 ; i<12 ; i++)
			{
				thumbPositions[i].transform.parent.gameObject.SetActive(false);
				page = 1;
				maxPages = 1;
			}
		}
		else
		{
			for(int i=0 ; i<12 ; i++)
			{
				thumbPositions[i].transform.parent.gameObject.SetActive(enabled);
			}
		}
	}

	/// <summary>
	/// Used when turning pages. Slots are refilled in place where a thumbnail object already
	/// exists, and new ones are spawned otherwise.
	/// </summary>
	void PageLoader() 
	{
		int a = 0;
		originalScrollableCount = scrollables.Count;
		// a records the first index past the last picture. With 30 pictures on page 2, i runs 24
		// to 29, a becomes 30, and slots 6 to 11 are hidden. A full page leaves a at 0 and hides
		// nothing.
		for(int i = 12*(page), cantidadMax = 12+(12*(page)); i<cantidadMax ; i++)
		{
			if(i>=paths.Count)
			{
				a = i;
				break;
			}
			StartCoroutine(PageThumbNailsLoaderAsync(i));
		}
		if(a != 0)
		{
			for(int i=(a-(12*(page))) ; i<12 ; i++)
			{
				thumbPositions[i].transform.parent.gameObject.SetActive(false);
			}
		}

		if(paths.Count > 0)
		{
			ButtonBlocker(deleteAllBtn, false);
		}
		SelbevelUtils.Instance.Invoke(this, new Task(MemoryCleaner), 2f);
	}

	IEnumerator PageThumbNailsLoaderAsync(int i)
	{
		// Thumbnail height follows the screen's height-to-width ratio, and the gap is the panel
		// space left over. For a 1920x1080 screen, a 400-wide and 300-high panel gives height 225
		// and gap 75.
		float AR = (float)Screen.height / (float)Screen.width;
		float width = panel.width;
		float height = width*AR;
		float heightGap = panel.height - height;

 		ResourceRequest req = Resources.LoadAsync("Prefabs/UI/GaleryThumbnail", typeof(GameObject));
		yield return req;

		if(!thumbPositions[i%12].transform.parent.gameObject.activeSelf)
		{
			thumbPositions[i%12].transform.parent.gameObject.SetActive(true);
		}
 
		// Slots below originalScrollableCount already hold an object in scrollables, so only its
		// sprite and index change.
		if((i%12) < originalScrollableCount)
		{
			UI2DSprite sprite = scrollables[i%12].GetComponent<UI2DSprite>();
			Texture2D texture = LoadPNG(thumbnailPaths[i]);
			Rect rec = new Rect(0, 0, texture.width, texture.height);
			Sprite spr = Sprite.Create(texture, rec, (new Vector2(0,0)));
			sprite.sprite2D = spr;
			sprite.SetDimensions((int)width, (int)height);
			sprite.pivot = UIWidget.Pivot.TopLeft; 
			sprite.depth = 1;
			sprite.ResizeCollider();
			scrollables[i%12].GetComponent<ThumbnailIndex>().index = i;
		}
		else
		{
			// The sprite is set on the loaded prefab before Instantiate, so the new instance is
			// created with that sprite already set.
			GameObject thumbnail = req.asset as GameObject;
			UI2DSprite sprite = thumbnail.GetComponent<UI2DSprite>();
			Texture2D texture = LoadPNG(thumbnailPaths[i]);
			Rect rec = new Rect(0, 0, texture.width, texture.height);
			Sprite spr = Sprite.Create(texture, rec, (new Vector2(0,0)));
			sprite.sprite2D = spr;
			sprite.SetDimensions((int)width, (int)height);
			sprite.pivot = UIWidget.Pivot.TopLeft; 
			sprite.depth = 1;
			thumbnail = (GameObject)Instantiate(thumbnail);
			int index = i%12;
			thumbnail.transform.parent = positions[index];
			thumbnail.transform.localPosition = new Vector3(0, -heightGap/2, 0);
			// 1.7 separates 16:9-like screens from the narrower ones at 1.5 and above; the latter
			// are not offset by the gap.
			if(Camera.main.aspect >= 1.7)
			{
				thumbnail.transform.localPosition = new Vector3(0, -heightGap/2, 0); //Puse mal los cálculos y me quedó así. Si se quiere alinear con respecto al top - (-heigthGap/2)
			}
			else if(Camera.main.aspect >= 1.5)
			{
				thumbnail.transform.localPosition = new Vector3(0, 0, 0); 
			}
			else
			{
				thumbnail.transform.localPosition = new Vector3(0, -heightGap/2, 0); 
			}
			thumbnail.transform.localScale = Vector3.one;
			thumbnail.transform.localRotation = Quaternion.Euler(Vector3.zero);
			sprite.ResizeCollider();
			thumbnail.GetComponent<ThumbnailIndex>().index = i;
			scrollables.Add(thumbnail);
		}
	}

	/// <summary>
	/// Used on start and after deletions. Every picture on the current page gets a new thumbnail
	/// instance, the frames are shown, and the unused trailing slots are hidden as in PageLoader.
	/// </summary>
	void ThumbNailsLoader()
	{
		int a = 0;
		for(int i = 12*(page), cantidadMax = 12+(12*(page)); i<cantidadMax ; i++)
		{
			if(i>=paths.Count)
			{
				a = i;
				break;
			}
			StartCoroutine(ThumbNailsLoaderAsync(i));
		}
		FramesEnabler(true);
		if(a != 0)
		{
			for(int i=(a-(12*(page))) ; i<12 ; i++)
			{
				thumbPositions[i].transform.parent.gameObject.SetActive(false);
			}
		}

		if(paths.Count > 0)
		{
			ButtonBlocker(deleteAllBtn, false);
		}
		SelbevelUtils.Instance.Invoke(this, new Task(MemoryCleaner), 2f);
	}

	IEnumerator ThumbNailsLoaderAsync(int i)
	{
		float AR = (float)Screen.height / (float)Screen.width;
		float width = panel.width;
		float height = width*AR;
		float heightGap = panel.height - height;

 		ResourceRequest req = Resources.LoadAsync("Prefabs/UI/GaleryThumbnail", typeof(GameObject));
		yield return req;
		Debug.Log("Async load succesful");
		GameObject thumbnail = req.asset as GameObject;
		UI2DSprite sprite = thumbnail.GetComponent<UI2DSprite>();
		Texture2D texture = LoadPNG(thumbnailPaths[i]);
		Rect rec = new Rect(0, 0, texture.width, texture.height);
		Sprite spr = Sprite.Create(texture, rec, (new Vector2(0,0)));
		sprite.sprite2D = spr;
		sprite.SetDimensions((int)width, (int)height);
		sprite.pivot = UIWidget.Pivot.TopLeft; 
		sprite.depth = 1;

		thumbnail = (GameObject)Instantiate(thumbnail);
		// The slot is computed from page when the coroutine resumes, so it relies on page being
		// unchanged since ThumbNailsLoader started it.
		int index = i-(12*(page));
		thumbnail.transform.parent = positions[index];
		thumbnail.transform.localPosition = new Vector3(0, -heightGap/2, 0);
		if(Camera.main.aspect >= 1.7)
		{
			thumbnail.transform.localPosition = new Vector3(0, -heightGap/2, 0); //Puse mal los cálculos y me quedó así. Si se quiere alinear con respecto al top - (-heigthGap/2)
		}
		else if(Camera.main.aspect >= 1.5)
		{
			thumbnail.transform.localPosition = new Vector3(0, 0, 0); 
		}
		else
		{
			thumbnail.transform.localPosition = new Vector3(0, -heightGap/2, 0); 
		}
		thumbnail.transform.localScale = Vector3.one;
		thumbnail.transform.localRotation = Quaternion.Euler(Vector3.zero);
		sprite.ResizeCollider();
		// The stored index is the absolute position in paths, not the slot number.
		thumbnail.GetComponent<ThumbnailIndex>().index = i;
		scrollables.Add(thumbnail);
	}

	/// <summary>
	/// Builds the full-size view from paths[i], not the thumbnail, and parents it to the viewer's
	/// position anchor.
	/// </summary>
	void ScreenShotLoader(int i)
	{
		UIPanel panel = screenSelected.GetComponent<UIPanel>();
		float AR = (float)Screen.height / (float)Screen.width;
		float width = panel.width;
		float height = width*AR;
		float heightGap = panel.height - height;

		GameObject screenshot = UIReferences.LoadUI(UIReferences.galeryThumbnail);
		UI2DSprite sprite = screenshot.GetComponent<UI2DSprite>();
		Texture2D texture = LoadPNG(paths[i]);
		Rect rec = new Rect(0, 0, texture.width, texture.height);
		Sprite spr = Sprite.Create(texture, rec, (new Vector2(0,0)));
		sprite.sprite2D = spr;
		sprite.SetDimensions((int)width, (int)height);
		sprite.pivot = UIWidget.Pivot.TopLeft; 
		sprite.depth = 1;
		screenshot = (GameObject)Instantiate(screenshot);
		sprite.autoResizeBoxCollider = true;

		screenshot.transform.parent = screenSelected.GetComponent<UIScreenshotShowController>().position;
		if(Camera.main.aspect >= 1.7)
		{
			screenshot.transform.localPosition = new Vector3(0, -heightGap/2, 0); //Puse mal los cálculos y me quedó así. Si se quiere alinear con respecto al top - (-heigthGap/2)
		}
		else if(Camera.main.aspect >= 1.5)
		{
			screenshot.transform.localPosition = new Vector3(0, 0, 0); 
		}
		else
		{
			screenshot.transform.localPosition = new Vector3(0, 0, 0); 
		}
		screenshot.transform.localScale = Vector3.one;
		screenshot.GetComponent<ThumbnailIndex>().index = i;
		showingPicture = screenshot;
	}


	/// <summary>
	/// Returns null when the file is missing. The 2x2 texture is only a starting size that
	/// LoadImage replaces with the image's own dimensions when decoding succeeds.
	/// </summary>
	private static Texture2D LoadPNG(string filePath) 
	{
		Texture2D tex = null;
		 
		if (File.Exists(filePath))
		{
			byte[] fileData = File.ReadAllBytes(filePath);
			tex = new Texture2D(2, 2, TextureFormat.RGB24,false);
			if (tex.LoadImage(fileData))
			{
				Debug.Log ("LoadImage carga la textura");
			}
			else
			{
				Debug.Log ("LoadImage no carga la textura");
			}
		}
		return tex;
	}

	/// <summary>
	/// Probes ScreenShot0.png, ScreenShot1.png and so on, keeping those that exist. It stops after
	/// number 75, or once it has found as many as the folder's total file count, which includes
	/// thumbnails and any other files.
	/// </summary>
	List<string> PathsCollector(string path)
	{
		DirectoryInfo dir = new DirectoryInfo(path);
		var a = dir.GetFiles("*.*");
		int count = a.Length;
		dir = null;
		a = null;
		List<string> filePaths = new List<string>();
		int n = 0;
		int b = 0;
		string pic = path + "ScreenShot" + n.ToString() + ".png";
		while(b<count)
		{
			if(n>75) break;
			if(File.Exists(pic))
			{
				filePaths.Add(pic);
				b++;
			}
			n++;
			pic = path + "ScreenShot" + n.ToString() + ".png";
		}
		return filePaths;
	}

	/// <summary>
	/// Same probing as PathsCollector, for Thumbnail&lt;n&gt;.png names.
	/// </summary>
	List<string> ThumbnailPathsCollector(string path)
	{
		DirectoryInfo dir = new DirectoryInfo(path);
		var a = dir.GetFiles("*.*");
		int count = a.Length;
		dir = null;
		a = null;
		List<string> filePaths = new List<string>();
		int n = 0;
		int b = 0;
		string pic = path + "Thumbnail" + n.ToString() + ".png";
		while(b<count)
		{
			if(n>75) break;
			if(File.Exists(pic))
			{
				filePaths.Add(pic);
				b++;
			}
			n++;
			pic = path + "Thumbnail" + n.ToString() + ".png";
		}
		return filePaths;
	}

	void QualitySpritesLoader()
	{
		string spritePath;
		// Low-end devices get the SD textures, others the HD ones. Aspect ratios of 1.5 and above
		// use the wide frame, narrower screens the square frame.
		if(QualityConfig.Instance.CurrentDeviceLevel <= QualityConfig.DeviceLevel.Low)
		{
    		spritePath = "ScD_Textures/Gallery/SD/gallery_background_SD";
			backgroundSprite.sprite2D = Resources.Load<Sprite>(spritePath);

			if(Camera.main.aspect >= 1.7)
			{
    			spritePath = "ScD_Textures/Gallery/SD/picture_square_big_SD";
				BigFrameWideSprite.sprite2D = Resources.Load<Sprite>(spritePath);
			}
			else if(Camera.main.aspect >= 1.5)
			{
    			spritePath = "ScD_Textures/Gallery/SD/picture_square_big_SD";
				BigFrameWideSprite.sprite2D = Resources.Load<Sprite>(spritePath);
			}
			else
			{
    			spritePath = "ScD_Textures/Gallery/SD/picture_square_big_SD";
				BigFrameSquareSprite.sprite2D = Resources.Load<Sprite>(spritePath);
			}
		}
		else
		{
    		spritePath = "ScD_Textures/Gallery/HD/gallery_background";
			backgroundSprite.sprite2D = Resources.Load<Sprite>(spritePath);

			if(Camera.main.aspect >= 1.7)
			{
    			spritePath = "ScD_Textures/Gallery/HD/picture_square_big";
				BigFrameWideSprite.sprite2D = Resources.Load<Sprite>(spritePath);
			}
			else if(Camera.main.aspect >= 1.5)
			{
    			spritePath = "ScD_Textures/Gallery/HD/picture_square_big";
				BigFrameWideSprite.sprite2D = Resources.Load<Sprite>(spritePath);
			}
			else
			{
    			spritePath = "ScD_Textures/Gallery/HD/picture_square_big";
				BigFrameSquareSprite.sprite2D = Resources.Load<Sprite>(spritePath);
			}
		}
	}

	/// <summary>
	/// Ratios of 1.5 and above use the B prefabs with a wide frame; narrower screens use the A
	/// prefabs with a square frame. The frame sprite is taken from the instantiated viewer,
	/// replacing the inspector reference.
	/// </summary>
	void ARPrefabsChooser()
	{
		if(Camera.main.aspect >= 1.7)
		{
			galery = Instantiate(Resources.Load("Prefabs/GaleryPrefabs/GaleryB")) as GameObject;
			galery.transform.parent = gameObject.transform;
			screenSelected = Instantiate(Resources.Load("Prefabs/GaleryPrefabs/ScreenSelectedB")) as GameObject;
			screenSelected.transform.parent = gameObject.transform;
			
			BigFrameWideSprite = screenSelected.GetComponent<UIScreenshotShowController>().Frame.GetComponent<UI2DSprite>();
		}
		else if(Camera.main.aspect >= 1.5)
		{
			galery = Instantiate(Resources.Load("Prefabs/GaleryPrefabs/GaleryB")) as GameObject;
			galery.transform.parent = gameObject.transform;
			screenSelected = Instantiate(Resources.Load("Prefabs/GaleryPrefabs/ScreenSelectedB")) as GameObject;
			screenSelected.transform.parent = gameObject.transform;
		
			BigFrameWideSprite = screenSelected.GetComponent<UIScreenshotShowController>().Frame.GetComponent<UI2DSprite>();
		}
		else
		{
			galery = Instantiate(Resources.Load("Prefabs/GaleryPrefabs/GaleryA")) as GameObject;
			galery.transform.parent = gameObject.transform;
			screenSelected = Instantiate(Resources.Load("Prefabs/GaleryPrefabs/ScreenSelectedA")) as GameObject;
			screenSelected.transform.parent = gameObject.transform;

			BigFrameSquareSprite = screenSelected.GetComponent<UIScreenshotShowController>().Frame.GetComponent<UI2DSprite>();
		}
	}
}
