/*
 * Plays an open sound and a close sound in turn each time this object is clicked, flipping a flag
 * after every click. It subscribes to the shared UI click event in Start and unsubscribes in
 * OnDestroy.
 */
using UnityEngine;

public class UIPlayDouble : MonoBehaviour 
{
    public AudioClip openSound;
    public AudioClip closeSound;

	private bool open;

	[Range(0.0f, 1.0f)]
	public float volume = 1.0f;
	[Range(0.0f, 2.0f)]
	public float pitch  = 1.0f;


	void Awake()
	{
		open = false;
	}

	void Start () 
    {
        InputManager.Instance.UIClick += HandleUIClick;
    }
    void HandleUIClick(UIInputEventArgs obj)
    {
        // The click event reaches every subscriber, so ignore clicks meant for other objects.
        if (obj.sender != this.gameObject)
            return;

        if (!SoundManager.Instance.IsSfxMuted())
        {
            if (!open)
            {
                NGUITools.PlaySound(openSound, volume, pitch);
            }
            else
            {
                NGUITools.PlaySound(closeSound, volume, pitch);
            }
               
        }
		// The flag flips even while effects are muted, so the next sound still matches the open or
		// closed state.
		if (open) 
		{
			open = false;
		} else 
		{
			open = true;
		}
    }

    void OnDestroy()
    {
        if (InputManager.Instance)
        {
            InputManager.Instance.UIClick -= HandleUIClick;
        }
    }
}
