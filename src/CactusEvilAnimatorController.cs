/*
 * Derives from AnimatorController and adds only a private FaceAnim method, whose body is empty.
 */
using UnityEngine;

public class CactusEvilAnimatorController : AnimatorController {
	private void FaceAnim()
	{
	}
}
