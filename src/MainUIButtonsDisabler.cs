/*
 * Shows or hides this object's parent; Start caches that parent and must run before either method.
 */
using UnityEngine;

public class MainUIButtonsDisabler : MonoBehaviour 
{
	GameObject main;

	void Start()
	{
		main = gameObject.transform.parent.gameObject;
	}
	
	public void DisableMain()
	{
		main.SetActive(false);
	}

	public void EnableMain()
	{
		main.SetActive(true);
	}
}
