/*
 * Plays looping ambient clips through SoundManager, one configured group at a time. Start
 * validates every group, then starts each enabled group: a group with no clips only logs a
 * warning, a single clip either loops at once or runs DelayedSingleSound, and several clips run
 * ChangeAmbiental. Every fade is an iTween AudioTo on the source SoundManager reports for the
 * clip. playGroup is the flag shared between the coroutines and the public Play/Stop methods.
 * OnDestroy stops the coroutines, the tweens and any clip still playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AmbientalSounds : MonoBehaviour {
	[System.Serializable]
	public class AmbientalAudioGroup{ 
		public string Name;
		public AmbientalAudio[] Sounds;
		/// <summary>
		/// Range in seconds (x to y) between clip changes in multi-clip groups; a y below 1 in any
		/// group makes Start return.
		/// </summary>
		public Vector2 TimeToChange; 
		/// <summary>
		/// Random silence range for a single-clip group between plays, also waited after each clip
		/// while a multi-clip group is stopped.
		/// </summary>
		public Vector2 delay;
		/// <summary>
		/// A group that is false at Start gets no coroutine, so a later PlayAmbientalGroup on it
		/// only fades its clips in once.
		/// </summary>
		public bool playGroup = true;
	}
	
	[System.Serializable]
	public class AmbientalAudio{ 
		public AudioClip audio;
		[Range(0,1)]
		public float volume = 1;
		public float FadeTime = 1;
	}
	
	public AmbientalAudioGroup[] SoundGroups;
	
	// Use this for initialization
	void Start () {

	
		iTween.Init (this.gameObject);
		
		for(var i= 0; i < SoundGroups.Length; i++){
			if(SoundGroups[i].TimeToChange.y < 1){
				Debug.LogError("AmbientalSounds ERROR: Change the TimeToChange Parameters, Y can't be 0 or less.");
				return;
			}
		}
		foreach(AmbientalAudioGroup AGroup in SoundGroups){
			if (AGroup.playGroup) {
				switch(AGroup.Sounds.Length){
				case 0:
					Debug.LogWarning("Haven't Sounds in " + AGroup.Name);
					break;
				case 1:
					// A delay of (0,0) gives 0, so the clip starts looping at full volume with no
					// fade and no cycling.
					if(GetRandomDelay(AGroup.delay) > 0){
						StartCoroutine ( DelayedSingleSound(AGroup));
					}else{
						SoundManager.Instance.playSfx(AGroup.Sounds[0].audio, AGroup.Sounds[0].volume, true);
					}
					break;
				default:
					StartCoroutine ( ChangeAmbiental(AGroup));
					break;
				}
			}
		}
	}

	void OnDestroy () {
		StopAllCoroutines ();
		iTween.Stop (this.gameObject);
		foreach(AmbientalAudioGroup AGroup in SoundGroups){
			foreach(AmbientalAudio Aaudio in AGroup.Sounds){
				if(SoundManager.Instance != null  && SoundManager.Instance.SfxIsPlaying(Aaudio.audio)){
					SoundManager.Instance.getPlayingSfxSource(Aaudio.audio).Stop ();
				}
			}
		}
	}

	public void StopAmbientalGroup(string name){
		bool founded = false;
		foreach(AmbientalAudioGroup AGroup in SoundGroups){
			if (AGroup.Name == name){
				founded = true;
				AGroup.playGroup = false;
				foreach(AmbientalAudio audio in AGroup.Sounds){
					fadeOut(audio);
				}
			}
		}
		
		if(!founded)
			Debug.LogWarning("Ambiental Sound Name Not Found!");
	}

	public void PlayAmbientalGroup(string name){
		bool founded = false;
		foreach(AmbientalAudioGroup AGroup in SoundGroups){
			if (AGroup.Name == name){
				founded = true;
				AGroup.playGroup = true;
				foreach(AmbientalAudio audio in AGroup.Sounds){
					fadeIn(audio);
				}
			}
		}
		
		if(!founded)
			Debug.LogWarning("Ambiental Sound Name Not Found!");
	}

	public void StopAmbientalGroup(int index){
		if (SoundGroups.Length > index){
			SoundGroups[index].playGroup = false;
			foreach(AmbientalAudio audio in SoundGroups[index].Sounds){
				fadeOut(audio);
			}			
		}
		else
			Debug.LogWarning("Ambiental Sounds Index Not Found!");
	}

	public void PlayAmbientalGroup(int index){
		if (SoundGroups.Length > index){
				SoundGroups[index].playGroup = true;
			foreach(AmbientalAudio audio in SoundGroups[index].Sounds){
				fadeIn(audio);
			}
		}
		else
			Debug.LogWarning("Ambiental Sounds Index Not Found!");
	}

	IEnumerator DelayedSingleSound (AmbientalAudioGroup audio) {
		bool playing = true;
		// Alternates between fading in and waiting one clip length, and fading out and waiting a
		// random delay; while playGroup is false it stays in the fade-out branch.
		while(true){
			AmbientalAudio sound = audio.Sounds[0];
			if(audio.playGroup && playing){
				fadeIn(sound);
				yield return new WaitForSeconds(audio.Sounds[0].audio.length);
				playing = false;
			}else{
				fadeOut (sound);
				yield return new WaitForSeconds(GetRandomDelay(audio.delay));
				playing = true;
			}
		}
	}
	
	IEnumerator ChangeAmbiental (AmbientalAudioGroup audios){
		while(true){
			if(audios.playGroup){
				AmbientalAudio sound = GetRandomSound (audios.Sounds);
				foreach(AmbientalAudio audio in audios.Sounds){
					if(audio == sound)
					{
						fadeIn(sound);
					} else {
						fadeOut (audio);
					}
				}
				yield return new WaitForSeconds(Random.Range(audios.TimeToChange.x, audios.TimeToChange.y));
			}else{
				// While stopped, clips fade out one by one, each followed by a random delay plus
				// its fade time, before playGroup is read again.
				foreach(AmbientalAudio audio in audios.Sounds){
					fadeOut (audio);
					yield return new WaitForSeconds(GetRandomDelay(audios.delay));
					yield return new WaitForSeconds(audio.FadeTime);
				}
			}
		}
	}

	void fadeOut (AmbientalAudio audio) {

		// A clip that is not playing has nothing to fade; the tween lowers the volume to 0 but
		// leaves the source playing.
		if(!SoundManager.Instance.SfxIsPlaying(audio.audio))
				return;
		iTween.AudioTo(SoundManager.Instance.gameObject,iTween.Hash("name","AmbientalSoundFadeOut" + audio.audio.name,"audiosource", SoundManager.Instance.getPlayingSfxSource (audio.audio), "volume", 0, "pitch",1, "time", audio.FadeTime, "easetype", iTween.EaseType.linear,"loop",iTween.LoopType.none));
	}

	void fadeIn(AmbientalAudio audio) {
		// A clip that is not playing starts looping at volume 0 so the tween can raise it; while
		// SFX is muted it stays at 0.
		if(!SoundManager.Instance.SfxIsPlaying(audio.audio)){
			SoundManager.Instance.playSfx(audio.audio,0,true);
		}

		if(!SoundManager.Instance.IsSfxMuted()){
			iTween.AudioTo(SoundManager.Instance.gameObject,iTween.Hash("name","AmbientalSoundFadeIn" + audio.audio.name,"audiosource", SoundManager.Instance.getPlayingSfxSource (audio.audio), "volume", audio.volume, "pitch",1, "time", audio.FadeTime, "easetype", iTween.EaseType.linear,"loop",iTween.LoopType.none));
		}
	}
	
	AmbientalAudio GetRandomSound(AmbientalAudio[] audios) {
		Random.seed = (int)System.DateTime.Now.Ticks;
		// Integer Random.Range excludes its upper bound, so with 3 clips the index is 0, 1 or 2.
		return audios[Random.Range(0, audios.Length)];
	}
	
	float GetRandomDelay (Vector2 rango){
		Random.seed = (int)System.DateTime.Now.Ticks;
		return Random.Range(rango.x, rango.y);
	}
}
