using UnityEngine;

public class ViewDrag : MonoBehaviour {
	Vector3 hit_position = Vector3.zero;
	Vector3 current_position = Vector3.zero;
	Vector3 camera_position = Vector3.zero;
		
	
	float z;
	
	void Start () {
	
	}
	
	void Update () {
		// Anchors the drag: the press point and camera position are stored once, and every later
		// frame measures from them.
		if(Input.GetMouseButtonDown(0)) {
			hit_position = Input.mousePosition;
			camera_position = transform.position;
		}
		// Runs on the press frame too, when the offset is zero and the camera stays put.
		if(Input.GetMouseButton(0)){
			current_position = Input.mousePosition;
			LeftMouseDrag();
		}	
	}
	
	void LeftMouseDrag(){	
 		// From the Unity3D docs: "The z position is 
 		// in world units from the camera."  In my case I'm using the y axis as height
		// with my camera facing back down the y axis.  You can ignore this when the camera is orthograhic.

		current_position.z = hit_position.z = camera_position.y;
		
		// Get direction of movement.  (Note: Don't normalize, the magnitude of change is going to be 
		// Proportional to the movement of the mouse.)
		Vector3 distance = Camera.main.ScreenToWorldPoint(current_position) - Camera.main.ScreenToWorldPoint(hit_position);
		
		// Invert direction of that movement.  (We want to move the camera towards 
		// the cursor as if we were dragging the world.)
		distance *= -1;
		
		// Apply directional change to position.
		Vector3 position = camera_position + distance;
		
		// Set position.
		transform.position = position;
	}
	
}
