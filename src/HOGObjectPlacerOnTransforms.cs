/*
 * Unity calls Reset when the component is added or reset in the editor, and it then copies this
 * object's children's position, rotation and scale onto the scene object HOGSceneObjects4's
 * children.
 */
using UnityEngine;

public class HOGObjectPlacerOnTransforms : MonoBehaviour {




	void Reset()
	{
		GameObject parent = GameObject.Find("HOGSceneObjects4");
		
		GameObject currentParent =base.gameObject;

		// Children are paired by index, so both lists must share order and the target needs at
		// least this many children; position and scale have z set to 0.
		for(int i=0;i<base.gameObject.transform.childCount;i++){
			
			parent.transform.GetChild(i).position = new Vector3(currentParent.transform.GetChild(i).position.x,currentParent.transform.GetChild(i).position.y,0f);
			parent.transform.GetChild(i).rotation = new Quaternion(currentParent.transform.GetChild(i).rotation.x,currentParent.transform.GetChild(i).rotation.y,currentParent.transform.GetChild(i).rotation.z,currentParent.transform.GetChild(i).rotation.w);
			parent.transform.GetChild(i).localScale = new Vector3(currentParent.transform.GetChild(i).localScale.x,currentParent.transform.GetChild(i).localScale.y,0f);
		}
		
	}
}
