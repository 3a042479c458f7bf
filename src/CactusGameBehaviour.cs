/*
 * Drives one cactus in a pick-the-right-one game across three slots: 0 left, 1 center and 2 right.
 * Enter and Exit play the unfold and fold animations for the current slot. UpdateState marks the
 * cactus as moving (slot -1) until its own SplineMover reports arrival, then stores the
 * destination slot. SelectThis and Laugh turn it to the front, play a sound, and one second later
 * play the success or fail animation. SetAsHere marks whether this cactus is the one and shows its
 * face.
 */
using UnityEngine;
using System.Collections;

public class CactusGameBehaviour : MonoBehaviour {

    public int currentPosition = 1;
    private int movingTo = -1;
    private bool isThis;
    public bool IsThis { get { return isThis; } }
    public CactusNavigation navigation;
    public AnimatorController animController;
    public SplineMover mover;
    public GameObject face;
    public ParticleSystem dustParticles;
    Vector3 originalPosition;
    Quaternion originalRotation;
    public AudioClip showInSound;
    public AudioClip showOutSound;
    public AudioClip laughSound;
    public AudioClip angrySound;

    private void Awake()
    {
        // Captured once, so every later enable snaps the cactus back to its starting pose.
        originalPosition = transform.position;
        originalRotation = transform.rotation;
    }

    private void ResetTransform()
    {
        transform.position = originalPosition;
        transform.rotation = originalRotation;
    }

    private void OnEnable()
    {
        ResetTransform();
    }

    // Use this for initialization
    void Start () {
        SetAsHere(isThis);
    }

    public void SetAsHere(bool b)
    {
        isThis = b;
        face.SetActive(b);
    }
	 
	public void Enter()
	{
        Debug.Log(name + " tiene posicion " + currentPosition);
        // While moving, currentPosition is -1, so no deploy animation plays.
        if (currentPosition == 0)
        {
            Debug.Log(name + " lanza animacion Despliegue Izq");
            animController.myAnimator.Play("Despliegue Izq");
        }
        else if (currentPosition == 1)
        {
            Debug.Log(name + " lanza animacion Despliegue Centro");
            animController.myAnimator.Play("Despliegue Centro");
        }
        else if (currentPosition == 2)
        {
            Debug.Log(name + " lanza animacion Despliegue Der");
            animController.myAnimator.Play("Despliegue Der");
        }
    }
	 
	public void Show()
	{
        SoundManager.Instance.playSfx(showInSound);
        animController.DoAnimation("Show", "Giro a frente");
	}
	 
	public void Hide()
    {
        SoundManager.Instance.playSfx(showOutSound);
        animController.DoAnimation("Hide", "Giro a espaldas");
	}
	 
	/// <summary>
	/// Only the marked cactus reacts. The result tells the caller whether the pick was correct.
	/// </summary>
	public bool SelectThis()
	{
		if(isThis)
		{
			animController.DoAnimation("Show", "Giro a frente");
			SoundManager.Instance.playSfx(angrySound);
			StartCoroutine (DelayedSuccess());
		}
		return isThis;	
	}

	public void EmitDust()
	{
		dustParticles.Play(true);
	}

	public void StopDust()
	{
		dustParticles.Stop(true);
	}

	IEnumerator DelayedSuccess()
	{
		yield return new WaitForSeconds(1);
		animController.DoAnimation("Success", "Gruñido + Giro");
	}

	IEnumerator DelayedFail()
	{
		yield return new WaitForSeconds(1);
		animController.DoAnimation("Fail", "Carcajada + Giro");
	}
	 
	public void Laugh()
	{

		animController.DoAnimation("Show", "Giro a frente");
		SoundManager.Instance.playSfx(laughSound);
		StartCoroutine (DelayedFail());
	}
	 
	public void Exit()
	{
		if(currentPosition == 0)
			animController.DoAnimation("OutLeft", "Pliegue Izq");
		else if(currentPosition == 1)
			animController.DoAnimation("OutCenter", "Pliegue Centro");
		else if(currentPosition == 2)
			animController.DoAnimation("OutRight", "Pliegue Der");
		// Clears the mark and hides the face after folding.
		SetAsHere(false);
	} 
	 
	 public void UpdateState(int nextPosition)
	 {
		 movingTo = nextPosition;
		 // -1 marks the cactus as in transit until the arrival event arrives.
		 currentPosition = -1;
		 // Removing the handler before adding it keeps one subscription even when UpdateState is
		 // called repeatedly.
		 EventManager.OnSplineArrivedEnd -= HandleOnSplineArrivedEnd;
		 EventManager.OnSplineArrivedEnd += HandleOnSplineArrivedEnd;
	 }

	 void HandleOnSplineArrivedEnd (SplineEventArgs obj)
	 {
         // The event is shared by all movers, so only this cactus's own mover updates its slot.
         if (obj.mover == mover)
         {
             currentPosition = movingTo;
             Debug.Log("REACHED POSITION "+movingTo);
         }
	 }
}
