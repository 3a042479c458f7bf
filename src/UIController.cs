/*
 * Manages the game's menu layer from one scene instance. Menus are created from prefabs on demand,
 * placed under a single panel and shown or hidden through Animator triggers. A typical Show method
 * hides the main menu, creates its menu, and after a fixed delay through SelbevelUtils.Invoke
 * plays a sound, activates the dark background and enables the menu. The matching Hide method
 * reverses this and destroys the menu after another delay, often restoring the main menu. The
 * isUIOut flag records that a menu is open, and tutorial callbacks use it to decide whether to
 * bring the main menu back. Update also launches a touch particle and, when enabled, a drag trail
 * that follows the pointer.
 */
using UnityEngine;
using PigeonCoopToolkit.Effects.Trails;

public class UIController : MonoBehaviour {
	
	/// <summary>
	/// Cached result of the Instance lookup. It stays null until a search succeeds, so every call
	/// searches again until an instance is found.
	/// </summary>
	private static UIController _instance;
	public PetLevelMenuController petLevelMenu;
    public Camera UICamera;
    public UIPanel panel;
	[HideInInspector]
	public GameObject lightingFireUI;
	[HideInInspector]
	public GameObject barrelsUI;
	[HideInInspector]
	public GameObject findingSelbevelUI;
	[HideInInspector]
	public GameObject whackAGhostUI;
	[HideInInspector]
	public GameObject shaggyUI;
	[HideInInspector]
	public GameObject costumeUI;
	[HideInInspector]
	public GameObject optionsUI;
	[HideInInspector]
	public GameObject cameraUI;
	[HideInInspector]
	public GameObject galeryUI;
	[HideInInspector]
	public GameObject youtubeUI;
	[HideInInspector]
	public GameObject journalUI;
	[HideInInspector]
	public GameObject creditsUI;
	[HideInInspector]
	public GameObject confirmResetUI;
	[HideInInspector]
	public GameObject confirmDeleteUI;
	[HideInInspector]
	public GameObject hogUI;
	[HideInInspector]
	public GameObject mainUI;
	[HideInInspector]
	public GameObject boardUI;
	[HideInInspector]
	public GameObject shootingUI;
	[HideInInspector]
	public GameObject cactusUI;
	[HideInInspector]
	public GameObject PumpWaterUI;
	[HideInInspector]
	public GameObject HorseshoeUI;
	[HideInInspector]
	public GameObject photoSavedUI;
					 
	/// <summary>
	/// Last root passed to EnableUI with visible set to true. Awake starts it at mainUI.
	/// </summary>
	public GameObject CurrentUI;

	/// <summary>
	/// When true, Awake only sets CurrentUI and returns, leaving optionsController and
	/// darkBackground unassigned.
	/// </summary>
	public bool DisableAwake;

	/// <summary>
	/// When true, later taps no longer move or replay the touch particle, though the first tap
	/// still launches it.
	/// </summary>
	public bool cameraMode;
	UIOptionsController optionsController;
	
	public GameObject 		dragTrailPrefab;
    public SmoothTrail      dragTrail;
    public Animator         background;
	DarkBackgroundController darkBackground;
	bool isFirstTime;
	bool isTutorial;
	/// <summary>
	/// Set by OnSpecialTutorial for the current mission. It lets Show triggers fire even while
	/// isTutorial is true.
	/// </summary>
	bool isSpecialTutorial;
	/// <summary>
	/// Set by most Create methods and cleared by the Hide methods. HandleOnFinishGroupTutorialEvent
	/// restores the main menu only while this is false.
	/// </summary>
	bool isUIOut;
	/// <summary>
	/// True after the journal was last closed with isTemp set, false after a definitive close.
	/// </summary>
	public bool isTempMap;
	public AudioClip		menuInSound;
	public AudioClip		menuOutSound;
	
	bool dragTrailEnabled = false;
	bool touchFeedBackEnabled = true;
	
	bool handEnabled = false;
	
	/// <summary>
	/// The touch particle is created once and then reused, so taps never spawn new particle
	/// objects.
	/// </summary>
	ParticleSystem particle;
	
    private static object _lock = new object();
 
