/*
 * Plays a list of Animation players one after another as a cinematic: Start caps the frame rate at
 * 30 and activates the first player, then Update waits for the active one to stop playing,
 * deactivates it and activates the next, until the list runs out. PlayAnimation separately plays
 * one named clip on one named object and logs and returns on bad input.
 */
using UnityEngine;

public class CinematicDirector : MonoBehaviour {

	public Animation[] animationPlayers;
	
	bool Isplaying;
	int currentAnimationIndex;
	
	// Use this for initialization
	void Start () {
		Debug.Log("Start cinematic sequence. Setting Target Framerate");
		Application.targetFrameRate = 30;
		StartPlayingSequenceOfAnimationPlayers();
	}
	
	public void PlayAnimation(string objectAndAnimation)
	{
		// Expects "object, clip": "Door , Open" splits into two parts that are trimmed to "Door"
		// and "Open", while "a,b,c" gives three parts and is rejected.
		string[] splittedStrings = objectAndAnimation.Split(',');
		if(splittedStrings.Length != 2)
		{
			Debug.LogError("Mal formato para "+objectAndAnimation);
			return;
		}
		
		splittedStrings[0] = splittedStrings[0].Trim();
		splittedStrings[1] = splittedStrings[1].Trim();
		
		GameObject gameObject = GameObject.Find(splittedStrings[0]);
		if(gameObject == null)
		{
			Debug.LogError("Actor no encontrado: "+splittedStrings[0]+".");
			return;
		}
		
		AnimationClip clip = gameObject.animation.GetClip(splittedStrings[1]);
		if(clip == null)
		{
			Debug.LogError("Clip de animacion no encontrado: "+splittedStrings[1]+".");
			return;
		}
		
		Debug.Log("Playing "+splittedStrings[1]+" for actor: "+splittedStrings[0]);
		
		gameObject.animation.Play(splittedStrings[1]);
		
	}
	
	void StartPlayingSequenceOfAnimationPlayers()
	{
		// The list must hold at least one entry, because index 0 is used at once.
		currentAnimationIndex = 0;
		animationPlayers[currentAnimationIndex].gameObject.SetActive(true);
		Isplaying = true;
		Debug.Log("Start Playing "+animationPlayers[currentAnimationIndex].gameObject.name);
	}
	
	// Update is called once per frame
	void Update () {
		if(Isplaying == false)
			return;
		
		if(animationPlayers[currentAnimationIndex].isPlaying == false)
		{
			currentAnimationIndex++;
			// With three players the index goes 0, 1, 2, 3; at 3 the else branch deactivates
			// players[2] and stops checking.
			if(currentAnimationIndex < animationPlayers.Length)
			{
				animationPlayers[currentAnimationIndex - 1].gameObject.SetActive(false);
				animationPlayers[currentAnimationIndex].gameObject.SetActive(true);
				Debug.Log("Start Playing "+animationPlayers[currentAnimationIndex].gameObject.name);
			}
			else
			{
				animationPlayers[currentAnimationIndex - 1].gameObject.SetActive(false);
				Isplaying = false;
			}
		}
	}
}
