/*
 * Once Move is called, slides this object toward the target each frame; on arrival it stops its
 * named particle, raises MoveEnded and destroys itself one second later.
 */
using UnityEngine;

public class MoveParticle : MonoBehaviour
{
		public event System.Action MoveEnded;
		
		public float speed = 40f;
		
		public bool isMoving = false;
	
	private Vector3 from, to;
	
	public void Move(Vector3 _from, Vector3 _to)
	{
		from = _from;
		to = _to;
		
		isMoving = true;
	}
	
	private Transform myTransform;
	
	void Awake()
	{
			myTransform = this.transform;
	}
	
	void Update()
	{
			if(isMoving && ParticleManager.Instance != null)
			{
					// MoveTowards caps the step so the object never overshoots; speed is units per
					// second.
					myTransform.position = Vector3.MoveTowards(myTransform.position, to, Time.deltaTime * speed);
				
					if(Vector3.Distance(myTransform.position, to) < 0.01f)
					{
							ParticleManager.Instance.StopParticle(this.gameObject.name, 3f);
									
							// Clearing the flag keeps the arrival steps from repeating before
							// destruction.
							isMoving = false;
						
							if (MoveEnded != null)
							{
									MoveEnded();
							}

							Destroy(this.gameObject, 1f);
					}
			}
	}
}
