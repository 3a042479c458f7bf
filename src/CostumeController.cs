/*
 * Runs the costume step as a chain of states, each entered through SetState, which also forwards
 * the new state to the step's visual setup and UI controller. Launch passes through adjustPosition
 * to menuSelection, and SelectCostume then lowers the curtain, loads and places the costume
 * prefab, raises the curtain and plays it. A matching close-curtain event during playAnim drops
 * the curtain again; once the costume's animation ends, the costume is unloaded and the flow
 * returns to menuSelection. Several transitions are delayed through SelbevelUtils.Invoke, and Stop
 * cancels the pending selection, loading and unloading tasks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CostumeController : AbstractMGController {
	public enum CostumeState { adjustPosition, menuSelection, 
		curtainDown, loadSelbevel, curtainUp, playAnim, unLoadSelbevel }

	public List<parCostumeGesture> costumeGesturesWorld1;
	public List<parCostumeGesture> costumeGesturesWorld2;

    /// <summary>
    /// gestureTemplate is the key the gesture lookups match, costumeName is what they return and
    /// what the card lookup matches, and unlockMission is compared with the current mission index
    /// in isUnlocked.
    /// </summary>
    [System.Serializable]
    public struct parCostumeGesture
    {
        public string costumeName;
        public PointCloudGestureTemplate gestureTemplate;
        public string gestureSprite;
        public string costumeIconSprite;
        public string costumeLabel;
        public int unlockMission;
    }
	/// <summary>
	/// Any world other than 2, such as 0 or 3, falls back to the world 1 list.
	/// </summary>
	public List<parCostumeGesture> getCostumeGestureListForWorld(int world) {
		switch (world) {
			case 1: return costumeGesturesWorld1;
			case 2: return costumeGesturesWorld2;
			default: return costumeGesturesWorld1;
		}
	}

    /// <summary>
    /// A linear scan returns the name of the first entry whose template equals the gesture by ==.
    /// With no match it logs a warning and returns null, so callers must handle null.
    /// </summary>
    public string getCostumeFromGesture(PointCloudGestureTemplate gesture, int WorldNumber = 1) {
		List<parCostumeGesture> costumeGesturesWorld = getCostumeGestureListForWorld(WorldNumber);
        foreach(parCostumeGesture pgc in costumeGesturesWorld) {
            if (pgc.gestureTemplate == gesture) {
                return pgc.costumeName;
            }
        }
        Debug.LogWarning("No costume found for this gesture");
        return null;
    }

	 public string getCardNameFromCostume(string costumeName, int WorldNumber = 1) {
		List<parCostumeGesture> costumeGesturesWorld = getCostumeGestureListForWorld(WorldNumber);
        foreach(parCostumeGesture pgc in costumeGesturesWorld) {
            if (pgc.costumeName == costumeName) {
                return pgc.costumeIconSprite;
            }
        }
        Debug.LogWarning("No card found for this costume");
        return null;
    }

    /// <summary>
    /// A costume is unlocked once the current mission index reaches its unlockMission: with
    /// unlockMission 3, index 3 gives true and index 2 gives false. An unknown gesture is reported
    /// as locked.
    /// </summary>
    public bool isUnlocked(PointCloudGestureTemplate gesture, int WorldNumber = 1) {
		List<parCostumeGesture> costumeGesturesWorld = getCostumeGestureListForWorld(WorldNumber);
        foreach(parCostumeGesture pgc in costumeGesturesWorld) {
            if (pgc.gestureTemplate == gesture) {
                return pgc.unlockMission <= Singleton<MissionManager>.Instance.CurrentMissionIndex;
            }
        }
        Debug.LogWarning("No costume found for this gesture");
        return false;
    }
	/*  GETTER */
	protected bool isBackingToMenu = false;
	/// <summary>
	/// Set from playAnim on, so that curtainDown and curtainUp take the unloading and back-to-menu
	/// branches instead of loading and animating. It is cleared in menuSelection and Launch.
	/// </summary>
	public bool IsBackingToMenu{get {return this.isBackingToMenu; }}
	
	protected string currentCostumeName;
	public string CurrentCostumeName{get{ return  this.currentCostumeName; }}
	
	protected CostumeState currentState;
	public CostumeState CostumeCurrentState{get{return currentState;}}

	/// <summary>
	/// Side effects of a state can call SetState again before this call ends: loadSelbevel runs
	/// LoadCostume, which switches to curtainUp. The forwarding at the bottom therefore sends
	/// currentState as it stands after such nested changes.
	/// </summary>
	void SetState(CostumeState _state){
		if(PetLevelManager.Instance.logStates)
            Debug.Log("Change State of "+this.gameObject.name+" to "+_state);
		currentState=_state;
		switch (currentState){
			
			case CostumeState.adjustPosition:
				// adjustPosition only waits one second and then opens the menu.
				SelbevelUtils.Instance.Invoke(this,new Task(this.BackToMenu),1);
				break;
			
			case CostumeState.menuSelection:
				// Reset here so that a new selection can be made and the next curtainDown loads
				// rather than unloads.
				costumeAlreadySelected=false;
				isBackingToMenu=false;
				break;
			
			case CostumeState.curtainDown://Close Curtain
			
				// On the way in, the curtain drop leads to loading the chosen costume after two
				// seconds. When backing out, it leads to unloading instead, and while
				// waitForAnimationEnd is still true that unload is left to HandleOnAnimationEnded.
				if(!isBackingToMenu){
					SelbevelUtils.Instance.Invoke(this,new Task(this.StartLoading),2);
				}else{
					if(!waitForAnimationEnd) {
						Debug.Log("Start unloading from start of curtainDown and no waitForAnimationEnd ");
						SelbevelUtils.Instance.Invoke(this,new Task(this.StartUnloading),2);
					}
				}
				break;
			
			case CostumeState.loadSelbevel:
				// Subscribed here and removed in unLoadSelbevel, Stop and OnDestroy, so the handler
				// cannot stay attached after the costume is gone.
				EventManager.OnAnimationEnded+=HandleOnAnimationEnded;
				LoadCostume(currentCostumeName);
				// The Selbevel colliders stay off while a costume is shown and come back on when it
				// is unloaded or the step stops.
				SelbevelCollidersReference.Instance.gameObject.SetActive(false);
				break;
			
			case CostumeState.curtainUp:
				if(isBackingToMenu){
					SelbevelUtils.Instance.Invoke(this,new Task(this.BackToMenu),1);
				}else{
					SelbevelUtils.Instance.Invoke(this,new Task(this.StartAnimating),1);
				}
			break;
			
			case CostumeState.playAnim:
				// From here on, any curtainDown means leaving the costume.
				isBackingToMenu=true;
				break;
			
			case CostumeState.unLoadSelbevel:
				EventManager.OnAnimationEnded-=HandleOnAnimationEnded;
				UnloadCostume();
				SelbevelCollidersReference.Instance.gameObject.SetActive(true);
				break;
			
			default:
				break;
			
		}
		
		// Both are reached through PetLevelManager's costumeState, so they must exist before the
		// first SetState in Launch.
		PetLevelManager.Instance.costumeState.VisualSetUp.SetState(currentState);
		PetLevelManager.Instance.costumeState.UIController.SetState(currentState);
		
	}

	/* COSTUME LOADING */

	protected GameObject currentCostume;
	public GameObject CurrentCostume{get{return this.currentCostume;}}
	
	[NonSerialized]
	protected Transform costumeTransformRef;//Where the costume is going to be placed
	public Transform CostumeTransformRef{get{return this.costumeTransformRef;}}
	
	private void LoadCostume(string costumeName){
		Singleton<SingletonAnalyticsManager>.Instance.TrackCostumePlayed(costumeName);
		// Selecting the costume that is already loaded returns early, so state stays at loadSelbevel
		// and curtainUp is never entered. Tracking still fires.
		if(currentCostume!=null){
			if(currentCostumeName.Equals(costumeName)){
				return;
			}else{
				UnloadCostume();
			}
		}
		Debug.Log("LOAD COSTUME "+costumeName);
		currentCostume = Instantiate(Resources.Load("Costumes/"+costumeName)) as GameObject;
	
		// The scene object named by the prefab's CostumeData selbevelTransformRef sets the
		// placement: its position is projected through RayCastToNavMesh and its rotation is copied
		// before the curtain goes up.
		Transform Cutler = GameObject.Find (currentCostume.GetComponentInChildren<CostumeData>().selbevelTransformRef).transform;
		currentCostume.transform.position = SelbevelUtils.Instance.RayCastToNavMesh(Cutler.position);
		
	   	
		
		currentCostume.transform.rotation=Cutler.rotation;
		
		SetState(CostumeState.curtainUp);
	}
	

	
	/// <summary>
	/// Clears the name, destroys the instance, releases unused assets and raises the curtain. With
	/// isBackingToMenu set, curtainUp then returns to the menu after one second.
	/// </summary>
	private void UnloadCostume(){
		if(currentCostume!=null)
			Debug.Log("UNLOAD COSTUME "+currentCostume.name);
		currentCostumeName=null;
		Destroy(currentCostume);
		Resources.UnloadUnusedAssets();
		SetState(CostumeState.curtainUp);
	}
	
	private bool costumeAlreadySelected=false;
	public bool CostumeAlreadySelected{get{return costumeAlreadySelected;}}

	/// <summary>
	/// True for a normal selection, so the unload waits for the costume's animation to end.
	/// QuitCostumeState sets it false, so curtainDown unloads after a fixed two seconds.
	/// </summary>
	private bool waitForAnimationEnd=true;
	 
	/// <summary>
	/// The 1.5 second delay comes before the curtain drop, and Stop cancels it if it is still
	/// pending.
	/// </summary>
	public void SelectCostume(string name){//Cuando toco con el dedo la imagen del disfraz
		currentCostumeName=name;
		waitForAnimationEnd=true;
		costumeAlreadySelected=true;
		SelbevelUtils.Instance.Invoke(this,new Task(this.SelectCostumeDelayed),1.5f);
	}
	
	public void SelectCostumeDelayed(){
		SetState(CostumeState.curtainDown);
	}
	
	public void QuitCostumeState(){//Cosas que hay que hacer cuando toco la flecha para atrás
		waitForAnimationEnd=false;
		SetState(CostumeState.curtainDown);
	}
		
	/*********************************************************************************************/
	/*      END                                                                                  */
	/*********************************************************************************************/
	public override void InitController(){
		if(PetLevelManager.Instance.logStates)
			Debug.Log ("InitController CONTROLLER " +this.gameObject.name);
		costumeTransformRef=GameObject.Find("CostumeSelbevelTransform").transform;
	}
	    
	
	/// <summary>
	/// Subscribed here and removed in Stop and OnDestroy.
	/// </summary>
	public override void Launch(PetLevelManager.PetGameStep lastState){
		EventManager.OnCostumeCloseCurtain+=HandleOnCostumeCloseCurtain;
		isBackingToMenu=false;
		SetState(CostumeState.adjustPosition);
	}
	
	/// <summary>
	/// Undoes what Launch and the loading states set up, and cancels delayed tasks so they do not
	/// fire after the step ends.
	/// </summary>
	public override void Stop(PetLevelManager.PetGameStep nextState){
		EventManager.OnAnimationEnded-=HandleOnAnimationEnded;
		EventManager.OnCostumeCloseCurtain-=HandleOnCostumeCloseCurtain;
		if(currentCostumeName!=null){
			UnloadCostume();
		}
		SelbevelCollidersReference.Instance.gameObject.SetActive(true);
		SelbevelUtils.Instance.CancelInvoke(this,new Task(this.SelectCostumeDelayed));
		SelbevelUtils.Instance.CancelInvoke(this,new Task(this.StartLoading));
		SelbevelUtils.Instance.CancelInvoke(this,new Task(this.StartUnloading));
	}
		
		
			
	/*********************************************************************************************/
	/*   EVENTS                                                                                  */
	/*********************************************************************************************/
		
	void OnDestroy(){
		EventManager.OnAnimationEnded-=HandleOnAnimationEnded;
		EventManager.OnCostumeCloseCurtain-=HandleOnCostumeCloseCurtain;
	}
	
	
	/// <summary>
	/// Acts only while the curtain is down, and only when the ended animation's name matches the
	/// current costume's CostumeData animName.
	/// </summary>
	void HandleOnAnimationEnded (AnimationEventArgs obj)
	{
		//Solo tendremos una animación en cada disfraz
		if(currentState==CostumeState.curtainDown && obj.animationName == currentCostume.GetComponentInChildren<CostumeData>().animName){
			Debug.Log("Start unloading from end of animation: "+obj.animationName);
			StartUnloading();
		}
		
	}
	
	private void HandleOnCostumeCloseCurtain (EventManagerArgs obj)
	{
		// Ignored outside playAnim. The sender must carry a CostumeData whose animName matches the
		// loaded costume's, so events from other objects do nothing.
		if(currentState==CostumeState.playAnim){
			CostumeData cd = obj.sender.GetComponentInChildren<CostumeData>();
			if(cd != null && cd.animName == currentCostume.GetComponentInChildren<CostumeData>().animName){
				SetState(CostumeState.curtainDown);
			}
		}
	}
	
	/// <summary>
	/// These wrappers give the delayed Invoke calls a parameterless Task for each transition, and
	/// Stop cancels some of them by building the same Task again.
	/// </summary>
	private void StartLoading(){
		SetState(CostumeState.loadSelbevel);
	}
	
	private void BackToMenu(){
		SetState(CostumeState.menuSelection);
	}
	
	private void StartUnloading(){
		SetState(CostumeState.unLoadSelbevel);
	}
	private void StartAnimating(){
		SetState(CostumeState.playAnim);
	}
}
