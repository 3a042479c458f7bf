/*
 * Moves this object with iTween toward LastPosition at Velocity after WaitToScroll, and keeps the
 * UIPanel clip offset in step on every tween update. A drag from an object with UIDragScrollView
 * stops the tween and swaps the drag subscription for a drag-end one, and drag-end restarts the
 * tween and swaps back. The two counters track how many of each subscription are live, so
 * OnDestroy can remove exactly those.
 */
using UnityEngine;
using System;
using System.Collections;

public class CreditsAutoScroll : MonoBehaviour {

	public float Velocity;
	public float WaitToScroll;
	public float LastPosition;

	Transform CachedTransform;
	GameObject CachedGameObject;
	UIPanel CachedPanel;

	Hashtable Hash;
	int UIDragCount;
	int UIDragEndCount;

	void HandleUIDragEnd (UIInputEventArgs obj)
	{
		InputManager.Instance.UIDrag += HandleUIDrag;
		InputManager.Instance.UIDragEnd -= HandleUIDragEnd;
		UIDragCount++;
		UIDragEndCount--;
		// Restarting with the same Hash means the WaitToScroll delay applies again before
		// scrolling resumes.
		iTween.MoveTo(CachedGameObject, Hash);
	}

	void HandleUIDrag (UIInputEventArgs obj)
	{
		// Drags from other senders are ignored and leave the subscriptions unchanged.
		if (!obj.sender.GetComponent<UIDragScrollView>())
			return;
		InputManager.Instance.UIDrag -= HandleUIDrag;
		InputManager.Instance.UIDragEnd += HandleUIDragEnd;
		UIDragCount--;
		UIDragEndCount++;
		iTween.StopByName(gameObject, "AutoScroll");
	}

	void Awake ()
	{
		CachedTransform = transform;
		CachedGameObject = gameObject;
		CachedPanel = GetComponent<UIPanel>();
		Hash = iTween.Hash(
			"name", "AutoScroll",
			"y", LastPosition,
			"speed", Velocity,
			"delay", WaitToScroll,
			"islocal", true,
			"easetype", iTween.EaseType.linear,
			"onupdate", (Action<System.Object>)((x) => {
				// The clip offset y is the negated local y, so at local y 120 it becomes -120.
				CachedPanel.clipOffset = new Vector2(CachedPanel.clipOffset.x, -transform.localPosition.y);
			}));
	}

	void Start ()
	{
		iTween.MoveTo(CachedGameObject, Hash);
		InputManager.Instance.UIDrag += HandleUIDrag;
		UIDragCount++;
	}

	void OnApplicationPause (bool pauseStatus) {
		if (!pauseStatus)
			transform.GetChild(0).collider.enabled = true;
	}

	void OnDestroy () {
		iTween.Stop(gameObject);
		if (InputManager.Instance)
		{
			for (int i = 0; i < UIDragCount; i++)
				InputManager.Instance.UIDrag -= HandleUIDrag;
			for (int i = 0; i < UIDragEndCount; i++)
				InputManager.Instance.UIDragEnd -= HandleUIDragEnd;
		}
	}
}
