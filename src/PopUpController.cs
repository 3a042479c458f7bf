/*
 * Plays a pop-up's entry animation and sounds when enabled and sets an optional reward text. DoOut
 * starts the exit animation through DoAnimation, and when that animation reports finishing, the
 * pop-up raises the closed event and deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class PopUpController : AnimatorController
{
    public AudioClip OnEnableSound;
    public AudioClip[] delayedSounds;

    public string triggerOut = "Win_Out";
    public string animOut = "Win_Out";
    public string startAnim = "Win_In";

    public UILabel rewardLabel;

    void OnEnable()
    {
        if (OnEnableSound != null)
        {
            SoundManager.Instance.playSfx(OnEnableSound);
        }
		myAnimator.Play(startAnim);
        // One delayed clip is picked at random and played a second later; delayedSounds must be
        // non-empty or the index fails.
        StartCoroutine(PlayDelayedSound(delayedSounds[Random.Range(0, delayedSounds.Length)]));
    }

    public void DoIn(string reward = null)
    {
        if (rewardLabel == null)
        {
            Debug.LogError("!!!! Este prefab no tiene reward label");
        }
        if(reward != null) rewardLabel.text = reward;
    }

    IEnumerator PlayDelayedSound(AudioClip sound)
    {
        yield return new WaitForSeconds(1);
        if (sound != null)
        {
            SoundManager.Instance.playSfx(sound);
        }
        else
        {
            Debug.LogError("SONIDO NULL");
        }
    }

    public void DoOut()
    {
        DoAnimation(triggerOut, animOut);
    }

    public void AnimationFinished(string animationName)
    {
        // Only the name matching animOut closes the pop-up; any other finished animation is
        // ignored.
        if(animationName == animOut)
        {
            Debug.Log("Lanzando event closed");
            EventManager.TriggerOnPopUpClosed(null);
            Debug.Log("Desactivo este objeto");
            gameObject.SetActive(false);
        }
    }
}
