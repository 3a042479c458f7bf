/*
 * Passes game-wide notifications between objects that hold no reference to each other: most events
 * here pair with a static Trigger that checks for subscribers and then invokes them. A field-like
 * event can only be invoked inside the class that declares it, so code elsewhere can raise one
 * only through its Trigger, while it can subscribe with += and unsubscribe with -=. Listeners run
 * synchronously on the raiser's call stack, in the order they subscribed, and the Trigger returns
 * only after the last one finishes. If a listener throws, the listeners after it are not called
 * and the exception reaches the raiser. Because the events are static, their subscriber lists
 * outlive scene loads and keep each listener's object referenced until it unsubscribes.
 */
using UnityEngine;
using System;

/// <summary>
/// Game-wide events. Listeners subscribe to the static events; raisers call the matching Trigger,
/// which invokes the event only when it has subscribers. Args may be null.
/// Three Triggers are named apart from their event: TriggerOnSetSnack raises OnSetSnackCounter,
/// TriggerSparkAction OnSparkAction and TriggerGhostSpawned OnGhostSpawned. Every event the game
/// raises has a Trigger, also those raised only by GameManager or by the minigame, board and HOG
/// classes.
/// </summary>
public static class EventManager {

	/// <summary>
	/// Parameterless events like this one carry no sender, so a listener learns only that the event
	/// happened, not which object raised it.
	/// </summary>
	public static event Action OnActivated;
	/// <summary>
	/// The null check skips the call when nobody has subscribed, since invoking a null delegate
	/// field would throw a NullReferenceException. A listener added twice is called twice, and a
	/// single -= removes only one of those subscriptions.
	/// </summary>
	public static void TriggerOnActivated() { if (OnActivated != null) OnActivated(); }
	public static event Action<AnimationEventArgs> OnAgentDone;
	public static void TriggerOnAgentDone(AnimationEventArgs args) { if (OnAgentDone != null) OnAgentDone(args); }
	/// <summary>
	/// AnimationStateChecker raises this for an End check only after it has seen the state playing
	/// and then sees it stopped. sender is the owning controller's GameObject and animationName the
	/// watched state. The checker marks itself for removal first, so it raises this at most once.
	/// If lifeSpan runs out before the animation plays, this event is never raised.
	/// </summary>
	public static event Action<AnimationEventArgs> OnAnimationEnded;
	public static void TriggerOnAnimationEnded(AnimationEventArgs args) { if (OnAnimationEnded != null) OnAnimationEnded(args); }
	/// <summary>
	/// AnimationStateChecker raises this for a Start check on the first update in which the
	/// controller reports the watched state. When lifeSpan expires first, no call comes, so a
	/// listener waiting on it must not depend on it arriving.
	/// </summary>
	public static event Action<AnimationEventArgs> OnAnimationExecuted;
	public static void TriggerOnAnimationExecuted(AnimationEventArgs args) { if (OnAnimationExecuted != null) OnAnimationExecuted(args); }
	public static event Action<AnimationEventArgs> OnAnimationStarted;
	public static void TriggerOnAnimationStarted(AnimationEventArgs args) { if (OnAnimationStarted != null) OnAnimationStarted(args); }
	/// <summary>
	/// BarrelBehaviour raises this once per barrel, when the barrel comes within hitDistance of the
	/// pet along its rolling direction and the pet is not in a clip that dodges that barrel type.
	/// For example, with direction (-1,0,0), the pet at x=0 and hitDistance 0.5, a barrel at x=0.4
	/// gives a dot product of -0.4, which is at least -0.5, so it counts as arriving. TNT has no
	/// dodge clips, so any TNT that reaches the pet untapped raises this.
	/// </summary>
	public static event Action<EventManagerArgs> OnBarrelHitSelbevel;
	public static void TriggerOnBarrelHitSelbevel(EventManagerArgs args) { if (OnBarrelHitSelbevel != null) OnBarrelHitSelbevel(args); }
	/// <summary>
	/// Raised at most once per barrel, and only in a frame where the launcher's barrelDetector is
	/// active in the hierarchy. A barrel that crosses it while it is inactive raises the event the
	/// first frame it is active again, provided the barrel is still rolling and not dying.
	/// </summary>
	public static event Action<EventManagerArgs> OnBarrelMiddle;
	public static void TriggerOnBarrelMiddle(EventManagerArgs args) { if (OnBarrelMiddle != null) OnBarrelMiddle(args); }
	/// <summary>
	/// This shares its name with Unity's renderer message but, being a static event, it fires only
	/// when its Trigger is called.
	/// </summary>
	public static event Action<EventManagerArgs> OnBecameInvisible;
	public static void TriggerOnBecameInvisible(EventManagerArgs args) { if (OnBecameInvisible != null) OnBecameInvisible(args); }
	public static event Action<EventManagerArgs> OnBecameVisible;
	public static void TriggerOnBecameVisible(EventManagerArgs args) { if (OnBecameVisible != null) OnBecameVisible(args); }
	public static event Action<EventManagerArgs> OnBendDown;
	public static void TriggerOnBendDown(EventManagerArgs args) { if (OnBendDown != null) OnBendDown(args); }
	public static event Action<EventManagerArgs> OnBlow;
	public static void TriggerOnBlow(EventManagerArgs args) { if (OnBlow != null) OnBlow(args); }
	public static event Action<bool> OnBoardIn;
	public static void TriggerOnBoardIn(bool value) { if (OnBoardIn != null) OnBoardIn(value); }
	/// <summary>
	/// BoardController.Close raises this as it sets the Hide trigger, before the board is destroyed
	/// (hideTime later, or when the price leaves). Listeners can therefore still find the board in
	/// the scene.
	/// </summary>
	public static event Action OnBoardOut;
	public static void TriggerOnBoardOut() { if (OnBoardOut != null) OnBoardOut(); }
	public static event Action<GameObject> OnButtonIndicatorIn;
	public static void TriggerOnButtonIndicatorIn(GameObject go) { if (OnButtonIndicatorIn != null) OnButtonIndicatorIn(go); }
	public static event Action OnButtonIndicatorOut;
	public static void TriggerOnButtonIndicatorOut() { if (OnButtonIndicatorOut != null) OnButtonIndicatorOut(); }
	public static event Action<EventManagerArgs> OnCallAtention;
	public static void TriggerOnCallAtention(EventManagerArgs args) { if (OnCallAtention != null) OnCallAtention(args); }
	public static event Action<EventManagerArgs> OnCameraStopCentering;
	public static void TriggerOnCameraStopCentering(EventManagerArgs args) { if (OnCameraStopCentering != null) OnCameraStopCentering(args); }
	/// <summary>
	/// Raised on a treasure tap before the board closes, so a listener sees OnChestIn and then
	/// OnBoardOut within the same click.
	/// </summary>
	public static event Action OnChestIn;
	public static void TriggerOnChestIn() { if (OnChestIn != null) OnChestIn(); }
	public static event Action<int> OnCinematicEnd;
	public static void TriggerOnCinematicEnd(int value) { if (OnCinematicEnd != null) OnCinematicEnd(value); }
	public static event Action OnClueIn;
	public static void TriggerOnClueIn() { if (OnClueIn != null) OnClueIn(); }
	public static event Action OnClueOut;
	public static void TriggerOnClueOut() { if (OnClueOut != null) OnClueOut(); }
	public static event Action<EventManagerArgs> OnCostumeCloseCurtain;
	public static void TriggerOnCostumeCloseCurtain(EventManagerArgs args) { if (OnCostumeCloseCurtain != null) OnCostumeCloseCurtain(args); }
	public static event Action OnCostumeFinished;
	public static void TriggerOnCostumeFinished() { if (OnCostumeFinished != null) OnCostumeFinished(); }
	public static event Action OnCostumeStarted;
	public static void TriggerOnCostumeStarted() { if (OnCostumeStarted != null) OnCostumeStarted(); }
	public static event Action<EventManagerArgs> OnCountDownFinished;
	/// <summary>
	/// args defaults to null, so a raiser can call this with no argument; listeners must cope with
	/// null args.
	/// </summary>
	public static void TriggerOnCountDownFinished(EventManagerArgs args = null) { if (OnCountDownFinished != null) OnCountDownFinished(args); }
	public static event Action<int> OnCrystalBall;
	public static void TriggerOnCrystalBall(int value) { if (OnCrystalBall != null) OnCrystalBall(value); }
	public static event Action OnDarkBackgroundIn;
	public static void TriggerOnDarkBackgroundIn() { if (OnDarkBackgroundIn != null) OnDarkBackgroundIn(); }
	public static event Action OnDarkBackgroundOut;
	public static void TriggerOnDarkBackgroundOut() { if (OnDarkBackgroundOut != null) OnDarkBackgroundOut(); }
	public static event Action<EventManagerArgs> OnDestroyMound;
	public static void TriggerOnDestroyMound(EventManagerArgs args) { if (OnDestroyMound != null) OnDestroyMound(args); }
	public static event Action OnDig;
	public static void TriggerOnDig() { if (OnDig != null) OnDig(); }
	public static event Action<EventManagerArgs> OnDoLoseAtention;
	/// <summary>
	/// Like TriggerOnCountDownFinished, this defaults args to null, so listeners must check it
	/// before reading sender.
	/// </summary>
	public static void TriggerOnDoLoseAtention(EventManagerArgs args = null) { if (OnDoLoseAtention != null) OnDoLoseAtention(args); }
	public static event Action OnDoPickHorseshoe;
	public static void TriggerOnDoPickHorseshoe() { if (OnDoPickHorseshoe != null) OnDoPickHorseshoe(); }
	public static event Action OnDoThrowHorseshoe;
	public static void TriggerOnDoThrowHorseshoe() { if (OnDoThrowHorseshoe != null) OnDoThrowHorseshoe(); }
	public static event Action<ShakeEventArgs> OnEarthquake;
	public static void TriggerOnEarthquake(ShakeEventArgs args) { if (OnEarthquake != null) OnEarthquake(args); }
	public static event Action<PetLevelManagerEventArgs> OnEndCinematicState;
	public static void TriggerOnEndCinematicState(PetLevelManagerEventArgs args) { if (OnEndCinematicState != null) OnEndCinematicState(args); }
	public static event Action OnEnterCostumes;
	public static void TriggerOnEnterCostumes() { if (OnEnterCostumes != null) OnEnterCostumes(); }
	public static event Action<EventManagerArgs> OnEnterMinigame;
	public static void TriggerOnEnterMinigame(EventManagerArgs args) { if (OnEnterMinigame != null) OnEnterMinigame(args); }
	public static event Action OnEnterPetMode;
	public static void TriggerOnEnterPetMode() { if (OnEnterPetMode != null) OnEnterPetMode(); }
	public static event Action<EventManagerArgs> OnExitMinigame;
	public static void TriggerOnExitMinigame(EventManagerArgs args) { if (OnExitMinigame != null) OnExitMinigame(args); }
	public static event Action OnExitTouchingMode;
	public static event Action OnFlash;
	public static void TriggerOnFlash() { if (OnFlash != null) OnFlash(); }
	public static event Action<FindingEventManagerArgs> OnGhostGoingToOpenHideout;
	public static void TriggerOnGhostGoingToOpenHideout(FindingEventManagerArgs args) { if (OnGhostGoingToOpenHideout != null) OnGhostGoingToOpenHideout(args); }
	public static event Action<EventManagerArgs> OnGhostSpawned;
	public static void TriggerGhostSpawned(EventManagerArgs args) { if (OnGhostSpawned != null) OnGhostSpawned(args); }
	public static event Action<EventManagerArgs> OnGhostTouchSelbevel;
	public static void TriggerOnGhostTouchSelbevel(EventManagerArgs args) { if (OnGhostTouchSelbevel != null) OnGhostTouchSelbevel(args); }
	public static event Action<EventManagerArgs> OnGrounded;
	public static void TriggerOnGrounded(EventManagerArgs args) { if (OnGrounded != null) OnGrounded(args); }
	public static event Action<EventManagerArgs> OnHideoutDown;
	public static void TriggerOnHideoutDown(EventManagerArgs args) { if (OnHideoutDown != null) OnHideoutDown(args); }
	public static event Action<ShakeEventArgs> OnHitCamera;
	public static void TriggerOnHitCamera(ShakeEventArgs args) { if (OnHitCamera != null) OnHitCamera(args); }
	public static event Action OnHOGJournalIn;
	public static void TriggerOnHOGJournalIn() { if (OnHOGJournalIn != null) OnHOGJournalIn(); }
	public static event Action<Vector3> OnHoldHorseshoe;
	public static void TriggerOnHoldHorseshoe(Vector3 position) { if (OnHoldHorseshoe != null) OnHoldHorseshoe(position); }
	public static event Action OnHorseshoesWasted;
	public static event Action<InventoryEventArgs> OnItemAdded;
	public static event Action<InventoryEventArgs> OnItemRemoved;
	public static event Action OnJournalIn;
	public static void TriggerOnJournalIn() { if (OnJournalIn != null) OnJournalIn(); }
	public static event Action OnJournalOut;
	public static void TriggerOnJournalOut() { if (OnJournalOut != null) OnJournalOut(); }
	public static event Action<EventManagerArgs> OnJump;
	public static void TriggerOnJump(EventManagerArgs args) { if (OnJump != null) OnJump(args); }
	public static event Action<ShakeEventArgs> OnMineExplosion;
	public static void TriggerOnMineExplosion(ShakeEventArgs args) { if (OnMineExplosion != null) OnMineExplosion(args); }
	public static event Action OnMissionPanelIn;
	public static void TriggerOnMissionPanelIn() { if (OnMissionPanelIn != null) OnMissionPanelIn(); }
	public static event Action OnMissionPanelOut;
	public static void TriggerOnMissionPanelOut() { if (OnMissionPanelOut != null) OnMissionPanelOut(); }
	public static event Action OnOpenChest;
	public static void TriggerOnOpenChest() { if (OnOpenChest != null) OnOpenChest(); }
	public static event Action<FindingEventManagerArgs> OnOpenCurtain;
	public static void TriggerOnOpenCurtain(FindingEventManagerArgs args) { if (OnOpenCurtain != null) OnOpenCurtain(args); }
	public static event Action<FindingEventManagerArgs> OnOpenHideOut;
	public static void TriggerOnOpenHideOut(FindingEventManagerArgs args) { if (OnOpenHideOut != null) OnOpenHideOut(args); }
	public static event Action OnPhotoTaken;
	public static void TriggerOnPhotoTaken() { if (OnPhotoTaken != null) OnPhotoTaken(); }
	public static event Action<EventManagerArgs> OnPopUpClosed;
	public static void TriggerOnPopUpClosed(EventManagerArgs args) { if (OnPopUpClosed != null) OnPopUpClosed(args); }
	/// <summary>
	/// Raised by BoardController priceTime seconds after a treasure tap (2 by default), just before
	/// it destroys the board. Close left the board alive because the price was showing, so this
	/// marks the board's end.
	/// </summary>
	public static event Action OnPriceOut;
	public static void TriggerOnPriceOut() { if (OnPriceOut != null) OnPriceOut(); }
	public static event Action<bool> OnRain;
	public static void TriggerOnRain(bool value) { if (OnRain != null) OnRain(value); }
	public static event Action<Vector3> OnReleaseHorseshoe;
	public static void TriggerOnReleaseHorseshoe(Vector3 position) { if (OnReleaseHorseshoe != null) OnReleaseHorseshoe(position); }
	public static event Action<EventManagerArgs> OnRewardChestSpawned;
	public static void TriggerOnRewardChestSpawned(EventManagerArgs args) { if (OnRewardChestSpawned != null) OnRewardChestSpawned(args); }
	public static event Action<ScaryEventArgs> OnScare;
	public static void TriggerOnScare(ScaryEventArgs args) { if (OnScare != null) OnScare(args); }
	public static event Action<LoadEventArgs> OnSceneLoaded;
	public static void TriggerOnSceneLoaded(LoadEventArgs args) { if (OnSceneLoaded != null) OnSceneLoaded(args); }
	public static event Action OnSelbevelRefuses;
	public static void TriggerOnSelbevelRefuses() { if (OnSelbevelRefuses != null) OnSelbevelRefuses(); }
	public static event Action<MovementEventManagerArgs> OnSetDestination;
	public static void TriggerOnSetDestination(MovementEventManagerArgs args) { if (OnSetDestination != null) OnSetDestination(args); }
	/// <summary>
	/// Listeners receive the world position, the snack count and the 3D flag in that order, exactly
	/// as passed to TriggerOnSetSnack.
	/// </summary>
	public static event Action<Vector3, int, bool> OnSetSnackCounter;
	public static void TriggerOnSetSnack(Vector3 worldPosition, int numberOfSnacks, bool is3D) { if (OnSetSnackCounter != null) OnSetSnackCounter(worldPosition, numberOfSnacks, is3D); }
	public static event Action OnShakeDevice;
	public static void TriggerOnShakeDevice() { if (OnShakeDevice != null) OnShakeDevice(); }
	public static event Action<ShootingEventManagerArgs> OnShoot;
	public static void TriggerOnShoot(ShootingEventManagerArgs args) { if (OnShoot != null) OnShoot(args); }
	public static event Action<string, bool> OnShowActorInScene;
	public static void TriggerOnShowActorInScene(string actorName, bool active) { if (OnShowActorInScene != null) OnShowActorInScene(actorName, active); }
	public static event Action<bool> OnShowMissionIndicator;
	public static void TriggerOnShowMissionIndicator(bool value) { if (OnShowMissionIndicator != null) OnShowMissionIndicator(value); }
	public static event Action<EventManagerArgs> OnSnackEaten;
	public static void TriggerOnSnackEaten(EventManagerArgs args) { if (OnSnackEaten != null) OnSnackEaten(args); }
	public static event Action OnSneeze;
	public static void TriggerOnSneeze() { if (OnSneeze != null) OnSneeze(); }
	public static event Action<EventManagerArgs> OnSparkAction;
	public static void TriggerSparkAction(EventManagerArgs args) { if (OnSparkAction != null) OnSparkAction(args); }
	public static event Action<EventManagerArgs> OnSpawnHighBarrel;
	public static void TriggerOnSpawnHighBarrel(EventManagerArgs args) { if (OnSpawnHighBarrel != null) OnSpawnHighBarrel(args); }
	public static event Action<EventManagerArgs> OnSpawnLowBarrel;
	public static void TriggerOnSpawnLowBarrel(EventManagerArgs args) { if (OnSpawnLowBarrel != null) OnSpawnLowBarrel(args); }
	public static event Action<int> OnSpecialTutorial;
	public static void TriggerOnSpecialTutorial(int value) { if (OnSpecialTutorial != null) OnSpecialTutorial(value); }
	public static event Action<EventManagerArgs> OnSpinningHshoe;
	public static void TriggerOnSpinningHshoe(EventManagerArgs args) { if (OnSpinningHshoe != null) OnSpinningHshoe(args); }
	public static event Action<SplineEventArgs> OnSplineArrivedEnd;
	public static void TriggerOnSplineArrivedEnd(SplineEventArgs args) { if (OnSplineArrivedEnd != null) OnSplineArrivedEnd(args); }
	public static event Action<LoadEventArgs> OnStartLoadScene;
	public static void TriggerOnStartLoadScene(LoadEventArgs args) { if (OnStartLoadScene != null) OnStartLoadScene(args); }
	public static event Action OnStartLosingWater;
	public static void TriggerOnStartLosingWater() { if (OnStartLosingWater != null) OnStartLosingWater(); }
	public static event Action<PetLevelManagerEventArgs> OnStartMovingAround;
	/// <summary>
	/// args defaults to null here as well, so a handler that reads it must test for null first.
	/// </summary>
	public static void TriggerOnStartMovingAround(PetLevelManagerEventArgs args = null) { if (OnStartMovingAround != null) OnStartMovingAround(args); }
	public static event Action<EventManagerArgs> OnStartZoomingHideout;
	public static void TriggerOnStartZoomingHideout(EventManagerArgs args) { if (OnStartZoomingHideout != null) OnStartZoomingHideout(args); }
	public static event Action OnStopLosingWater;
	public static void TriggerOnStopLosingWater() { if (OnStopLosingWater != null) OnStopLosingWater(); }
	public static event Action<EventManagerArgs> OnStopperUIPlugged;
	public static void TriggerOnStopperUIPlugged(EventManagerArgs args) { if (OnStopperUIPlugged != null) OnStopperUIPlugged(args); }
	public static event Action<EventManagerArgs> OnStopperUnplugged;
	public static void TriggerOnStopperUnplugged(EventManagerArgs args) { if (OnStopperUnplugged != null) OnStopperUnplugged(args); }
	/// <summary>
	/// CactusNavigation.EndSwapping raises this, either when a shuffle's accumulated time reaches
	/// duration or from StopSwapping. It comes once per shuffle, because the ending clears swapping
	/// and StopSwapping then returns early. For example, with rate 0.5, duration 3 and swaps
	/// lasting about 0.7 s each, time accumulates as 1.2, 2.4 and then 3.6, so the shuffle ends
	/// after the third swap's wait.
	/// </summary>
	public static event Action OnStopSwapping;
	public static void TriggerOnStopSwapping() { if (OnStopSwapping != null) OnStopSwapping(); }
	public static event Action OnStopTouchedByObject;
	public static void TriggerOnStopTouchedByObject() { if (OnStopTouchedByObject != null) OnStopTouchedByObject(); }
	public static event Action<EventManagerArgs> OnStopTouchObjectState;
	public static void TriggerOnStopTouchObjectState(EventManagerArgs args) { if (OnStopTouchObjectState != null) OnStopTouchObjectState(args); }
	public static event Action<ShootingEventManagerArgs> OnTargetDestroyed;
	public static void TriggerOnTargetDestroyed(ShootingEventManagerArgs args) { if (OnTargetDestroyed != null) OnTargetDestroyed(args); }
	public static event Action OnTargetWaterReached;
	public static void TriggerOnTargetWaterReached() { if (OnTargetWaterReached != null) OnTargetWaterReached(); }
	public static event Action<EventManagerArgs> OnTimeOut;
	public static void TriggerOnTimeOut(EventManagerArgs args) { if (OnTimeOut != null) OnTimeOut(args); }
	/// <summary>
	/// BarrelBehaviour.Die raises this at most once per TNT, guarded by isDying. The TNT may have
	/// been tapped, may have reached the pet (OnBarrelHitSelbevel comes first in that frame) or may
	/// have rolled past the launcher's target; in the last case it is removed without an animation.
	/// </summary>
	public static event Action<EventManagerArgs> OnTNTDied;
	public static void TriggerOnTNTDied(EventManagerArgs args) { if (OnTNTDied != null) OnTNTDied(args); }
	/// <summary>
	/// A TNT barrel raises this from Start. Start runs before the barrel's first Update and after
	/// the launcher's Configure call that follows Instantiate, so listeners see the barrel already
	/// lifted to its configured height.
	/// </summary>
	public static event Action<EventManagerArgs> OnTNTSpawned;
	public static void TriggerOnTNTSpawned(EventManagerArgs args) { if (OnTNTSpawned != null) OnTNTSpawned(args); }
	public static event Action OnToggleSnackMode;
	public static void TriggerOnToggleSnackMode() { if (OnToggleSnackMode != null) OnToggleSnackMode(); }
	public static event Action<CollisionEventArgs> OnTouchedByObject;
	public static void TriggerOnTouchedByObject(CollisionEventArgs args) { if (OnTouchedByObject != null) OnTouchedByObject(args); }
	public static event Action<AnimationEventArgs> OnTouchSelbevelAnimation;
	public static void TriggerOnTouchSelbevelAnimation(AnimationEventArgs args) { if (OnTouchSelbevelAnimation != null) OnTouchSelbevelAnimation(args); }
	public static event Action<PetLevelManagerEventArgs> OnTransitionEnded;
	public static void TriggerOnTransitionEnded(PetLevelManagerEventArgs args) { if (OnTransitionEnded != null) OnTransitionEnded(args); }
	public static event Action<PetLevelManagerEventArgs> OnTransitionStart;
	public static void TriggerOnTransitionStart(PetLevelManagerEventArgs args) { if (OnTransitionStart != null) OnTransitionStart(args); }
	public static event Action<EventManagerArgs> OnTryToSpawnMound;
	public static void TriggerOnTryToSpawnMound(EventManagerArgs args) { if (OnTryToSpawnMound != null) OnTryToSpawnMound(args); }
	/// <summary>
	/// Like the other Triggers, this one forwards its argument without checking it, so a listener
	/// can receive a null GameObject.
	/// </summary>
	public static event Action<GameObject> OnUICreated;
	public static void TriggerOnUICreated(GameObject go) { if (OnUICreated != null) OnUICreated(go); }
	public static event Action<GameObject> OnUIDestroyed;
	public static void TriggerOnUIDestroyed(GameObject go) { if (OnUIDestroyed != null) OnUIDestroyed(go); }
	public static event Action<string> OnUnmask;
	public static void TriggerOnUnmask(string value) { if (OnUnmask != null) OnUnmask(value); }
	public static event Action OnWaterEmpty;
	public static void TriggerOnWaterEmpty() { if (OnWaterEmpty != null) OnWaterEmpty(); }
}
