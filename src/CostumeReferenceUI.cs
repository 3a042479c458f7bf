/*
 * Holds inspector-assigned references to the costume screen's buttons, camera object, curtain
 * animator and tutorial.
 */
using UnityEngine;

public class CostumeReferenceUI : MonoBehaviour {
		
	public GameObject backButton;
	public GameObject cameraButton;	
	public GameObject tennisHitCamera;	
	
	public AnimatorController curtainAnimator;
	
	public GameObject tutorial;
}
