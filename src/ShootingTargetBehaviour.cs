/*
 * A tappable target. On start it plays an enter sound and loads a material chosen by side, and
 * while enabled it listens for finger-down input. A tap on this object raises the shoot event and
 * kills it with player credit. Die raises the target-destroyed event with a "ByPlayer" or
 * "SelfDestruct" context, which the cursor and spawn points read, then plays a sound and destroys
 * the object.
 */
using UnityEngine;
using System.Collections;

public class ShootingTargetBehaviour : MonoBehaviour
{
    public enum Side
    {
        Enemy,
        Friend
    }

    public Side side;
    public bool enableTapLabel;
    public AudioClip enterSound;
    public AudioClip dieSound;
    public AudioClip exitSound;

    public string materialPath = "ScD_Env_HouseTargets";
    public string material2Path = "ScD_Env_HouseTargets2";

    void Start ()
    {
        SoundManager.Instance.playSfx(enterSound);

        if (side == Side.Friend)
        {
			GetComponent<Renderer>().material = Resources.Load<Material>("Materials/" + materialPath);
        }
        else if (side == Side.Enemy)
        {
			GetComponent<Renderer>().material = Resources.Load<Material>("Materials/" + material2Path);
        }
    }

	void OnEnable()
	{
		InputManager.Instance.FingerDown += HandleTap;

	}

	void HandleTap (InputFingerEventArgs obj)
	{
		var touched = obj.fingerEvent.Selection;

		// Every target receives every tap, so each one ignores taps that selected a different
		// object.
		if(touched != gameObject)
		{
			return;
		}
		// if we touched this, we die!
		EventManager.TriggerOnShoot(null);
		Kill( true);

	}
	
	void OnDisable()
	{
		if (InputManager.Instance != null)
			InputManager.Instance.FingerDown -= HandleTap;
	}
    
    void OnDestroy()
    {
        if (InputManager.Instance != null)
            InputManager.Instance.FingerDown -= HandleTap;
    }

	public IEnumerator Die(bool byPlayer, float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        // During the wait the object may already have been destroyed, and Unity's overloaded
        // comparison then makes this equal null.
        if (this != null)
        {
            // The collider is disabled before the event so the target can no longer be selected.
            collider.enabled = false;
            EventManager.TriggerOnTargetDestroyed(new ShootingEventManagerArgs { sender = gameObject, target = this, context = byPlayer ? "ByPlayer" : "SelfDestruct" });
            if (byPlayer)
            {
                SoundManager.Instance.playSfx(dieSound);
            }
            else
            {
                SoundManager.Instance.playSfx(exitSound);
            }
            Destroy(gameObject);
        }else{
            Debug.LogError("WTF?? THIS == NULL!!");
        }
    }

	public void Kill(bool byPlayer = false)
	{
		if (gameObject == null)
			return;
        // Only enemies shot by the player raise the snack event at the target's position.
        if (byPlayer && side == Side.Enemy)
        {
            EventManager.TriggerOnSetSnack(transform.position, 1,true);
        }
		StartCoroutine(Die(byPlayer));
	}

	
}
