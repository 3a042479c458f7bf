/*
 * Adds curtain sounds to the animator wrapper: Opening plays openSound, and Closing plays
 * closeSound.
 */
using UnityEngine;

public class CurtainAnimatorController : AnimatorController
{
    public AudioClip openSound, closeSound;

    private void Opening()
    {
        SoundManager.Instance.playSfx(openSound);
    }

    private void Closing()
    {
        SoundManager.Instance.playSfx(closeSound);
    }
}
