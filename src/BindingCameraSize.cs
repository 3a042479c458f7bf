/*
 * Every frame, copies the bound camera's orthographic size and position onto this object's own
 * camera.
 */
using UnityEngine;

public class BindingCameraSize : MonoBehaviour
{
		public Camera CameraBinding;
	
	private Camera myCamera;
	
	void Awake()
	{
			myCamera = this.camera;
	}
	
	void Update()
	{
			myCamera.orthographicSize = CameraBinding.orthographicSize;
			
			myCamera.transform.position = CameraBinding.transform.position;
	}
}
