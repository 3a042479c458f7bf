/*
 * Presents one costume card in a costume menu. Initialize sets the atlas, sprite names and
 * localization keys from the image name and world, then reads saved ownership under "Costume" plus
 * the card's object name. Unowned cards play the reversed animation. The overload without a world
 * also shows a price from the CostumePrizes text resource loaded in Awake. HighLight, Hide and
 * HideDeck drive animations and the owning costume controller, and setting NumTaped schedules a
 * no-money message through SelbevelUtils.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardBehaviour : MonoBehaviour
{
    public UISprite spriteIllustration;
    public UISprite spriteGesture;
    public UILabel GesturePrize;
    public UILocalize localize;
    public UILocalize localizeReverse;
    public AnimatorController animatorController;
    public Sprite ReverseSprite;

    public ParticleSystem ParticleBuy;
    public ParticleSystem ParticleNoMoney;
    /// <summary>
    /// Backing value for NumTaped; a positive write is consumed at once, so it reads back as zero.
    /// </summary>
    private int _NumTaped = 0;
    public int NumTaped
    {
        get
        {
            return _NumTaped;

        }
        set
        {
            _NumTaped = value;
            // Any positive value schedules ShowNoMoneyTutorialDelayer half a second later and
            // resets the count to zero; zero or negative values are stored as given.
            if (_NumTaped > 0)
            {
                SelbevelUtils.Instance.Invoke(this, ShowNoMoneyTutorialDelayer, 0.5f);
                _NumTaped = 0;
            }
            
        }
    }

	/// <summary>
	/// Maps keys of the form Costume&lt;image&gt;_&lt;world&gt; to prices; filled in Awake so
	/// Initialize can index it.
	/// </summary>
	private Dictionary<string,int> CostumePrize;
    public int Prize;
    [HideInInspector]
    public int initialDepth;
    [HideInInspector]
    public float initialWidth;
    /// <summary>
    /// Used by HighLight to size the upward move.
    /// </summary>
    [HideInInspector]
    public float initialHeight;
    [HideInInspector]
    public bool isZoomed;


    private void Awake()
    {
        LoadJSONPrizes();
    }
    void OnDestroy()
    {
        // Instance is null once the application is quitting, hence the check; cancelling by method
        // name stops a pending no-money message from firing on a destroyed card.
        if (SelbevelUtils.Instance) SelbevelUtils.Instance.CancelInvoke(this, ShowNoMoneyTutorialDelayer);
        iTween.Stop(this.gameObject);
    }

    public void Initialize(string image, string gesture, string name)
    {
        // The object name is the key suffix for both saved ownership and the price table, e.g.
        // image "pirate" in world 2 gives the key "Costumepirate_2".
        gameObject.name = image + "_" + GameManager.Instance.actualScene.worldIndex;
        // When any reference is unassigned, falls back to the first three children in order:
        // illustration, gesture, label.
        if (spriteIllustration == null || spriteGesture == null || localize == null)
        {
            spriteIllustration = transform.GetChild(0).GetComponent<UISprite>();
            spriteGesture = transform.GetChild(1).GetComponent<UISprite>();
            localize = transform.GetChild(2).GetComponent<UILocalize>();
        }

        // Only worlds 1 and 2 swap the atlas; any other index keeps the atlas already on the
        // sprite.
        switch (GameManager.Instance.actualScene.worldIndex)
        {
            case 1:
                spriteIllustration.atlas = Resources.Load("ScD_Atlas/Costume UI", typeof(UIAtlas)) as UIAtlas;
                break;
            case 2:
                spriteIllustration.atlas = Resources.Load("ScD_Atlas/Costume UI 2", typeof(UIAtlas)) as UIAtlas;
                break;
        }

        spriteIllustration.spriteName = image;
        spriteGesture.spriteName = gesture;
        localize.key = name;

        localizeReverse.key = name;

        // A missing saved flag counts as not owned; the price lookup throws if the key is absent
        // from the prize table.
        if (!DataManager.Instance.GetData<bool>("Costume" + gameObject.name, false))
        {
			Prize= CostumePrize["Costume" + gameObject.name];
			GesturePrize.text = Prize.ToString();
            GetComponent<Animator>().Play("CardReverse");
        }

    }
    /// <summary>
    /// Works like the other overload but takes the world directly and leaves localizeReverse and
    /// the price label untouched.
    /// </summary>
    public void Initialize(string image, string gesture, string name, int world)
    {
        gameObject.name = image+"_"+world;
        if (spriteIllustration == null || spriteGesture == null || localize == null)
        {
            spriteIllustration = transform.GetChild(0).GetComponent<UISprite>();
            spriteGesture = transform.GetChild(1).GetComponent<UISprite>();
            localize = transform.GetChild(2).GetComponent<UILocalize>();
        }

        switch (world)
        {
            case 1:
                spriteIllustration.atlas = Resources.Load("ScD_Atlas/Costume UI", typeof(UIAtlas)) as UIAtlas;
                break;
            case 2:
                spriteIllustration.atlas = Resources.Load("ScD_Atlas/Costume UI 2", typeof(UIAtlas)) as UIAtlas;
                break;
        }

        spriteIllustration.spriteName = image;
        spriteGesture.spriteName = gesture;
        localize.key = name;

        if (!DataManager.Instance.GetData<bool>("Costume" +gameObject.name, false))
        {
            GetComponent<Animator>().Play("CardReverse");
        }

    }

    public void HighLight()
    {
        if (animatorController)
        {
            animatorController.DoAnimation("Highlight", "GestureHighlight");
            // Raises the card in local space by 60% of initialHeight over one second, e.g. an
            // initialHeight of 200 moves it 120 units up.
            iTween.MoveTo(gameObject, iTween.Hash("name", "CardHighlight", "y", transform.localPosition.y + (initialHeight * 0.6f), "islocal", true, "time", 1f));
        }
        else
        {
            Debug.LogError("This card doesn't have an Animator");
        }
    }

    public void Hide()
    {
        if (animatorController)
        {
            animatorController.DoAnimation("Fade", "GestureFadeOut");
        }
        else
        {
            Debug.LogError("This card doesn't have an Animator");
        }
    }

    public void HideDeck()
    {
        // Found by its instantiated clone name; if no such object exists the call does nothing.
        GameObject costume = GameObject.Find("CostumeState(Clone)");
        if (costume != null)
        {
            costume.GetComponent<CostumeUIController>().HideCards();
        }
    }

    public void TweeningWidth(float value)
    {
        // Casting truncates, so 99.7 sets a width of 99.
        GetComponent<UIWidget>().width = (int)value;
    }

    void ShowNoMoneyTutorialDelayer()
    {
        // Passes a one-element audio-type array holding the enum's default value alongside the
        // single message key.
        MessageManager.Instance.ShowMessages(MessageManager.Instance.GetMessageList(new string[] { "NoMoney" }, new MessageClass.MessageAudioType[1]), true);
    }
	void LoadJSONPrizes()
	{
		TextAsset bundle = Resources.Load("Data/CostumePrizes") as TextAsset;
		// Runs from Awake, so the table exists before any Initialize call; a missing resource
		// leaves bundle null.
		CostumePrize = DataStore<Dictionary<string,int>>.RetrieveDirecltyFormTextFile(bundle.ToString());
		
	}
    
}
