/*
 * Turns a draggable knob into an on/off switch that mutes sound effects or music, as audioMute
 * selects. Start places the knob from the saved flag and subscribes to drags. Dragging moves the
 * knob horizontally within its bounds. Releasing reads which half it is in, applies the mute
 * through optionsController, then lets Update slide the knob to that end, with firstTime and timer
 * carrying the slide across frames.
 */
using UnityEngine;

public class SliderBoolean : MonoBehaviour 
{	
	private Transform Btn;
	private float leftBound;
	private float rightBound;
	private float middleBound;

	private Vector3 MousePos;

	private UI2DSprite spr;

	private bool isFree;
	private bool orientation;
	private float timer;

	private bool firstTime;

	public UIOptionsController optionsController;
	public AudioMute audioMute;

	void Awake()
	{
		spr = gameObject.GetComponent<UI2DSprite>();
		isFree = false;
		orientation = false;

		timer = 0;

		firstTime = true;
	}

	void Start()
	{
		Btn = gameObject.transform.GetChild(0);

		float spriteBtnSize = Btn.GetComponent<UISprite>().width;
		// Bounds limit the knob's centre to half its width in from each track edge, e.g. track
		// -100 to 100, knob 40: left -80, right 80, middle -80+100=20.
		leftBound = spr.localCorners[0].x + spriteBtnSize/2;
		rightBound = spr.localCorners[2].x - spriteBtnSize/2;
		middleBound = leftBound + Vector2.Distance(spr.localCorners[0], spr.localCorners[3])/2;

		// The knob starts on the side of this slider's own flag (audioMute names its key)
		if (DataManager.Instance.GetData(audioMute.ToString(), false))
		{
			// x is set in world space, then clamped to the bounds in local space.
			Btn.position = new Vector3(leftBound, Btn.position.y, Btn.position.z);
			Btn.localPosition = new Vector3(Mathf.Clamp(Btn.localPosition.x, leftBound, rightBound), Btn.localPosition.y, Btn.localPosition.z);
		}
		else
		{
			Btn.position = new Vector3(rightBound, Btn.position.y, Btn.position.z);
			Btn.localPosition = new Vector3(Mathf.Clamp(Btn.localPosition.x, leftBound, rightBound), Btn.localPosition.y, Btn.localPosition.z);
		}

		InputManager.Instance.UIDrag += HandleUIDrag;
		InputManager.Instance.UIDragEnd += HandleUIDragEnd;
	}

	void HandleUIDrag (UIInputEventArgs obj)
	{
		if(obj.sender == Btn.gameObject)
		{
			// The pointer's x, mapped through the UI camera, becomes the knob's world x before the
			// same local clamp.
			MousePos = UIController.Instance.UICamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			Btn.position = new Vector3(MousePos.x, Btn.position.y, Btn.position.z);
			Btn.localPosition = new Vector3(Mathf.Clamp(Btn.localPosition.x, leftBound, rightBound), Btn.localPosition.y, Btn.localPosition.z);
		}
	}

	void HandleUIDragEnd (UIInputEventArgs obj)
	{
		// Runs on every drag end, not only this knob's; a knob left of middleBound means muted,
		// otherwise unmuted.
		isFree = true;
		firstTime = true;
		orientation = GetSliderBool();

		if (audioMute == AudioMute.MuteSfx)
		{
			if(!orientation)
			{	// Mute
				optionsController.MuteSfx(true);
			}
			else
			{	// Unmute
				optionsController.MuteSfx(false);
			}
		}
		else if (audioMute == AudioMute.MuteMusic)
		{
			if(!orientation)
			{	// Mute
				optionsController.MuteMusic(true);
			}
			else
			{	// Unmute
				optionsController.MuteMusic(false);
			}
		}
	}

	void OnDestroy()
	{
		Unsubscriber();
	}

	private void Unsubscriber()
	{
		if (InputManager.Instance)
		{
			InputManager.Instance.UIDrag -= HandleUIDrag;
			InputManager.Instance.UIDragEnd -= HandleUIDragEnd;
		}
	}

	void Update()
	{
		if (isFree)
		{
			ButtonToASide(orientation);
		}
	}

	private void ButtonToASide(bool side) //true Derecha, false Izquierda
	{
		float perc;
		float time = 1; // Segundos que dura la animación

		if(firstTime)
		{
			if(GetSliderBool())
			{
				// The timer resumes from the knob's position, so only the remaining time is used:
				// at 75% heading right it starts at 0.75 s and ends after 0.25 s.
				timer = time * ButtonPositionPercentage()/100f;
			}
			else
			{
				// Heading left from 75%, the timer starts at 0.25 s.
				timer = time * (100 - ButtonPositionPercentage())/100f;
			}
			firstTime = false;
		}

		timer += Time.deltaTime;
		perc = timer/time;

		if(timer < time)
		{
			float a;
			if(side)
			{
				a = Mathf.Lerp(leftBound, rightBound, perc);
				Btn.localPosition = new Vector3(a, Btn.localPosition.y, Btn.localPosition.z);
			}
			else
			{
				a = Mathf.Lerp(rightBound, leftBound, perc);
				Btn.localPosition = new Vector3(a, Btn.localPosition.y, Btn.localPosition.z);
			}
		}
		else
		{
			// After one second the slide stops and the knob keeps its last lerped position.
			timer = 0;
			isFree = false;
		}
	}

	private float ButtonPositionPercentage()
	{
		float dis = Vector2.Distance(new Vector2(leftBound, 0), new Vector2(rightBound, 0)); 
		float dis2 = Vector2.Distance(new Vector2(leftBound, 0), new Vector2(Btn.localPosition.x, 0)); 

		// Knob distance from the left bound as a percent of the range, e.g. bounds -80 and 80,
		// knob at 40 gives 120*100/160 = 75.
		return dis2*100/dis;
	}

	public bool GetSliderBool()
	{
		if(Btn.localPosition.x < middleBound)
		{
			return false;
		}	
		return true;
	}
}
