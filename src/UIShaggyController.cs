using UnityEngine;
using System;

/// <summary>
/// The guide who speaks the tutorial messages, a child of the MessageManager prefab. He slides in
/// and out with his Animator's "Show" and "Hide" triggers; the animations end with the events
/// ShowEnded and HideEnded, which tell MessageManager through shaggyShowed and shaggyHided.
/// </summary>
public class UIShaggyController : MonoBehaviour {

	public UILabel messageLabel;
	public bool isShowed;

	public event Action shaggyShowed;
	public event Action shaggyHided;

	private Animator animator;

	void Awake() {
		animator = GetComponent<Animator>();
		if(messageLabel == null) messageLabel = GetComponentInChildren<UILabel>();
	}

	public void ShowShaggy() {
		animator.SetTrigger("Show");
	}

	public void HideShaggy() {
		animator.SetTrigger("Hide");
	}

	// A tap while he is still coming in has no message to show yet.
	public void ShowMessage(MessageClass message) {
		if(message == null) return;
		messageLabel.text = message.MessageText;
	}

	// Animation event at the end of the show animation.
	void ShowEnded() {
		isShowed = true;
		if(shaggyShowed != null) shaggyShowed();
	}

	// Animation event at the end of the hide animation.
	void HideEnded() {
		isShowed = false;
		messageLabel.text = string.Empty;
		if(shaggyHided != null) shaggyHided();
	}
}
