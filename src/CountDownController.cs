/*
 * Shows each label object alone for its matching time in timeFrames, in order. After the last
 * label it raises the countdown-finished event and can deactivate itself.
 */
using UnityEngine;

public class CountDownController : MonoBehaviour {

	[Tooltip("3,2,1,Go!!")]
	public GameObject[] labels;

	[Tooltip("Time for every frame")]
	public float[] timeFrames;
	
	protected int currentLabel;
	protected float currentTimeElapsed;

	public bool disableOnFinish = true;
	
	void OnEnable () {
		Init();
	}
	
	void OnDisable () {
		
	}
	
	void Init () {
		currentLabel = 0;
		currentTimeElapsed = 0;
		Refreshlabels();
	}
	
	
	void Update () {
		// With disableOnFinish false, this event fires again on every later frame.
		if(currentLabel >= labels.Length){
			EventManager.TriggerOnCountDownFinished(null);
			if(disableOnFinish){
				gameObject.SetActive(false);
			}
			return;
		}
		currentTimeElapsed+= Time.deltaTime;
		if(currentTimeElapsed >= timeFrames[currentLabel]){
			currentLabel++;
			// Any time left over past the frame's duration is dropped rather than carried over.
			currentTimeElapsed = 0;
			Refreshlabels();
		}
	}
	
	
	void Refreshlabels () {
		for (int i = 0; i < labels.Length; i++) {
			// Once currentLabel passes the last index, no label matches and all are hidden.
			labels[i].SetActive(i == currentLabel);
		}
	}
}
