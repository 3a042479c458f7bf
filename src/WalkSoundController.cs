/*
 * Plays a footstep each time this foot's trigger enters the collider tagged Floor. It picks run
 * clips when the Animator's Speed parameter exceeds RunSpeed and walk clips otherwise, and stays
 * silent while SFX is muted.
 */
using System;
using UnityEngine;

public class WalkSoundController : MonoBehaviour {

    public float RunSpeed;

    public AudioClip[] WalkSounds;
    public AudioClip[] RunSounds;

    private Animator animator;
    private Collider Ground;
    private AudioSource audio;


    private void Start () {
        animator = SelbevelCollidersReference.Instance.GetComponent<Animator>();
        Ground = GameObject.FindWithTag("Floor").GetComponent<Collider>();
        audio = GetComponent<AudioSource>();
    }


    private void OnTriggerEnter (Collider other)
    {
        if (!other.Equals(Ground)) return;
        
        // A speed exactly equal to RunSpeed selects the walk sounds.
        audio.clip = GetAudioClip(animator.GetFloat(Animator.StringToHash("Speed")) > RunSpeed ? RunSounds : WalkSounds);
 
        if (!SoundManager.Instance.IsSfxMuted()) audio.Play();
    }

    private AudioClip GetAudioClip (AudioClip[] AudioClips)
    {
        UnityEngine.Random.seed = (int)DateTime.Now.Ticks;

        // The int overload of Random.Range excludes its maximum, so the index runs from 0 to
        // Length - 1. An empty array throws an index exception.
        return AudioClips[UnityEngine.Random.Range(0, AudioClips.Length)];
    }
}
