/*
 * Gives access to the four fire-minigame components on the same GameObject. Each property looks up
 * its component with GetComponent on first use and caches it, looking again while the result is
 * null.
 */
using UnityEngine;

public class LightingFireMiniGame : AbstractMiniGame {
	// Controller
	protected LightingFireController lightingFireController;
	public LightingFireController Controller {
		get {
			if(lightingFireController == null) {
				lightingFireController = GetComponent<LightingFireController>();
			}
			return lightingFireController;
		}
	}
	
	// Parameters
	protected LightingFireParameters lightingFireParameters;
	/// <summary>
	/// The controller takes this in InitController and overwrites its current values in Launch, so
	/// those changes persist on this component.
	/// </summary>
	public LightingFireParameters Parameters {
		get {
			if(lightingFireParameters == null) {
				lightingFireParameters = GetComponent<LightingFireParameters>();
			}
			return lightingFireParameters;
		}
	}

	// Visual Set Up
	protected LightingFireVisualSetUp lightingFireVisualSetUp;
	public LightingFireVisualSetUp VisualSetUp {
		get {
			if(lightingFireVisualSetUp == null) {
				lightingFireVisualSetUp = GetComponent<LightingFireVisualSetUp>();
			}
			return lightingFireVisualSetUp;
		}
	}

	//UI Controller
	protected LightingFireUIController lightingFireUIController;
	public LightingFireUIController UIController {
		get {
			if(lightingFireUIController == null) {
				lightingFireUIController = GetComponent<LightingFireUIController>();
			}
			return lightingFireUIController;
			
		}
	}
}
