/*
 * Clears the Animator's pending Hide trigger whenever EventManager raises OnActivated; OnDestroy
 * unsubscribes from that static event.
 */
using UnityEngine;

public class MapInitiator : MonoBehaviour 
{
	void Start()
	{
		enabled = true;
		EventManager.OnActivated += HandleOnActivated;
	}

	void HandleOnActivated ()
	{
		gameObject.GetComponent<Animator>().ResetTrigger("Hide");
	}

	void OnDestroy()
	{
		EventManager.OnActivated -= HandleOnActivated;
	}
}
