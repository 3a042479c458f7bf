using UnityEngine;

/// <summary>
/// Keeps a 2D UI element drawn over a 3D object, forming a link between the 2D and 3D worlds.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Render Over Object")]
public class RenderOverObject : MonoBehaviour
{

	public Transform followedObject;			// The 3D object the UI sprite should be drawn over.
	public Camera objectCamera;					// The camera that has the 3D object in sight and can see it.
	public Camera myCamera;                     // The camera that will render this game object.  We assume this to be a second camera in the scene that only draws the UI.
	protected Transform myTransform;            // A cached version of transform.
	public Vector3 screenOffset;                // Determines the offset from the object's origin. Be aware, offset is in screen ratios, not actual screen coordinates.
	public UISprite uiSprite;
    
    private Vector3 objectScreenCoords;         // Variable to hold object's screen position, relevant to objectCamera's position.

	void Start ()
	{
		myTransform = transform;
		uiSprite.enabled = false;
	}
    
    void Reset ()
    {
        screenOffset = new Vector3(0.0f, -0.1f, 0.0f);
    }

	void Update () 
	{
		if(followedObject != null && objectCamera != null && myCamera != null)
		{
			uiSprite.enabled = true;
			objectScreenCoords = objectCamera.WorldToScreenPoint(followedObject.position);
			// The offset is a fraction of screen height, so -0.1 on a 1000-pixel screen moves it
			// 100 pixels down.
			myTransform.position = myCamera.ScreenToWorldPoint(objectScreenCoords + screenOffset * Screen.height);
			// Fixes local depth at 20 so the sprite sits at a constant layer regardless of camera
			// distance.
			myTransform.localPosition = new Vector3(myTransform.localPosition.x, myTransform.localPosition.y, 20f);
		}
		else
		{
			// Missing references deactivate the object, and it does not reactivate itself.
			gameObject.SetActive(false);
		}
	}
	
	void OnDisable()
	{
		uiSprite.enabled = false;
	}
}