    /// <summary>
    /// Searches under a lock. If several controllers exist, the first found is returned without the
    /// fallback. If none is found, the UIController on the "UI Root" object is used; otherwise the
    /// result is null.
    /// </summary>
    public static UIController Instance {
		get {
			lock (_lock) {
				if (_instance == null) {
					_instance = (UIController) FindObjectOfType(typeof(UIController));
 					if ( FindObjectsOfType(typeof(UIController)).Length > 1 ) {
						return _instance;
					}
	
					if (_instance == null) {
						GameObject go = GameObject.Find("UI Root");
						if (go != null) {
							_instance = go.GetComponent<UIController>();
						}
					}
				}
	
				return _instance;
			}
		}
	}
	
	/// <summary>
	/// optionsUI must be created before its component can be read. Unity treats a destroyed object
	/// as equal to null, so a later CreateOptionsUI call instantiates the menu again.
	/// </summary>
	void Awake() {
		
		CurrentUI = mainUI;
		
		if(DisableAwake) return;
		
		CreateOptionsUI();
		optionsController = optionsUI.GetComponent<UIOptionsController>();
		Destroy(optionsUI);
		
		EnableDragTrail(false);
		
		isFirstTime = MissionManager.Instance.CurrentMissionIndex <= 0;
		isTutorial = false;
		isSpecialTutorial = false;
		// This must run after CreateOptionsUI, which set isUIOut to true for the throwaway options
		// menu.
		isUIOut = false;
		isTempMap = false;
        darkBackground  = background.gameObject.GetComponent<DarkBackgroundController>();
		// Stores true only when the current mission index is exactly 0.
		DataManager.Instance.SetData("TutorialCostumeBackButton", MissionManager.Instance.CurrentMissionIndex == 0);
	}
	
	void Start () {
		
		// When the mission has a start tutorial event (any value other than -1) and the current
		// event hides the UI, the main buttons are forced into their hidden state before the first
		// frame.
		if(MissionManager.Instance.CurrentMission.TutorialEventIndex_OnStart != -1 &&
			TutorialManager.Instance.GetTutorialEvent(TutorialManager.Instance.CurrentTutorialEventIndex).HideUI) PreHideMainUI();
		
		// These subscriptions happen only in Start, which Unity runs once. After OnDisable calls
		// Unsubscriber, the handlers stay detached even if the component is enabled again.
		TutorialManager.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
		TutorialManager.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;
		EventManager.OnSpecialTutorial += HandleOnSpecialTutorial;
	}
	
