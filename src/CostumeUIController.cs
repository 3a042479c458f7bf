/*
 * Runs the costume-selection screen of a pet level. It deals a fanned row of costume cards, picks
 * a costume from a gesture drawn on the point-cloud recognizer, and lets the player spend snacks
 * on reversed cards. InitController must run before Launch, which subscribes to input, tutorial
 * and event callbacks, builds the UI prefab once and deals the cards. Stop undoes this and
 * destroys the UI after destroyTime. The costume controller drives the screen through SetState,
 * while isTutorial, isJournal and cardsShowing decide whether the menu and cards may appear; card
 * layout, zoom and hiding are iTween animations, with per-card zoom state kept in each
 * CardBehaviour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CostumeUIController : AbstractMGUIController
{
	public GameObject FingerGesturesPrefab;
	/// <summary>
	/// Taken from this GameObject in InitController and enabled only from Launch to Stop, so
	/// OnCustomGesture gets gestures only while the screen is active.
	/// </summary>
	private PointCloudRegognizer pointCloud;
	bool NotFirstChange= false;

	/// <summary>
	/// Gesture sprite name of the last selected costume; PlayGesturesGridAnimation compares it with
	/// each card's gesture sprite name.
	/// </summary>
	string selectedSprite;

	public bool debugMode = true;

	/// <summary>
	/// Local copy of the controller's states; SetState maps each controller state to the value of
	/// the same name.
	/// </summary>
	enum CostumesState{adjustPosition, menuSelection, curtainDown, loadSelbevel, curtainUp, playAnim,unLoadSelbevel}

	CostumesState costumesState;

    protected CostumeReferenceUI ui;
    protected CostumeController controller;
	/// <summary>
	/// Board and journal subscriptions are made here rather than in Launch, but Unsubscribe still
	/// removes them.
	/// </summary>
	void Start(){
		isGestureDone = false;
		isTutorial = false;
		isJournal = false;
		EventManager.TriggerOnEnterCostumes();
		UpdateMinGestureDistance();
		
		EventManager.OnBoardIn += HandleOnBoardIn;
		EventManager.OnBoardOut += HandleOnBoardOut;

		EventManager.OnJournalIn += HandleOnJournalIn;
		EventManager.OnJournalOut += HandleOnJournalOut;
	}

	/// <summary>
	/// While isJournal is set, ShowMenu, CardInitializer and the menuSelection branch of SetState
	/// will not deal cards, until HandleOnJournalOut clears it.
	/// </summary>
	private void HandleOnJournalIn() {
		isJournal = true;
		HideMenu();
	}

	private void HandleOnJournalOut() {
		isJournal = false;
		ShowMenu();
	}

	/// <summary>
	/// The bool argument is ignored; any board opening hides the menu and cards.
	/// </summary>
	void HandleOnBoardIn (bool obj) {
		HideMenu();
	}

	void HandleOnBoardOut () {
	}

	/// <summary>
	/// OnCustomGesture compares this value with a squared distance, so 625 at a 768-pixel-high
	/// screen means 25 pixels of travel; a 1536-pixel screen gives 1250.
	/// </summary>
	private void UpdateMinGestureDistance(){
		minGestureDistance = 625 * (Screen.height/768f);
	}
	public void SetState(CostumeController.CostumeState _state){
		switch (_state) {
		case CostumeController.CostumeState.adjustPosition : {
			costumesState = CostumesState.adjustPosition;
			NotFirstChange = false;
			break;}
		case CostumeController.CostumeState.menuSelection : {
			costumesState = CostumesState.menuSelection;

			// Clears a leftover Show trigger so the back button does not reappear on the menu.
			BackBtnAnim.ResetTrigger("Show");
			bool isGestureAnimationActived = false;
			foreach (GameObject card in cards) {
				Animator cardAnim = card.GetComponent<Animator>();
				// Cards still in a faded gesture or faded reverse state are sent back with Reset,
				// and only then are they re-dealt.
				if(cardAnim.GetCurrentAnimatorStateInfo(0).IsName("GestureFaded") || cardAnim.GetCurrentAnimatorStateInfo(0).IsName("CardReverseFaded")) {
					cardAnim.SetTrigger("Reset");
					isGestureAnimationActived = true;
				}
			}

			if(isGestureAnimationActived && !isTutorial && !isJournal) {
				InitCardOrder();
			}

			// After InitCardOrder cardsShowing is true, so ShowMenu does not deal the cards a
			// second time.
			ShowMenu();

			break;}
		case CostumeController.CostumeState.curtainDown : {
			costumesState = CostumesState.curtainDown;
			// Closing the curtain also hides the tutorial hand (-1), the buttons and the camera
			// before the finished event is raised.
			ui.curtainAnimator.DoAnimation("Close", "Telon - Cerrandose");
			TutorialAnimator.SetInteger("Costume", -1);
			TutorialSprite.sprite2D = null;
			ButtonsHide();
			UIController.Instance.HideCameraInCostumesUI();
			EventManager.TriggerOnCostumeFinished();
			break;}
		case CostumeController.CostumeState.loadSelbevel : {
			costumesState = CostumesState.loadSelbevel;
			break;}
		case CostumeController.CostumeState.curtainUp : {
			costumesState = CostumesState.curtainUp;
			ui.curtainAnimator.DoAnimation("Open", "Telon - Abriendose");
			break;}
		case CostumeController.CostumeState.playAnim : {
			costumesState = CostumesState.playAnim;
			// Entering playAnim shows the camera and back button, so the player can take photos or
			// quit the costume.
			UIController.Instance.ShowCameraInCostumesUI();
			EventManager.TriggerOnCostumeStarted();

			ShowBackBtn();
			NotFirstChange = true;
			break;}
		case CostumeController.CostumeState.unLoadSelbevel : {
			costumesState = CostumesState.unLoadSelbevel;
			break;}
		default:
			break;
		}
		
	}

	/// <summary>
	/// The back button is kept off while the cards are dealt; the Hide trigger is reset so a queued
	/// hide does not cancel the show.
	/// </summary>
	void ShowBackBtn () {
		if(!cardsShowing) {
			BackBtnAnim.ResetTrigger("Hide");
			BackBtnAnim.SetTrigger("Show");
		}
	}

	private void ButtonsHide () {
		BackBtnAnim.SetTrigger("Hide");
		UIController.Instance.HideCostumeGestureUI();
		UIController.Instance.HideSnacksInCostumesUI();
	}

	/// <summary>
	/// Its "Costume" integer is -1 when no hand is shown; otherwise it holds the index of a card in
	/// cards.
	/// </summary>
	Animator TutorialAnimator;
	UI2DSprite TutorialSprite;
	/// <summary>
	/// Indexed by card position and chosen per world in GetSprite, so each array needs an entry for
	/// every card that can be dealt in its world.
	/// </summary>
	public Sprite[] TutorialSpritesWorld1;
	public Sprite[] TutorialSpritesWorld2;
	/// <summary>
	/// Starts the first hand hint only when none is playing, leaving an active hint untouched.
	/// </summary>
	private void ShowHand() {
		if(TutorialAnimator.GetInteger("Costume") == -1) {
			TutorialAnimator.SetInteger("Costume", 0);
			TutorialSprite.sprite2D = GetSprite(0);
		}
	}

	/// <summary>
	/// The index comes from cards.IndexOf, so the hint and sprite follow the card's dealing order.
	/// </summary>
	private void ShowHand(int tutorialIndex) {
		TutorialAnimator.SetInteger("Costume", tutorialIndex);
		TutorialSprite.sprite2D = GetSprite(tutorialIndex);
	}

	/// <summary>
	/// Gesture and snack buttons appear only outside tutorial and journal; cards are dealt only
	/// when not already showing and no tutorial is on screen.
	/// </summary>
	private void ShowMenu() {
		if(!isTutorial && !isJournal) {
			UIController.Instance.ShowCostumeGestureUI();
			UIController.Instance.ShowSnacksInCostumeUI();
		}
		if(!cardsShowing && !isTutorial && !isJournal && !Singleton<TutorialManager>.Instance.IsTutorialShowing()) {
			InitCardOrder();
		}
	}

	/// <summary>
	/// Checks cardsShowing so the shuffle sound and hide tweens are not replayed when the cards are
	/// already away.
	/// </summary>
	private void HideMenu() {
		UIController.Instance.HideCostumeGestureUI();
		UIController.Instance.HideSnacksInCostumesUI();
		if(cardsShowing) {
			HideCards();
		}
	}
	
	/// <summary>
	/// Each call adds a new ScreenRaycaster to the main camera for the recognizer, which stays
	/// disabled until Launch.
	/// </summary>
	public override void InitController(){
		
        if (PetLevelManager.Instance.logStates){
            Debug.Log("InitController UI CONTROLLER " + gameObject.name);
		}
        controller = PetLevelManager.Instance.costumeState.Controller;
		pointCloud = GetComponent<PointCloudRegognizer>();
		pointCloud.Raycaster=Camera.main.gameObject.AddComponent<ScreenRaycaster>();
		pointCloud.enabled = false;
	}

	/// <summary>
	/// Builds the UI only when costumeUI is null; a destroyed Unity object compares equal to null,
	/// so the next Launch after DestroyDelayer rebuilds it. ui, BackBtnAnim and the tutorial
	/// references are assigned only on this path.
	/// </summary>
	private void InitializeUI(){
		if(UIController.Instance.costumeUI == null) {
			UIController.Instance.costumeUI = Instantiate(UIReferences.LoadUI(UIReferences.costume)) as GameObject;
			
			UIController.Instance.AttachUI(UIController.Instance.costumeUI);
			
			this.ui = UIController.Instance.costumeUI.GetComponent<CostumeReferenceUI>();

			BackBtnAnim = ui.backButton.GetComponent<Animator>();
			TutorialAnimator = ui.tutorial.transform.Find("Hand").GetComponent<Animator>();
			TutorialSprite = ui.tutorial.transform.Find("Background").GetComponent<UI2DSprite>();
			TutorialSprite.sprite2D = null;
			TutorialAnimator.SetInteger("Costume", -1);
			// Scene names pick the "World" value 1 or 2; any other scene leaves the animator's
			// value as it is.
			if(Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_Enviroment_3") {
				TutorialAnimator.SetInteger("World", 1);
			} else if(Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_WildWest") {
				TutorialAnimator.SetInteger("World", 2);
			}
		}
	}

	/// <summary>
	/// The destroy waits destroyTime so the two half-length tweens in HideCards can finish first.
	/// </summary>
	private void DestroyUI(){
		
		HideCards();

        SelbevelUtils.Instance.Invoke(this, DestroyDelayer, destroyTime);
    }

    private void DestroyDelayer()
    {
        Destroy(UIController.Instance.costumeUI);
    }
	
	/// <summary>
	/// Input, camera-hit, earthquake and tutorial subscriptions made here are the ones Unsubscribe
	/// removes.
	/// </summary>
	public override void Launch(PetLevelManager.PetGameStep lastState){
	
		

		InputManager.Instance.UIClick += HandleUIClick;
		InputManager.Instance.Tap += HandleTap;

		EventManager.OnHitCamera += HandleOnHitCamera;
		EventManager.OnEarthquake += HandleOnEarthquake;

		Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent += HandleOnStartGroupTutorialEvent;
		Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent += HandleOnFinishGroupTutorialEvent;

		pointCloud.enabled = true;
		UIController.Instance.EnableDragTrail(true);

		InitializeUI();

		Vector2 viewSize = UIController.Instance.panel.GetViewSize();
		// While a tutorial shows, the cards are built later in HandleOnFinishGroupTutorialEvent.
		if(!Singleton<TutorialManager>.Instance.IsTutorialShowing()) {
        	CardInitializer();
		}
		
		TutorialAnimator.SetInteger("Costume", -1);
		TutorialSprite.sprite2D = null;
	}

	void OnDestroy() {
		Unsubscribe();
	}

	/// <summary>
	/// Stop and OnDestroy both call this; removing a handler that is no longer attached has no
	/// effect on a C# event. Singletons are null-checked because they may already be gone at
	/// teardown. Pending delayed calls are cancelled so none of them runs after this controller
	/// stops.
	/// </summary>
	void Unsubscribe () {
		if (InputManager.Instance != null) {
			InputManager.Instance.UIClick -= HandleUIClick;
			InputManager.Instance.Tap -= HandleTap;
		}

		EventManager.OnHitCamera -= HandleOnHitCamera;
		EventManager.OnEarthquake -= HandleOnEarthquake;

		
		EventManager.OnBoardIn -= HandleOnBoardIn;
		EventManager.OnBoardOut -= HandleOnBoardOut;

		EventManager.OnJournalIn -= HandleOnJournalIn;
		EventManager.OnJournalOut -= HandleOnJournalOut;

		
		if(Singleton<TutorialManager>.Instance != null) {
			Singleton<TutorialManager>.Instance.OnFinishGroupTutorialEvent -= HandleOnFinishGroupTutorialEvent;
			Singleton<TutorialManager>.Instance.OnStartGroupTutorialEvent -= HandleOnStartGroupTutorialEvent;
		}
		
		if(SelbevelUtils.Instance != null) {
			SelbevelUtils.Instance.CancelInvoke(this, HideHitCamera);
			SelbevelUtils.Instance.CancelInvoke(this, DestroyDelayer);
			SelbevelUtils.Instance.CancelInvoke(this, HideMenu);
			SelbevelUtils.Instance.CancelInvoke(this, DealCardsSoundDelayer);
		}
	}
	
	/// <summary>
	/// Filters run in order: tutorial, too short a stroke, wrong controller state or costume
	/// already chosen, then a match score below 0.2, which makes the pet refuse.
	/// </summary>
	void OnCustomGesture(PointCloudGesture gesture){
		if(isTutorial) {
			return;
		}
		float distance = (gesture.StartPosition - gesture.Position).sqrMagnitude;
		if(distance < minGestureDistance) {
			return;
		}
		if(controller.CostumeCurrentState!=CostumeController.CostumeState.menuSelection||controller.CostumeAlreadySelected)
			return;
		
		if(gesture.MatchScore<.2f){
			EventManager.TriggerOnSelbevelRefuses();
			return;
		}
		// The world index selects the gesture table; the purchase key is "Costume", the card name,
		// "_" and the world index.
		string costume= controller.getCostumeFromGesture(gesture.RecognizedTemplate, Singleton<GameManager>.Instance.actualScene.worldIndex);
		string cardName = controller.getCardNameFromCostume(costume, Singleton<GameManager>.Instance.actualScene.worldIndex);
		bool unlocked = controller.isUnlocked(gesture.RecognizedTemplate, Singleton<GameManager>.Instance.actualScene.worldIndex);
		bool wasPurchased = Singleton<DataManager>.Instance.GetData<bool>("Costume" + cardName + "_" + Singleton<GameManager>.Instance.actualScene.worldIndex.ToString(), false);
		Debug.Log("hasBeenBought: " + "Costume" + cardName + "_" + Singleton<GameManager>.Instance.actualScene.worldIndex.ToString() + " " + wasPurchased);
		if(costume == null)
		Debug.Log("Gesture No identificado");
		else if (unlocked && wasPurchased || debugMode){
			controller.SelectCostume(costume);
			PlayGesturesGridAnimation(costume);
			SoundManager.Instance.playSfx(selectCostumeSound);
			
			Debug.Log ("Gesture identificado");
			// Stops taps from leaving the screen until InitCardOrder or the end of a tutorial
			// clears it.
			isGestureDone = true;
		} else {
			EventManager.TriggerOnSelbevelRefuses();
		}
	}

	/// <summary>
	/// The back button quits only during playAnim. A tap on a card takes one of three paths: a
	/// reversed card the player can afford is bought, a reversed card they cannot afford is
	/// refused, and any other card is zoomed with its hint.
	/// </summary>
	private void HandleUIClick(UIInputEventArgs obj) {
		if(obj.sender == ui.backButton){
            if (PetLevelManager.Instance.costumeState.Controller.CostumeCurrentState == CostumeController.CostumeState.playAnim)
            {
                PetLevelManager.Instance.costumeState.Controller.QuitCostumeState();
            }
		} else if(obj.sender == ui.cameraButton) {
			Debug.LogError("FOTO");
			ui.cameraButton.GetComponent<ScreenShotCapturer>().TakePhoto();
		} else if (obj.sender.tag == "Card") {
			// Buying needs Prize at most NumSnacks; with Prize 10, 12 snacks buy the card and 8
			// fall into the refuse branch.
			if(obj.sender.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CardReverse") && 
			  obj.sender.GetComponent<CardBehaviour>().Prize <= Singleton<DataManager>.Instance.GetData<int>("NumSnacks", 0)) {
				// The negative prize asks the snack handler to take the cost away from the
				// player's snacks.
				EventManager.TriggerOnSetSnack(UIController.Instance.petLevelMenu.SnackBtn.transform.position, -obj.sender.GetComponent<CardBehaviour>().Prize, false);
				obj.sender.GetComponent<Animator>().SetTrigger("UnReverse");
				Singleton<DataManager>.Instance.SetData<bool>("Costume" + obj.sender.name, true);
				obj.sender.GetComponent<CardBehaviour>().ParticleBuy.Play();
				// The zoom waits 0.45 s so the UnReverse flip can play before the card grows.
				StartCoroutine(CardZoomDelay(obj.sender, .45f));
				SoundManager.Instance.playSfx(CardBuySound);
			} else if(obj.sender.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CardReverse")) {
				iTween.ShakePosition(obj.sender, iTween.Hash( "name", "CardShake", "x", 0.03f, "time", 0.3f ));
				obj.sender.GetComponent<CardBehaviour>().ParticleNoMoney.Play();
				obj.sender.GetComponent<CardBehaviour>().NumTaped++;
				EventManager.TriggerOnSelbevelRefuses();
				SoundManager.Instance.playSfx(FailCardBuySound);
			} else {
				ShowHand(cards.IndexOf(obj.sender));
				CardZoom(obj.sender);
			}
		}
	}

	/// <summary>
	/// Unzooms every card first, so only the bought card is enlarged after the delay.
	/// </summary>
	private IEnumerator CardZoomDelay(GameObject card, float delay){
		CardsUnZoom();
		yield return new WaitForSeconds(delay);
		ShowHand(cards.IndexOf(card));
		CardZoom(card);
	}

	/// <summary>
	/// Plays one click sound for the whole batch, even when several cards shrink.
	/// </summary>
	void CardsUnZoom(){
		bool playSound = false;
		foreach(GameObject card in cards) {
			float initialWidth = card.GetComponent<UI2DSprite>().width;
			if(card.GetComponent<CardBehaviour>().isZoomed) {
				if(!playSound) {
					playSound = true;
					SoundManager.Instance.playSfx(clickCardSound);
				}
				card.GetComponent<CardBehaviour>().isZoomed = false;
				// Undoes the zoom's upward shift of initialHeight*(cardZoom-1)*0.5; with height
				// 200 and cardZoom 1.5 that moves the card down by 50.
				iTween.MoveTo(card, iTween.Hash("name", "CardMoveToCenterUnZoom", 
				         "y", (card.transform.localPosition.y - card.GetComponent<CardBehaviour>().initialHeight * ((cardZoom - 1) * 0.5f)),
				         "islocal", true, "time", 0.5f, "easetype", cardEfectPosition)
				         );
				iTween.ValueTo(card, iTween.Hash("name", "CardTweeningWidthUnZoom",
		                                   "from", initialWidth,
		                                   "to", card.GetComponent<CardBehaviour>().initialWidth,
		                                   "onupdate", "TweeningWidth",
		                                   "onupdatetarget", card,
		                                    "islocal", true, "time", 0.5f, "easetype", cardEfectPosition)
				              );
				// Restores dealt depths: the card's own widget and deeper descendants get +1,
				// direct children +2, Shadow the base, and the label +2.
				int initialDepth = card.GetComponent<CardBehaviour>().initialDepth;
				foreach(UIWidget widget in card.GetComponentsInChildren<UIWidget>()) {
					if(widget.transform.parent != card.transform) {
						widget.depth = initialDepth + 1;
					} else {
						if(widget.transform.name != "Shadow") {
							widget.depth = initialDepth + 2;
						} else {
							widget.depth = initialDepth;
						}
					}
				}
				card.GetComponentInChildren<UILabel>().depth = initialDepth + 2;
			}
		}
	}

	/// <summary>
	/// The click sound plays only when the card is at its dealt width, which is not true while it
	/// is zoomed or mid-tween.
	/// </summary>
	void CardZoom (GameObject card) {
		if(card.GetComponent<UI2DSprite>().width == card.GetComponent<CardBehaviour>().initialWidth) {
			SoundManager.Instance.playSfx(clickCardSound);
		}
		foreach(GameObject cardZ in cards) {
			float initialWidth = cardZ.GetComponent<UI2DSprite>().width;
			// Zooms the tapped card unless it is already zoomed, and shrinks any other zoomed
			// card, so at most one card stays enlarged.
			if(cardZ == card && !cardZ.GetComponent<CardBehaviour>().isZoomed) {
				cardZ.GetComponent<CardBehaviour>().isZoomed = true;
				iTween.MoveTo(cardZ, iTween.Hash("name", "CardZoomMoveZoomed", 
				         "y", (cardZ.transform.localPosition.y + cardZ.GetComponent<CardBehaviour>().initialHeight * ((cardZoom - 1) * 0.5f)),
				         "islocal", true, "time", 0.5f, "easetype", cardEfectPosition)
				         );
				// The width grows to initialWidth*cardZoom, for example 120*1.5 = 180, through the
				// card's TweeningWidth callback.
				iTween.ValueTo(cardZ, iTween.Hash("name", "CardZoomTweeningWidthZoomed",
				                                   "from", initialWidth,
				                                   "to", cardZ.GetComponent<CardBehaviour>().initialWidth * cardZoom,
				                                   "onupdate", "TweeningWidth",
				                                   "onupdatetarget", cardZ,
				                                   "islocal", true, "time", 0.5f, "easetype", cardEfectPosition)
				              );
				foreach(UIWidget widget in cardZ.GetComponentsInChildren<UIWidget>()) {
					if(widget.transform.parent != cardZ.transform) {
						// Dealt depths reach 3*count-1, so depths from 300 keep the zoomed card on
						// top for up to 100 cards.
						widget.depth = 301;
					} else {
						if(widget.transform.name != "Shadow") {
							widget.depth = 302;
						} else {
							widget.depth = 300;
						}
					}
				}
				cardZ.GetComponentInChildren<UILabel>().depth = 302;
			} else if(cardZ != card && cardZ.GetComponent<CardBehaviour>().isZoomed) {
				cardZ.GetComponent<CardBehaviour>().isZoomed = false;
				iTween.MoveTo(cardZ, iTween.Hash("name", "CardZoomMoveUnzoomed", 
				         "y", (cardZ.transform.localPosition.y - cardZ.GetComponent<CardBehaviour>().initialHeight * ((cardZoom - 1) * 0.5f)),
				         "islocal", true, "time", 0.5f, "easetype", cardEfectPosition)
				         );
				iTween.ValueTo(cardZ, iTween.Hash("name", "CardZoomTweeningWidthUnzoomed",
				                                   "from", initialWidth,
				                                   "to", cardZ.GetComponent<CardBehaviour>().initialWidth,
				                                   "onupdate", "TweeningWidth",
				                                   "onupdatetarget", cardZ,
				                                   "islocal", true, "time", 0.5f, "easetype", cardEfectPosition)
				              );
				int initialDepth = cardZ.GetComponent<CardBehaviour>().initialDepth;
				foreach(UIWidget widget in cardZ.GetComponentsInChildren<UIWidget>()) {
					if(widget.transform.parent != cardZ.transform) {
						widget.depth = initialDepth + 1;
					} else {
						if(widget.transform.name != "Shadow") {
							widget.depth = initialDepth + 2;
						} else {
							widget.depth = initialDepth;
						}
					}
				}
				cardZ.GetComponentInChildren<UILabel>().depth = initialDepth + 2;
			}
		}
	}
	
	/// <summary>
	/// Order matters: the hint and UI are hidden and input is removed before DestroyUI runs the
	/// hide tweens and schedules the destroy.
	/// </summary>
	public override void Stop(PetLevelManager.PetGameStep nextState){
		TutorialAnimator.SetInteger("Costume", -1);
		TutorialSprite.sprite2D = null;
		UIController.Instance.HideCostumeUI();
		UIController.Instance.EnableDragTrail(false);
		pointCloud.enabled = false;
		Unsubscribe();
		DestroyUI();
	}

	/// <summary>
	/// isGestureDone blocks taps once a costume is picked; isTutorial and isJournal suppress the
	/// menu and cards.
	/// </summary>
	bool isGestureDone;
	bool isTutorial;
	bool isJournal;
	void HandleOnStartGroupTutorialEvent (int obj) {
		isTutorial = true;
		TutorialAnimator.SetInteger("Costume", -1);
		TutorialSprite.sprite2D = null;
		// HideCards clears cardsShowing, so the HideMenu call below does not hide the cards again.
		if(costumesState == CostumesState.menuSelection) {
			HideCards();
		}
		HideMenu();
	}
	
	void HandleOnFinishGroupTutorialEvent (int obj) {
		isTutorial = false;
		isGestureDone = false;
		// Rebuilds every card and deals them if no tutorial or journal is open; ShowMenu then
		// finds cardsShowing set and does not re-deal.
		CardInitializer();
		TutorialAnimator.SetInteger("Costume", -1);
		TutorialSprite.sprite2D = null;
		ShowMenu();
	}
	
	void HandleOnHitCamera (ShakeEventArgs args) {
		ui.tennisHitCamera.SetActive(true);
		// The tennis overlay stays for 1.5 s; Unsubscribe cancels this call if the screen stops
		// first.
		SelbevelUtils.Instance.Invoke(this, HideHitCamera, 1.5f);
		CameraShake cs = FindObjectOfType<CameraShake>();
		// Uses the first CameraShake found in the scene, with the event's decay and intensity,
		// then vibrates the device.
		cs.shake_decay = args.decay;
		cs.Shake(args.intensity, true);
		Handheld.Vibrate();
	}

	void HideHitCamera() {
		ui.tennisHitCamera.SetActive(false);
	}
	
	/// <summary>
	/// Same shake and vibration as a camera hit, without the overlay.
	/// </summary>
	void HandleOnEarthquake (ShakeEventArgs obj) {
		CameraShake cs = FindObjectOfType<CameraShake>();
		cs.shake_decay = obj.decay;
		cs.Shake(obj.intensity, true);
		Handheld.Vibrate();
	}
	
	
	void HandleTap (InputEventArgs obj) {
		if(!isGestureDone) {
			DetectTapOverSelbevel(obj);
		}
		
	}
	/// <summary>
	/// A tap off every touch zone and off the global collider, made in menuSelection, leaves the
	/// costume game for MovingAround.
	/// </summary>
	private void DetectTapOverSelbevel(InputEventArgs obj) {
			if(!SelbevelUtils.Instance.isTouchZone(obj.gesture.StartSelection.collider) && obj.gesture.StartSelection.collider != SelbevelCollidersReference.Instance.global) {
				if(PetLevelManager.Instance.costumeState.Controller.CostumeCurrentState == CostumeController.CostumeState.menuSelection) {
					PetLevelManager.Instance.LaunchMiniGameFromLauncher(PetLevelManager.PetGameStep.MovingAround);
				}
			}
	}
	
	public AudioClip selectCostumeSound;
	public AudioClip clickCardSound;
	public AudioClip dealCards;
	public AudioClip shuffleCards;
	public AudioClip CardBuySound;
	public AudioClip FailCardBuySound;
	
	/// <summary>
	/// Finds the gesture sprite of the chosen costume, then zooms and highlights the matching card
	/// and hides the rest. If no pair matches, selectedSprite keeps its previous value.
	/// </summary>
	private void PlayGesturesGridAnimation(string costumeName){
		foreach(CostumeController.parCostumeGesture pair in controller.getCostumeGestureListForWorld(Singleton<GameManager>.Instance.actualScene.worldIndex)) {
			if(pair.costumeName == costumeName) {
				selectedSprite = pair.gestureSprite;
				break;
			}
		}
		foreach(CardBehaviour card in ui.GetComponentsInChildren<CardBehaviour>()) {
			if(card.spriteGesture.spriteName == selectedSprite) {
				CardZoom(card.gameObject);
				TutorialAnimator.SetInteger("Costume", -1);
				card.HighLight();
				ButtonsHide();
			} else {
				card.Hide();
			}
		}
		
	}
	
	
	/// <summary>
	/// Fan half-angle: the first card turns to +rotationRange, the last to -rotationRange, and the
	/// ones between are interpolated.
	/// </summary>
	[RangeAttribute(0, 180f)] public float rotationRange;
	/// <summary>
	/// Length of each dealing tween; the second move is delayed by 0.9 of it and the rotation by
	/// 0.8.
	/// </summary>
	[RangeAttribute(.01f, 10f)] public float speedRange;
	/// <summary>
	/// Full length of HideCards (two halves) and the delay before the UI is destroyed.
	/// </summary>
	public float destroyTime;
	public iTween.EaseType cardEfectShow;
	public iTween.EaseType cardEfectPosition;
	public iTween.EaseType cardEfectRotation;
	public Animator BackBtnAnim;
	Animator missionBtn;
	float minGestureDistance;
	/// <summary>
	/// Width multiplier for a zoomed card, also used to derive its vertical shift.
	/// </summary>
	[RangeAttribute(1, 10)] public float cardZoom;
	/// <summary>
	/// List order sets each card's depth band, its x slot and its tutorial index.
	/// </summary>
	public List<GameObject> cards;
	bool cardsShowing;
	/// <summary>
	/// Size of the card prefab's sprite, set in CardInitializer; InitCardOrder and HideCards use it
	/// for sizing.
	/// </summary>
	private Vector2 cardSpriteSize;
	
	/// <summary>
	/// Destroys old cards and builds one per unlocked costume of the current world, or one per
	/// costume in debugMode. Each starts one panel height below centre, off screen.
	/// </summary>
	void CardInitializer(){
		if(cards != null) {
			foreach(GameObject card in cards) {
				if(card != null) {
					Destroy(card);
				}
			}
		}
		cards = new List<GameObject>();
		
		GameObject cardRef = UIReferences.LoadUI(UIReferences.card);
		cardSpriteSize = new Vector2(cardRef.GetComponent<UI2DSprite>().width, cardRef.GetComponent<UI2DSprite>().height);
		foreach(CostumeController.parCostumeGesture pair in controller.getCostumeGestureListForWorld(Singleton<GameManager>.Instance.actualScene.worldIndex)) {
			if(controller.isUnlocked(pair.gestureTemplate, Singleton<GameManager>.Instance.actualScene.worldIndex) || debugMode) {
				GameObject go= (GameObject) Instantiate(cardRef);
				CardBehaviour cb = go.GetComponent<CardBehaviour>();
				cb.Initialize(pair.costumeIconSprite, pair.gestureSprite, pair.costumeLabel);
				
				go.transform.parent = ui.transform;
				go.transform.localPosition = new Vector3(0, - ui.GetComponent<UIPanel>().height, 0);
				go.transform.localScale = Vector3.one;
				
				cards.Add(go);
			}
		}
		cardRef = null;
		if(!Singleton<TutorialManager>.Instance.IsTutorialShowing() && !isJournal) {
			InitCardOrder();
		}
	}
	
	/// <summary>
	/// Deals the cards from below to the centre, then to a fanned row. The deal sound is delayed to
	/// match the second move, which starts after 0.9*speedRange.
	/// </summary>
	public void InitCardOrder() {
		SelbevelUtils.Instance.Invoke(this, DealCardsSoundDelayer, speedRange * 0.9f);
		cardsShowing = true;
		int totalwidth = (int) (UIController.Instance.costumeUI.GetComponent<UIPanel>().width * 0.9f);
		int cardheight = (int) (UIController.Instance.costumeUI.GetComponent<UIPanel>().height);
		// The width is capped at the value RatioAncho gives for a height of 20% of the panel, and
		// the height follows from RatioAlto.
		int widthCard = (int) Mathf.Clamp(cardSpriteSize.x, 0, (int) SelbevelUtils.RatioAncho(cardSpriteSize.x, cardSpriteSize.y, ui.GetComponent<UIPanel>().height * 0.2f));
		int heightCard = SelbevelUtils.RatioAlto((int) cardSpriteSize.x, (int) cardSpriteSize.y, widthCard);
		int sWidth = Mathf.Clamp(Mathf.Clamp(cards.Count, 1, int.MaxValue) * widthCard, 0, totalwidth);
		
		// With widthCard 100 and 5 cards on a 900-wide row, 500 fits, so the odd count gives a 70
		// step. With 12 cards, 1200 is clamped to 900 and the step is 900/12 = 75.
		int widthTapper = sWidth < totalwidth ? (cards.Count % 2 == 0 ? (int) (widthCard * 0.8f) : (int) (widthCard * 0.7f)) : (sWidth / cards.Count);
		
		sWidth = widthTapper * cards.Count;
		float proportionTapper = widthTapper / (float) widthCard;
		for(int w = 0; w < cards.Count; w++) {
			cards[w].GetComponent<UI2DSprite>().width = widthCard;
			// Each card takes three depth levels (shadow, body, content), so later cards draw over
			// earlier ones.
			int initialDepth = w * 3;
			cards[w].GetComponent<CardBehaviour>().initialDepth = initialDepth;
			cards[w].GetComponent<CardBehaviour>().initialWidth = widthCard;
			cards[w].GetComponent<CardBehaviour>().initialHeight = heightCard;
			foreach(UIWidget widget in cards[w].GetComponentsInChildren<UIWidget>()) {
				if(widget.name == "Shadow") {
					widget.depth = initialDepth;
				} else if(widget == cards[w].GetComponent<UIWidget>()) {
					widget.depth = initialDepth + 1;
				} else if(widget.transform != cards[w].transform) {
					widget.depth = initialDepth + 2;
				}
			}
			cards[w].GetComponentInChildren<UILabel>().depth = w * 3 + 2;
			
			iTween.MoveTo(cards[w], iTween.Hash("name", "CardMoveToCenterInitCardOrder", 
			         "time", speedRange,
			         "islocal", true,
			         "y", (-cardheight * 0.5f),
			         "easetype", cardEfectShow)
			         );
			iTween.MoveTo(cards[w], iTween.Hash("name", "CardMoveToFinalPositionInitCardOrder", 
			        "time", speedRange,
			        "islocal", true,
			        "x", (-sWidth * 0.5f) - (widthTapper * 0.5f) + (widthTapper * (w + 1)),
			        "y", Mathf.Lerp(-cardheight * 0.4f, (-cardheight * 0.4f) + heightCard, (w / Mathf.Clamp((cards.Count - 1), 1, float.MaxValue)) <= 0.5f ? (w / Mathf.Clamp((cards.Count - 1), 1, float.MaxValue)) : (1f - (w / Mathf.Clamp((cards.Count - 1), 1, float.MaxValue)))),
			        "delay", speedRange * 0.9f,
			        "easetype", cardEfectPosition)
			         );
			// A single card is not rotated.
			if(cards.Count > 1) {
				iTween.RotateTo(cards[w], iTween.Hash("name", "CardRotateInitCardOrder", 
				         "time", speedRange,
				         "islocal", true,
				         "z", Mathf.Lerp(rotationRange, -rotationRange, w / Mathf.Clamp((cards.Count - 1), 1, float.MaxValue)),
				         "delay", speedRange * 0.8f,
				         "easetype", cardEfectRotation)
				         );
			}
		}
		// Re-enables tap handling once the cards are dealt again.
		isGestureDone = false;
	}
	void DealCardsSoundDelayer () {
		SoundManager.Instance.playSfx(dealCards);
	}

	/// <summary>
	/// Gathers the cards at the centre, slightly above middle, and straightens them in the first
	/// half of destroyTime. It then drops them one panel height down in the second half. The cards
	/// are moved but not destroyed.
	/// </summary>
	public void HideCards(){
		SoundManager.Instance.playSfx(shuffleCards);
		cardsShowing = false;
		int cardSize = (int) cardSpriteSize.y;
		int cardheight = (int) UIController.Instance.costumeUI.GetComponent<UIPanel>().height;
		CardsUnZoom();
		for(int j = 0; j < cards.Count; j++) {
			iTween.MoveTo(cards[j], iTween.Hash("name", "CardMoveToCenterHideCards", 
			         "time", destroyTime * 0.5f,
			         "islocal", true,
			         "x", 0,
			         "y", -cardheight * 0.5f + cardSize * 0.35f,
			         "easetype", cardEfectPosition)
			         );
			iTween.RotateTo(cards[j], iTween.Hash("name", "CardRotateToCenterHideCards", 
			         "time", destroyTime * 0.5f,
			         "islocal", true,
			         "z", 0,
			         "easetype", cardEfectRotation)
			         );
			iTween.MoveTo(cards[j], iTween.Hash("name", "CardMoveToDownHideCards", 
				        "time", destroyTime * 0.5f,
				        "islocal", true,
				        "y", -cardheight,
				        "delay", destroyTime * 0.5f,
				        "easetype", cardEfectShow)
				         );
		}
	}

	/// <summary>
	/// World 1 and 2 use their own arrays; any other world index returns a new empty Sprite.
	/// </summary>
	Sprite GetSprite (int index) {
		switch(Singleton<GameManager>.Instance.actualScene.worldIndex) {
		case 1:
			return TutorialSpritesWorld1[index];
		case 2:
			return TutorialSpritesWorld2[index];
		}
		return new Sprite();
	}
}
