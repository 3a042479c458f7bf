/*
 * Stores a costume's animation names and transform reference strings, plus its sibling animator
 * controller.
 */
using UnityEngine;

public class CostumeData : MonoBehaviour
{
    public string animName;
    public string triggerName;

    [HideInInspector]
    public CostumeAnimatorController animController;

    public string selbevelTransformRef = "CostumeSelbevelTransform"; 
    public string cameraTransformRef = "CostumeCameraTransform"; 
	
    /// <summary>
    /// Unity runs this in the editor on add or reset, filling the hidden field.
    /// </summary>
    private void Reset()
    {
        animController = GetComponent<CostumeAnimatorController>();
    }
}