	void Update()
	{
		// While time is paused, for example by ShowOptionsMenuDelayer, the trail is destroyed with
		// no delay. This repeats each frame until Unity destroys it and the field compares equal
		// to null.
		if(Time.timeScale == 0 && dragTrail != null){
			DestroyTrail(0);
		}
		
		// Each press replaces any current trail: the old one is destroyed after a 1 second delay
		// so it can fade, and a new one is created if trails are enabled.
		if(Input.GetMouseButtonDown(0) && Time.timeScale != 0)
		{
			if(touchFeedBackEnabled) LaunchTouchParticle(Input.mousePosition.x,Input.mousePosition.y);
			if(dragTrail != null) DestroyTrail();
			InstantiateTrail ();
		}
		if(Input.GetMouseButton(0) && dragTrail != null)
		{
		   // The trail sits one unit beyond the UI camera's near clip plane. For a near plane of
		   // 0.3, its z depth is 1.3.
		   dragTrail.transform.position = this.UICamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, UICamera.nearClipPlane + 1f));
		}
		if(Input.GetMouseButtonUp(0) && dragTrail != null)
		{
			DestroyTrail();
		}
	}

	void OnDestroy()
	{
		Unsubscriber();
	}
	
	void OnDisable()
	{
		Unsubscriber();
	}
	
	/// <summary>
	/// Detaches the tutorial and event handlers and cancels pending options-menu and memory-cleaner
	/// callbacks. Without the cancels, those callbacks could run against a destroyed controller.
	/// </summary>
	void Unsubscriber()
	{
		if(TutorialManager.Instance != null){
			TutorialManager.Instance.OnStartGroupTutorialEvent -= HandleOnStartGroupTutorialEvent;
			TutorialManager.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
		}
		EventManager.OnSpecialTutorial -= HandleOnSpecialTutorial;
        if (SelbevelUtils.Instance != null) {
            SelbevelUtils.Instance.CancelInvoke(this, new Task(ShowOptionsMenuDelayer));
            SelbevelUtils.Instance.CancelInvoke(this, new Task(HideOptionsMenuDelayer));
            SelbevelUtils.Instance.CancelInvoke(this, new Task(HideOptionsMenuNoMainUIDelayer));
            SelbevelUtils.Instance.CancelInvoke(this, new Task(MemoryCleanerDelayer));
        }
	}
	
	/// <summary>
	/// obj is a mission index. Only a match with the current mission sets the flag.
	/// </summary>
	void HandleOnSpecialTutorial (int obj)
	{
		if(obj == MissionManager.Instance.CurrentMissionIndex)
		{
			isSpecialTutorial = true;
		}
	}
	
	/// <summary>
	/// While a tutorial group runs, touches are blocked and EnableButton and TriggerLauncher skip
	/// Show triggers unless isSpecialTutorial is true.
	/// </summary>
	void HandleOnStartGroupTutorialEvent (int obj)
	{
		InputManager.Instance.EnableTouches(false);
		isTutorial = true;
	}

	/// <summary>
	/// The main menu returns only when the pet is in the MovingAround step and no menu is open.
	/// </summary>
	void HandleOnFinishGroupTutorialEvent (int obj)
	{
		InputManager.Instance.EnableTouches(true);
		isTutorial = false;
		
		if(PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.MovingAround &&
			!isUIOut){
			ShowMainUI();
		}
	}

	public void EnableDragTrail(bool enable){
		dragTrailEnabled = enable;
	}
	
	/// <summary>
	/// When trails are disabled, dragTrail is left as it was, so Update's position and release
	/// branches do nothing once the old trail is gone.
	/// </summary>
	void InstantiateTrail(){
		if(dragTrailEnabled)
			dragTrail = (Instantiate(dragTrailPrefab) as GameObject).GetComponent<SmoothTrail>();
	}
	
	/// <summary>
	/// The default 1 second delay lets the trail fade out. Update passes 0 while the game is
	/// paused.
	/// </summary>
	void DestroyTrail(float delay = 1){
		Destroy(dragTrail.gameObject,delay);
	}
	
	//GUI Stuff
	void CreateOptionsUI() {
		// Creates the menu only when no instance exists. The prefab is loaded via UIReferences,
		// attached to the shared panel, and announced through OnUICreated.
		if (optionsUI == null) {
			isUIOut = true;
			optionsUI = Instantiate(UIReferences.LoadUI(UIReferences.options)) as GameObject;
			AttachUI(optionsUI, UICamera, panel);
			EventManager.TriggerOnUICreated(optionsUI);
        }
    }
	
	void CreateHOGMenuUI() {
		if (hogUI == null) {
			isUIOut = true;
			hogUI = Instantiate(UIReferences.LoadUI(UIReferences.hog)) as GameObject;
			AttachUI(hogUI, UICamera, panel);
			EventManager.TriggerOnUICreated(hogUI);
        }
    }
	
	void CreateCameraUI() {
		if (cameraUI == null) {
			isUIOut = true;
			cameraUI = Instantiate(UIReferences.LoadUI(UIReferences.camera)) as GameObject;
            AttachUI(cameraUI, UICamera, panel);
            EventManager.TriggerOnUICreated(cameraUI);
        }
    }
	
	/// <summary>
	/// Unlike most Create methods, this leaves isUIOut unchanged.
	/// </summary>
	void CreateGalery() {
		if (galeryUI == null) {
			galeryUI = Instantiate(UIReferences.LoadUI(UIReferences.galery)) as GameObject;
			AttachUI(galeryUI, UICamera, panel);
			EventManager.TriggerOnUICreated(galeryUI);
        }
    }
	
	void CreateYoutubeUI() {
		if (youtubeUI == null) {
			isUIOut = true;
			youtubeUI = Instantiate(UIReferences.LoadUI(UIReferences.youtube)) as GameObject;
			AttachUI(youtubeUI, UICamera, panel);
			EventManager.TriggerOnUICreated(youtubeUI);
        }
    }
	
	/// <summary>
	/// isUIOut is set even when a journal instance already exists.
	/// </summary>
	void CreateJournalUI() {
		isUIOut = true;
        if (journalUI == null) {
            journalUI = Instantiate(UIReferences.LoadUI(UIReferences.journalUI)) as GameObject;
            AttachUI(journalUI, UICamera, panel);
            EventManager.TriggerOnUICreated(journalUI);
        }
    }
	
	void CreateJournalUI(bool isClue) {
		isUIOut = true;
        if (journalUI == null) {
            journalUI = Instantiate(UIReferences.LoadUI(UIReferences.journalUI)) as GameObject;
            // isNewClue is set before attaching and announcing the journal, so OnUICreated
            // listeners see the flag. If a journal already exists, the flag is not updated.
            journalUI.GetComponent<JournalUIController>().isNewClue = isClue;
            AttachUI(journalUI, UICamera, panel);
            EventManager.TriggerOnUICreated(journalUI);
        }
    }
	
	void CreateCreditsUI() {
		isUIOut = true;
        if (creditsUI == null) {
            creditsUI = Instantiate(UIReferences.LoadUI(UIReferences.creditsUI)) as GameObject;
            AttachUI(creditsUI, UICamera, panel);
            EventManager.TriggerOnUICreated(creditsUI);
        }
    }
	
	void CreateConfirmResetUI() {
		isUIOut = true;
        if (confirmResetUI == null) {
            confirmResetUI = Instantiate(UIReferences.LoadUI(UIReferences.confirmResetUI)) as GameObject;
            AttachUI(confirmResetUI, UICamera, panel);
            EventManager.TriggerOnUICreated(confirmResetUI);
        }
    }
	
	void CreateConfirmDeleteUI() {
		isUIOut = true;
        if (confirmDeleteUI == null) {
            confirmDeleteUI = Instantiate(UIReferences.LoadUI(UIReferences.confirmDeleteUI)) as GameObject;
            AttachUI(confirmDeleteUI, UICamera, panel);
            EventManager.TriggerOnUICreated(confirmDeleteUI);
        }
    }
	
	void CreatePhotoSavedUI(bool isSaved) {
		isUIOut = true;
		if (photoSavedUI == null) {
			photoSavedUI = Instantiate(UIReferences.LoadUI(UIReferences.photoSavedUI)) as GameObject;
			AttachUI(photoSavedUI, UICamera, panel);
			EventManager.TriggerOnUICreated(photoSavedUI);
			// isSaved is assigned after OnUICreated fires, so handlers of that event still see the
			// prefab's value. An existing instance is not updated.
			photoSavedUI.GetComponent<UIPhotoSaved>().isSaved = isSaved;
        }
    }
	
	//Particle
	void LaunchTouchParticle(float x,float y)
	{
		// The first tap launches the particle and parents it to the main camera so it moves with
		// the view. Later taps move it, clear it and replay it. Its depth is 1.1 times the near
		// plane, for example 0.33 for a near plane of 0.3.
		if(particle == null)
		{
			particle = ParticleManager.Instance.LaunchParticle("Particle_Touch", Camera.main.ScreenToWorldPoint(new Vector3(x, y, Camera.main.nearClipPlane * 1.1f)), false, true, "Default").GetComponent<ParticleSystem>();
			particle.transform.parent = Camera.main.transform;
		}
		else if(!cameraMode)
		{
			particle.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(x, y, Camera.main.nearClipPlane * 1.1f));
			particle.Clear();
			particle.Play();
		}
	}
	
	public void ToggleTouchFeedback()
	{
		touchFeedBackEnabled = !touchFeedBackEnabled;
	}
	
	#region UMG Toolkit Methods
	public void AttachUI(GameObject ui) {
        AttachUI(ui, UICamera, panel);
    }
    /// <summary>
    /// Setting transform.parent keeps the world position, so local position and scale are reset
    /// afterwards to place the menu at the panel's origin at unit scale.
    /// </summary>
    void AttachUI(GameObject ui, Camera _camera, UIPanel _panel) {
        UIAnchor ui_anchor = ui.GetComponent<UIAnchor>();
        if (ui_anchor != null) {
            ui_anchor.uiCamera = _camera;
            ui_anchor.container = _panel.gameObject;
        }
        ui.transform.parent     = _panel.transform;
        ui.transform.localPosition = Vector3.zero;
        ui.transform.localScale    = Vector3.one;
    }
	#endregion
	
	//Darkbackground
	#region Darkbackground
	public void MoveDarkBackgroundForwardForSmallUIs(){
		// Raising the dark background's panel depth from 1 to 20 places it over the current menu,
		// so a small dialog can appear above both.
		darkBackground.gameObject.GetComponent<UIPanel>().depth = 20;
	}
	
	public void MoveDarkBackgroundBackToOriginalDepth(){
		darkBackground.gameObject.GetComponent<UIPanel>().depth = 1;
	}
	#endregion
	
	// Mem cleaner
   public void MemoryCleaner()
    {
        // The unload runs after a 0.1 second delay instead of immediately.
        SelbevelUtils.Instance.Invoke(this, new Task(MemoryCleanerDelayer), 0.1f);
    }

    void MemoryCleanerDelayer()
    {
        Resources.UnloadUnusedAssets();
    }
    
    //Core
	public void ShowMainUI() { 
        EnableUI(mainUI, true);
        petLevelMenu.MissionsBtn.GetComponent<UIPlaySound>().enabled = true;
        mainUI.transform.localScale = new Vector3(1,1,1);
    }
	
	public void HideMainUI() {
        EnableUI(mainUI, false);
    }

    //Options
    public void ShowOptionsMenu() {
        // The 0.4 second delay gives the main menu time to play its hide animation before the
        // options menu appears and time is paused.
        CreateOptionsUI();
        HideMainUI();
        SelbevelUtils.Instance.Invoke(this, new Task(ShowOptionsMenuDelayer), 0.4f);
    }

    void ShowOptionsMenuDelayer() {
        Time.timeScale = 0;
        SoundManager.Instance.playSfx(menuInSound);
        darkBackground.ActivateBackground();
        EnableUI(optionsUI, true);
    }
    
    public void HideOptionsMenu() {
		SoundManager.Instance.playSfx(menuOutSound);
        darkBackground.DeactivateBackground();
        isUIOut = false;
        EnableUI(optionsUI, false);
        SelbevelUtils.Instance.Invoke(this, new Task(HideOptionsMenuDelayer), 0.4f);
    }

    void HideOptionsMenuDelayer() {
        // Destroy takes effect at the end of the frame, so optionsUI is still a live reference
        // when OnUIDestroyed receives it.
        Destroy(optionsUI);
        EventManager.TriggerOnUIDestroyed(optionsUI);
        ShowMainUI();
    }
	
	public void HideOptionsMenuNoMainUI() {
		SoundManager.Instance.playSfx(menuOutSound);
        darkBackground.DeactivateBackground();
        isUIOut = false;
        EnableUI(optionsUI, false);
        SelbevelUtils.Instance.Invoke(this, new Task(HideOptionsMenuNoMainUIDelayer), 0.4f);
    }

    void HideOptionsMenuNoMainUIDelayer() {
        Destroy(optionsUI);
        EventManager.TriggerOnUIDestroyed(optionsUI);
    }
	
	//HOG Menu
	public void ShowHOGMenu() {
        // The HOG menu is created only when the 1 second delay ends, not before it, and this path
        // does not activate the dark background.
        HideMainUI();
        SelbevelUtils.Instance.Invoke(this, new Task(ShowHOGMenuDelayer), 1);
    }

    void ShowHOGMenuDelayer() {
		// The in-sound is skipped if it is still playing, so it does not play twice.
		if(!SoundManager.Instance.SfxIsPlaying(menuInSound))
			SoundManager.Instance.playSfx(menuInSound);
		CreateHOGMenuUI();
		if(!hogUI.activeSelf)hogUI.SetActive(true);
    }
    
    public void HideHOGMenu() {
		SoundManager.Instance.playSfx(menuOutSound);
        darkBackground.DeactivateBackground();
        isUIOut = false;
        // The HOG menu hides through its own "hide" animator trigger instead of EnableUI. The 0.5
        // second delay lets that animation play before the menu is destroyed.
        hogUI.GetComponent<Animator>().SetTrigger("hide");
        SelbevelUtils.Instance.Invoke(this, new Task(HideHOGMenuDelayer), 0.5f);
    }

    void HideHOGMenuDelayer() {
        Destroy(hogUI);
		EventManager.TriggerOnUIDestroyed(hogUI);
        ShowMainUI();
    }
    
    //Galery
    public void ShowGaleryUI() {
        CreateGalery();
        HideMainUI();
        SelbevelUtils.Instance.Invoke(this, new Task(ShowGaleryUIDelayer), 0.91f);
    }

    void ShowGaleryUIDelayer() {
		// Unused assets are unloaded around both opening and closing the gallery, in the same way
		// as MemoryCleanerDelayer.
		Resources.UnloadUnusedAssets();
		SoundManager.Instance.playSfx(menuInSound);
		darkBackground.ActivateBackground();
		EnableUI(galeryUI, true);
    }
    
    public void HideGaleryUI() {
        Resources.UnloadUnusedAssets();
        SoundManager.Instance.playSfx(menuOutSound);
        darkBackground.DeactivateBackground();
        isUIOut = false;
        EnableUI(galeryUI, false);
        SelbevelUtils.Instance.Invoke(this, new Task(HideGaleryUIDelayer), 0.76f);
    }

    void HideGaleryUIDelayer() {
        Destroy(galeryUI);
        EventManager.TriggerOnUIDestroyed(galeryUI);
        ShowMainUI();
    }
    
    //Youtube
    public void ShowYoutubeUI() {
        CreateYoutubeUI();
        HideMainUI();
        SelbevelUtils.Instance.Invoke(this, new Task(ShowYoutubeUIDelayer), 0.4f);
    }

    void ShowYoutubeUIDelayer() {
        SoundManager.Instance.playSfx(menuInSound);
        darkBackground.ActivateBackground();
        EnableUI(youtubeUI, true);
    }
    
    public void HideYoutubeUI() {
		SoundManager.Instance.playSfx(menuOutSound);
        darkBackground.DeactivateBackground();
        isUIOut = false;
        EnableUI(youtubeUI, false);
        SelbevelUtils.Instance.Invoke(this, new Task(HideYoutubeUIDelayer), 0.76f);
    }

    void HideYoutubeUIDelayer() {
        Destroy(youtubeUI);
        EventManager.TriggerOnUIDestroyed(youtubeUI);
        ShowMainUI();
    }
    
    //Journal
    public void ShowJournalUI() {
        CreateJournalUI();
        HideMainUI();
        SelbevelUtils.Instance.Invoke(this, new Task(ShowJournalUIDelayer), 0.4f);
    }
    
    public void ShowJournalUI(bool isClue) {
        CreateJournalUI(isClue);
        HideMainUI();
        SelbevelUtils.Instance.Invoke(this, new Task(ShowJournalUIDelayer), 0.4f);
    }

    void ShowJournalUIDelayer() {
		EventManager.TriggerOnJournalIn();
		SoundManager.Instance.playSfx(menuInSound);
		darkBackground.ActivateBackground();
        EnableUI(journalUI, true);
    }
    
    /// <summary>
    /// Either path destroys the journal after 0.76 seconds. A temporary close sets isTempMap and
    /// leaves the main menu hidden. A definitive close clears isTempMap and may show the main menu.
    /// </summary>
    public void HideJournalUI(bool isTemp) {
		EventManager.TriggerOnJournalOut();
		SoundManager.Instance.playSfx(menuOutSound);
        darkBackground.DeactivateBackground();
        isUIOut = false;
        EnableUI(journalUI, false);
        
        if (!isTemp) {
        	isTempMap = false;
        	SelbevelUtils.Instance.Invoke(this, new Task(HideJournalUIDelayer), 0.76f);
        } else {
        	isTempMap = true;
        	SelbevelUtils.Instance.Invoke(this, new Task(HideJournalUIDelayerNotDefinitive), 0.76f);
        }
    }

    void HideJournalUIDelayer() {

        EventManager.TriggerOnUIDestroyed(journalUI);
		Destroy(journalUI);
        
		// The main menu returns only if the pet is in the MovingAround step. Otherwise it stays
		// hidden.
		if(PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.MovingAround) ShowMainUI();
	}

    void HideJournalUIDelayerNotDefinitive() {
        Destroy(journalUI);
        EventManager.TriggerOnUIDestroyed(journalUI);
    }
    
    //Credits
    public void ShowCreditsUI() {
        CreateCreditsUI();
        HideMainUI();
        SelbevelUtils.Instance.Invoke(this, new Task(ShowCreditsUIDelayer), 0.4f);
    }

    void ShowCreditsUIDelayer() {
		SoundManager.Instance.playSfx(menuInSound);
        darkBackground.ActivateBackground();
        EnableUI(creditsUI, true);
    }
    
    public void HideCreditsUI() {
        SoundManager.Instance.playSfx(menuOutSound);
        darkBackground.DeactivateBackground();
        isUIOut = false;
        EnableUI(creditsUI, false);
        SelbevelUtils.Instance.Invoke(this, new Task(HideCreditsUIDelayer), 0.76f);
    }

    void HideCreditsUIDelayer() {
        Destroy(creditsUI);
        EventManager.TriggerOnUIDestroyed(creditsUI);
        ShowMainUI();
    }
    
    //  Confirm reset
    public void ShowConfirmResetUI() {
        // The confirm-reset menu opens over whatever is showing, without hiding the main menu.
        CreateConfirmResetUI();
        SelbevelUtils.Instance.Invoke(this, new Task(ShowConfirmResetUIDelayer), 0.4f);
    }

    void ShowConfirmResetUIDelayer() {
        SoundManager.Instance.playSfx(menuInSound);
        darkBackground.ActivateBackground();
        EnableUI(confirmResetUI, true);
    }

    public void HideConfirmResetUI()
    {
        SoundManager.Instance.playSfx(menuOutSound);
        darkBackground.DeactivateBackground();
        isUIOut = false;
        EnableUI(confirmResetUI, false);

        SelbevelUtils.Instance.Invoke(this, new Task(HideConfirmResetUIDelayer), 0.76f);
    }

    void HideConfirmResetUIDelayer() {
        Destroy(confirmResetUI);
        EventManager.TriggerOnUIDestroyed(confirmResetUI);
    }
    
    //  Confirm delete
    public void ShowConfirmDeleteUI() {
        // Instead of activating the dark background, this raises its depth so the dialog covers
        // the current menu. The depth is restored only in the delayed hide, after the closing
        // animation.
        CreateConfirmDeleteUI();
        MoveDarkBackgroundForwardForSmallUIs();
        SelbevelUtils.Instance.Invoke(this, new Task(ShowConfirmDeleteUIDelayer), 0.4f);
    }

    void ShowConfirmDeleteUIDelayer() {
        SoundManager.Instance.playSfx(menuInSound);
        EnableUI(confirmDeleteUI, true);
    }

    public void HideConfirmDeleteUI()
    {
        SoundManager.Instance.playSfx(menuOutSound);
        isUIOut = false;
        EnableUI(confirmDeleteUI, false);

        SelbevelUtils.Instance.Invoke(this, new Task(HideConfirmDeleteUIDelayer), 0.76f);
    }

    void HideConfirmDeleteUIDelayer() {
        MoveDarkBackgroundBackToOriginalDepth();
        Destroy(confirmDeleteUI);
        EventManager.TriggerOnUIDestroyed(confirmDeleteUI);
    }

	//Tutorial Button
	void PreHideMainUI() {
		// Each direct child of mainUI must have an Animator. Pending Show and Hide triggers are
		// cleared so a queued trigger cannot replay, and layer 0 jumps straight to ButtonHiding.
		for (int i= 0;i < mainUI.transform.childCount; i++) {
			Animator animator = mainUI.transform.GetChild(i).GetComponent<Animator>();
			animator.ResetTrigger("Show");
        	animator.ResetTrigger("Hide");
        	animator.Play ("ButtonHiding", 0);
		}
	}
    
    //CostumeMenu
    public void ShowCostumeUI()
    {
        // costumeUI must already be assigned, because it is activated here, not instantiated.
        // HideCostumeUI only plays its hide animation and never destroys it.
        HideMainUI();
        if(!costumeUI.activeSelf)costumeUI.SetActive(true);

        EnableUI(costumeUI, true);
    }
    
    public void HideCostumeUI() {
        isUIOut = false;
        EnableUI(costumeUI, false);
    }
    //Costumes gestures
    public void ShowCostumeGestureUI() {
    	// The missions button is shown with its click sound muted. ShowMainUI turns the sound back
    	// on.
    	EnableButton(petLevelMenu.MissionsBtn, true);
    	petLevelMenu.MissionsBtn.GetComponent<UIPlaySound>().enabled = false;
    }

    public void HideCostumeGestureUI() {
    	EnableButton(petLevelMenu.MissionsBtn, false);
    	
    }

    //Camera/Snap buttons
    public void ShowCameraInCostumesUI() {
        EnableButton(petLevelMenu.CameraBtn, true);
    }
    
    public void HideCameraInCostumesUI() {
        EnableButton(petLevelMenu.CameraBtn, false);
    }
    
    //Snacks
    public void ShowSnacksInCostumeUI() {
        EnableButton(petLevelMenu.SnackBtn, true);
    }

    public void HideSnacksInCostumesUI() {
        EnableButton(petLevelMenu.SnackBtn, false);
    }

    /// <summary>
    /// When showing, an inactive root is activated first. Hiding never deactivates the root and
    /// relies on the Hide animations instead. CurrentUI changes only when showing.
    /// </summary>
    public void EnableUI(GameObject uiRoot, bool visible) {
		if(uiRoot == null) { Debug.LogError("UI is null"); return; }
        if (!uiRoot.activeSelf && visible)	uiRoot.SetActive(true);
        if (visible)	CurrentUI = uiRoot;

        TriggerLauncher(uiRoot, visible);
    }

    /// <summary>
    /// Show is requested only if the button is not already showing and no tutorial blocks it.
    /// Conflicting triggers are reset first so they cannot fire afterwards. For example, with
    /// isTutorial true and isSpecialTutorial false, a show request does nothing, but a hide request
    /// still works.
    /// </summary>
    public void EnableButton(GameObject Button, bool visible) {
        Animator boto = Button.GetComponent<Animator>();

        if (visible) {
            if (!boto.GetCurrentAnimatorStateInfo(0).IsName("ButtonShowing") && !boto.GetCurrentAnimatorStateInfo(0).IsName("ButtonShow") && (!isTutorial || isSpecialTutorial)) {
                   boto.ResetTrigger("Empty");
                   boto.ResetTrigger("Update");
                   boto.ResetTrigger("Hide");
                   boto.SetTrigger("Show");
            }
        }
        if (!visible) {
			if (!boto.GetCurrentAnimatorStateInfo(0).IsName("ButtonHiding") && !boto.GetCurrentAnimatorStateInfo(0).IsName("ButtonHide") && !boto.GetCurrentAnimatorStateInfo(0).IsName("MissionButtonHide&LabelHiding")) {
   		        boto.ResetTrigger("Empty");
                boto.SetTrigger("Hide");
	        }
        }
    }
    
    /// <summary>
    /// Applies EnableButton's rules to every Animator under UI, including the root.
    /// GetComponentsInChildren skips inactive children by default, so their Animators receive no
    /// trigger.
    /// </summary>
    void TriggerLauncher(GameObject UI, bool visible) {

        foreach (Animator anim in UI.GetComponentsInChildren<Animator>()) {
			if(visible){
				if(!anim.GetCurrentAnimatorStateInfo(0).IsName("ButtonShowing") && !anim.GetCurrentAnimatorStateInfo(0).IsName("ButtonShow") && (!isTutorial || isSpecialTutorial)){
					anim.ResetTrigger("Empty");
					anim.ResetTrigger("Update");
					anim.ResetTrigger("Hide");
					anim.SetTrigger("Show");
				}
			}
			if(!visible) {
				if(!anim.GetCurrentAnimatorStateInfo(0).IsName("ButtonHiding") && !anim.GetCurrentAnimatorStateInfo(0).IsName("ButtonHide") && 
				!anim.GetCurrentAnimatorStateInfo(0).IsName("MissionButtonHide&LabelHiding")){
					anim.ResetTrigger("Empty");
					anim.SetTrigger("Hide");
				}
			}
        }
    }
}
