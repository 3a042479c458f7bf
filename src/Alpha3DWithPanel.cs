/*
 * Draws this mesh one sorting order above its parent UI panel and makes the mesh's material alpha
 * follow the panel's alpha every frame.
 */
using UnityEngine;

public class Alpha3DWithPanel : MonoBehaviour {
	MeshRenderer mesh;
	UIPanel panel;
	Material m;

	void Awake () {
		mesh =   GetComponent<MeshRenderer>();
		panel =   GetComponentInParent<UIPanel>();
		m = mesh.material;
	}

	void Start ()
	{
		mesh.sortingOrder = panel.sortingOrder+1;
	}

	void LateUpdate () {
		// Keeps the colour cached in Awake.
		mesh.material.color = new Color(m.color.r,m.color.g,m.color.b,panel.alpha);
	}
}
