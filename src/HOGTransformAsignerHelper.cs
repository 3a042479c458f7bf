/*
 * Unity calls Reset when the component is added or reset in the editor, and it then copies
 * HOGSceneObjects3's children's placement onto this object's own children.
 */
using UnityEngine;

public class HOGTransformAsignerHelper : MonoBehaviour {


	
	void Reset()
	{
		GameObject parent = GameObject.Find("HOGSceneObjects3");
		// Pairs children by index; the source needs at least this many children, and z becomes 0.
		for(int i=0;i<gameObject.transform.childCount;i++){


			gameObject.transform.GetChild(i).position = new Vector3(parent.transform.GetChild(i).position.x,parent.transform.GetChild(i).position.y,0f);
			gameObject.transform.GetChild(i).rotation = new Quaternion(parent.transform.GetChild(i).rotation.x,parent.transform.GetChild(i).rotation.y,parent.transform.GetChild(i).rotation.z,parent.transform.GetChild(i).rotation.w);
			gameObject.transform.GetChild(i).localScale = new Vector3(parent.transform.GetChild(i).localScale.x,parent.transform.GetChild(i).localScale.y,0f);

		}

	}
}
