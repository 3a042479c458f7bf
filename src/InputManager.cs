using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The input hub. World touches come from FingerGestures recognizers on this object (tap, drag,
/// finger down), raycast through the cameras given to AddNewCameraForRaycast (Camera.main while
/// there is none), and are raised only while touches are enabled. NGUI events arrive from
/// UIEventsLauncher through the UIOn* methods and are always raised.
/// </summary>
public class InputManager : Singleton<InputManager>
{
	public event Action<InputEventArgs> Tap;
	public event Action<InputEventArgs> Drag;
	public event Action<InputFingerEventArgs> FingerDown;
	public event Action<TouchesEnabledEventArgs> ToggleTouchesEnabled;

	public event Action<UIInputEventArgs> UIClick;
	public event Action<UIInputEventArgs> UIPress;
	public event Action<UIInputEventArgs> UIDrag;
	public event Action<UIInputEventArgs> UIDragEnd;
	public event Action<UIInputEventArgs> UIDrop;

	public bool isEnableTouches = true;

	private ScreenRaycaster raycaster;
	private List<Camera> cameras = new List<Camera>();

	void Awake()
	{
		raycaster = gameObject.AddComponent<ScreenRaycaster>();

		TapRecognizer tap = gameObject.AddComponent<TapRecognizer>();
		tap.Raycaster = raycaster;
		tap.UseSendMessage = false;
		tap.OnGesture += HandleTap;

		DragRecognizer drag = gameObject.AddComponent<DragRecognizer>();
		drag.Raycaster = raycaster;
		drag.UseSendMessage = false;
		drag.OnGesture += HandleDrag;

		FingerDownDetector fingerDown = gameObject.AddComponent<FingerDownDetector>();
		fingerDown.Raycaster = raycaster;
		fingerDown.OnFingerDown += HandleFingerDown;
	}

	/// <summary>
	/// Adds a camera to raycast world touches through. Cameras destroyed with their scene are
	/// dropped here.
	/// </summary>
	public void AddNewCameraForRaycast(Camera cam)
	{
		cameras.RemoveAll(c => c == null);
		if (cam != null && !cameras.Contains(cam))
			cameras.Add(cam);
		raycaster.Cameras = cameras.ToArray();
	}

	void OnLevelWasLoaded(int level)
	{
		cameras.RemoveAll(c => c == null);
		raycaster.Cameras = cameras.ToArray();
	}

	public void EnableTouches(bool enable)
	{
		isEnableTouches = enable;
		if (ToggleTouchesEnabled != null)
			ToggleTouchesEnabled(new TouchesEnabledEventArgs(enable));
	}

	#region gestures
	void HandleTap(TapGesture gesture)
	{
		if (isEnableTouches && Tap != null)
			Tap(new InputEventArgs(gesture));
	}

	void HandleDrag(DragGesture gesture)
	{
		if (isEnableTouches && Drag != null)
			Drag(new InputEventArgs(gesture));
	}

	void HandleFingerDown(FingerDownEvent fingerEvent)
	{
		if (isEnableTouches && FingerDown != null)
			FingerDown(new InputFingerEventArgs(fingerEvent));
	}
	#endregion

	#region UI (called by UIEventsLauncher)
	public void UIOnClick(UIInputEventArgs args)
	{
		if (UIClick != null)
			UIClick(args);
	}

	// No one listens to double clicks or to a press ending without a drag.
	public void UIOnDoubleClick(UIInputEventArgs args)
	{
	}

	public void UIOnPress(UIInputEventArgs args)
	{
		if (UIPress != null)
			UIPress(args);
	}

	public void UIOnPressEnded(UIInputEventArgs args)
	{
	}

	public void UIOnDrag(UIInputEventArgs args)
	{
		if (UIDrag != null)
			UIDrag(args);
	}

	public void UIOnDragEnd(UIInputEventArgs args)
	{
		if (UIDragEnd != null)
			UIDragEnd(args);
	}

	public void UIOnDrop(UIInputEventArgs args)
	{
		if (UIDrop != null)
			UIDrop(args);
	}
	#endregion
}
