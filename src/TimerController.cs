/*
 * Counts currentTime each frame from a start value toward a target, in the direction StartTimer
 * picks, and shows it as a two-digit label. When changeColors is set, it also swaps a green and a
 * red sprite. Reaching or passing the target stops the timer and raises the timeout event.
 */
using UnityEngine;

public class TimerController : MonoBehaviour {

	public UILabel label;

	private float toTime;
	private float fromTime = 30.0f;
	private float currentTime;

	private bool isGreen = true;
	private bool increment;
	private bool counting;

	public UISprite greenSprite;
	public UISprite redSprite;
	public bool changeColors;

	#region UnityMethods

	void OnDisable () {
		StopTimer();
	}
	#endregion
	#region ownMethods

	public float CurrentTime { get { return currentTime;}}

	void Update (){
		if (!counting)
			return;

		if (increment)
		{
			currentTime += Time.deltaTime;
		}
		else
		{
			currentTime -= Time.deltaTime;
		}
		Refreshlabels ();
		UpdateColor (currentTime, toTime);

		// With from equal to to, increment is true and the first Update ends the timer at once.
		if (currentTime >= toTime && increment || currentTime <= toTime && !increment)
		{
			StopTimer ();
			EventManager.TriggerOnTimeOut (null);
		}
	}

	public void StartTimer (float from, float to)
	{
		fromTime = from;
		toTime = to;
		currentTime = from;
		if (from > to)
		{
			increment = false;
		}
		else
		{
			increment = true;
		}
		counting = true;	
		UpdateColor (from, to);
		Refreshlabels ();
	}

	private void UpdateColor (float current, float objective)
	{
		if (!changeColors)
			return;

		// The sprite stays green while the time is at least 10 seconds from the target; counting
		// from 30 to 0, red shows once currentTime drops below 10.
		isGreen = Mathf.Abs (current - objective) >= 10;
		if (greenSprite != null && redSprite != null)
		{
			greenSprite.gameObject.SetActive (isGreen);
			redSprite.gameObject.SetActive (!isGreen);
		}
	}

	public void StopTimer ()
	{
		Refreshlabels ();
		counting = false;
	}

	private void Refreshlabels ()
	{
		if (label.text == currentTime.ToString ("00"))
			return;
		label.text = currentTime.ToString ("00");
	}

	#endregion

}
