/*
 * Works like the plain curtain controller, but Opening also raises the open-curtain event with a
 * null argument.
 */
using UnityEngine;

public class CurtainFindingAnimatorController : AnimatorController
{
    public AudioClip openSound, closeSound;

    private void Opening()
    {
        EventManager.TriggerOnOpenCurtain(null);
        SoundManager.Instance.playSfx(openSound);
    }

    private void Closing()
    {
        SoundManager.Instance.playSfx(closeSound);
    }
}
