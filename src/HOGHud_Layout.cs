/*
 * Positions and scales parts of a HUD. Awake caches the aspect ratio and finds child transforms by
 * exact name under mainUITransform and penalizationUIParent, then places the window background.
 * Two public methods choose window-object scales and penalization-arrow positions by testing that
 * cached ratio. Both need Awake to have run first.
 */
using UnityEngine;

public class HOGHud_Layout : MonoBehaviour {
	private float aspectRatio;
	public 	float		currentScale = 1;
	public 	Transform	penalizationUIParent;
	Transform backButton;
	Transform windowObject1;
	Transform windowObject2;
	Transform windowObject3;
	Transform windowBackground;
	Transform timerBgRed;
	Transform timerBgGreen;
	Transform timerLabel;
	Transform progressBar;
	Transform clueBtn;
	public 	Transform	penalizationArrow1;
	public 	Transform	penalizationArrow2;
	public 	Transform	penalizationArrow3;
	public	float 	margen;
	public 	Transform mainUITransform;

	void Awake (){
		// The float cast avoids integer division (2048/1536 gives 1.333…). The ratio is read only
		// once, so later screen changes are not seen.
		aspectRatio = (float)Screen.width / Screen.height;
		// The window sprites, timers and progress bar are children of the background, while the
		// clue and back buttons sit directly under mainUITransform.
		windowBackground=mainUITransform.FindChild("Backgroud");
		windowObject1= windowBackground.FindChild ("WindowObjectSprite1");
		windowObject2= windowBackground.FindChild ("WindowObjectSprite2");
		windowObject3= windowBackground.FindChild ("WindowObjectSprite3");
		timerBgRed=windowBackground.FindChild ("TimerBG_Red");
		timerBgGreen=windowBackground.FindChild ("TimerBG");
		timerLabel=windowBackground.FindChild ("TimerLabel");
		progressBar=windowBackground.FindChild ("ProgressBar");
		clueBtn=mainUITransform.FindChild ("ClueBtn");
		backButton=mainUITransform.FindChild ("BackBtn");
		// These public arrow fields are overwritten by the lookup, replacing any values set in the
		// inspector.
		penalizationArrow1 =penalizationUIParent.FindChild ("Arrow1");
		penalizationArrow2 =penalizationUIParent.FindChild ("Arrow2");
		penalizationArrow3 =penalizationUIParent.FindChild ("Arrow3");
		// Runs last because it needs backButton and windowBackground already resolved.
		Colocador ();
	}

	void Colocador(){
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		Vector2 backbuttonsize;
		Vector2 fondosize;
		// NGUI orders corners bottom-left, top-left, top-right, bottom-right. Only the top edge
		// (corner 1 y) and right edge (corner 2 x) are used.
		Vector3 upperleft = panel.localCorners [1];
		Vector3 lowerright = panel.localCorners[2];
		// Width is corner 2 x minus corner 1 x, and height is corner 1 y minus corner 3 y.
		backbuttonsize = new Vector2 ((backButton.GetComponent<UISprite> ().localCorners [2].x-backButton.GetComponent<UISprite> ().localCorners [1].x), (backButton.GetComponent<UISprite> ().localCorners [1].y-backButton.GetComponent<UISprite> ().localCorners [3].y));
		fondosize = new Vector2 ((windowBackground.GetComponent<UI2DSprite> ().localCorners [2].x-windowBackground.GetComponent<UI2DSprite> ().localCorners [1].x), (windowBackground.GetComponent<UI2DSprite> ().localCorners [1].y-windowBackground.GetComponent<UI2DSprite> ().localCorners [3].y));
		// Example: right edge 512, background 600 wide, button 100 wide gives 256 - 250 = 6.
		float x= (lowerright.x /2)-(fondosize.x - backbuttonsize.x ) /2;
		// Example: top 384, margen 10, height 200 gives 274, which puts a centre-pivoted
		// background's top edge margen below the panel top.
		float y= upperleft.y-margen-fondosize.y/2;
		float z = 0;
		windowBackground.transform.localPosition = new Vector3 (x, y, z);
	}

	public void UpdateForCurrentDevice(){
		// This is an exact float comparison, so any other ratio, such as 16:9, gets scale 1.
		if (aspectRatio == 4.0f / 3.0f) {
			// is an iPad
			windowObject1.localScale = new Vector3(0.7f,0.7f,0.7f);
			windowObject2.localScale = new Vector3(0.7f,0.7f,0.7f);
			windowObject3.localScale = new Vector3(0.7f,0.7f,0.7f);
		} else {
			// is an iPhone
			windowObject1.localScale = new Vector3(1.0f,1.0f,1.0f);
			windowObject2.localScale = new Vector3(1.0f,1.0f,1.0f);
			windowObject3.localScale = new Vector3(1.0f,1.0f,1.0f);
		}
	}

	public void ResetPenalizationArrowPositions()
	{
		// Uses the same 4:3 test, and the 0.7 arrow scale matches the window objects' scale in
		// that case.
		if (aspectRatio == 4.0f / 3.0f) {
			// iPad
			Debug.Log ("Is IPad");
			penalizationArrow1.localPosition = new Vector3(-253.0f, 461.0f, 0.0f);
			penalizationArrow1.localScale = new Vector3(0.7f,0.7f,0.7f);
			penalizationArrow2.localPosition = new Vector3(-59.0f, 461.0f, 0.0f);
			penalizationArrow2.localScale = new Vector3(0.7f,0.7f,0.7f);
			penalizationArrow3.localPosition = new Vector3(133.0f, 461.0f, 0.0f);
			penalizationArrow3.localScale = new Vector3(0.7f,0.7f,0.7f);
		} else {
			Debug.Log ("Is IPhone");
			//iPhone
			penalizationArrow1.localPosition = new Vector3(-364.2f, 366.9f, 0.0f);
			penalizationArrow1.localScale = new Vector3(1.0f,1.0f,1.0f);
			penalizationArrow2.localPosition = new Vector3(-77.9f, 366.9f, 0.0f);
			penalizationArrow2.localScale = new Vector3(1.0f,1.0f,1.0f);
			penalizationArrow3.localPosition = new Vector3(196.1f, 366.9f, 0.0f);
			penalizationArrow3.localScale = new Vector3(1.0f,1.0f,1.0f);
		}
	}
}
