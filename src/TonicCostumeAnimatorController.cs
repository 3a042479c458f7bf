/*
 * Fades the face material's "_Blend" shader value from 0 to 1 once Hyde starts it, while still
 * running the base controller's Update.
 */
using UnityEngine;

public class TonicCostumeAnimatorController : CostumeAnimatorController 
{
	public Renderer faceRenderer;
	
	public float blendSpeed = 0.5f;
	private bool blending = false;
	private float totalBlend = 0.0f;
		
	 void Start ()
	{
		if (faceRenderer!=null)
		{
				faceRenderer.material.SetFloat("_Blend",totalBlend);
		}

	}
	
	private void Hyde()
	{
		if (faceRenderer!=null)
		{
			blending = true;
			totalBlend = 0.0f;
		}
	}
	
	void Update () {
		
		base.Update ();
		
		if (blending)
		{
			// With blendSpeed 0.5, the fade takes two seconds to reach 1.
			totalBlend = Mathf.Clamp(totalBlend+(Time.deltaTime*blendSpeed),0.0f,1.0f);
			faceRenderer.material.SetFloat("_Blend",totalBlend);
			// The fade stops once the clamped value reaches 1.
			blending = totalBlend<1.0f;
		}
		
	}
}
