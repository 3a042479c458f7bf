/*
 * Places this sprite at the top-right of the MainUI panel, inset by margen from its right and top
 * edges; Awake forces margen to 40 before placing.
 */
using UnityEngine;

public class TimeButton_Layout : MonoBehaviour {

	public float margen;

	// Use this for initialization
	void Awake () {
		margen = 40f;
		Colocador();
	}

	private void Colocador(){
		UIPanel parentPanel = GameObject.Find("MainUI").GetComponent<UIPanel>();
		Vector2 dimensions;		
		Vector3 cornerTL = parentPanel.localCorners[1];
		Vector3 cornerBR = parentPanel.localCorners[2];
		dimensions = new Vector2( gameObject.GetComponent<UISprite>().localCorners[2].x - gameObject.GetComponent<UISprite>().localCorners[1].x,					                         gameObject.GetComponent<UISprite>().localCorners[1].y - gameObject.GetComponent<UISprite>().localCorners[3].y);
		// With a panel right edge of 480 and a sprite width of 100, the centre x is 480 - 40 - 50
		// = 390.
		float posx = cornerBR.x - margen - (dimensions.x/2);
		float posy = cornerTL.y - margen - (dimensions.y/2);
		float posz = 0f;		
		gameObject.transform.localPosition = new Vector3(posx,posy,posz);	
	}
}
