/*
 * Launches the mini game for the configured step when this object is tapped. Taps are ignored if
 * the step is NotSet or the environment is locked.
 */
using UnityEngine;

public class SceneLauncher : MonoBehaviour {

    public PetLevelManager.PetGameStep state;

	void Start () {
        InputManager.Instance.Tap += HandleTap;
	}

    private void HandleTap(InputEventArgs obj) {
        if (obj.gesture.Selection != gameObject || state == PetLevelManager.PetGameStep.NotSet)
            return;

        if (SelbevelUtils.Instance.isEnvironmentLocked())
            return;

        PetLevelManager.Instance.LaunchMiniGameFromLauncher(state);
    }

    private void OnDestroy() {
        // Guards against InputManager having been destroyed first.
        if (InputManager.Instance != null)
            InputManager.Instance.Tap -= HandleTap;
    }
}
