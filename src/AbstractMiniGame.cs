/*
 * Bundles a minigame's parameters, controller, visual setup and UI controller, each found on the
 * same GameObject the first time it is read unless set beforehand. InitController, Launch and Stop
 * pass the same step to the controller, then the visual setup, then the UI controller. While
 * enabled, the controller's win and game-over events are relayed through this class's own events.
 */
using UnityEngine;

public abstract class AbstractMiniGame : MonoBehaviour {

	public delegate void onWinEventHandler();
	public event onWinEventHandler onWinEvent;
	
	public delegate void onGameoverEventHandler();
	public event onGameoverEventHandler onGameoverEvent;

	protected AbstractMGParameters parameters;
	
	public AbstractMGParameters Parameters {
		get {
			// The lookup repeats on each read while the field stays null, so a component added
			// later is still found.
			if (parameters == null)
				parameters = GetComponent<AbstractMGParameters>();
			return parameters;
		}
		set {
			parameters = value;
		}
	}

	protected AbstractMGController controller;
	
	public AbstractMGController Controller {
		get {
			if (controller == null)
				controller = GetComponent<AbstractMGController>();
			return controller;
		}
		set {
			controller = value;
		}
	}

	protected AbstractMGVisualSetUp visualSetUp;
	
	public AbstractMGVisualSetUp VisualSetUp {
		get {
			if (visualSetUp == null)
				visualSetUp = GetComponent<AbstractMGVisualSetUp>();
			return visualSetUp;
		}
		set {
			visualSetUp = value;
		}
	}

	protected AbstractMGUIController uiController;
	
	public AbstractMGUIController UIController {
		get {
			if (uiController == null)
				uiController = GetComponent<AbstractMGUIController>();
			return uiController;
		}
		set {
			uiController = value;
		}
	}

	public virtual void InitController(){
		Controller.InitController();
		VisualSetUp.InitController();
		UIController.InitController();
	}

	public virtual void Launch(PetLevelManager.PetGameStep lastStep){
		Controller.Launch(lastStep);
		VisualSetUp.Launch(lastStep);
		UIController.Launch(lastStep);
	}

	public virtual void Stop(PetLevelManager.PetGameStep nextStep){
		Controller.Stop(nextStep);
		VisualSetUp.Stop(nextStep);
		UIController.Stop(nextStep);
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps one handler per enable cycle; events
	/// raised while disabled are not relayed.
	/// </summary>
	void OnEnable(){
		Controller.onWinEvent += HandleonWinEvent;
		Controller.onGameoverEvent += HandleonGameoverEvent;
	}
	
	void OnDisable(){
		Controller.onWinEvent -= HandleonWinEvent;
		Controller.onGameoverEvent -= HandleonGameoverEvent;
	}
	
	private void HandleonGameoverEvent ()
	{
		// An event with no subscribers is null, so raising it unchecked would throw.
		if (null != onGameoverEvent) {
			onGameoverEvent();
		}
	}	

	private void HandleonWinEvent ()
	{
		if (null != onWinEvent) {
			onWinEvent();
		}
	}
}
