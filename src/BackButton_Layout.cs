using UnityEngine;

public class BackButton_Layout : MonoBehaviour {

	public float margen;
	UIWidget sprite;
	public UIPanel panel;
	Vector2 spriteSize;
	Vector3 TopLeftCorner;
	Vector3 TopRightCorner;

	float posX;
	float posY;
	float posZ;
	
	void Awake ()
	{
		// Any panel assigned in the inspector is replaced by MainUI's.
		panel = GameObject.Find ("MainUI").GetComponent<UIPanel> ();
		sprite =  GetComponent<UIWidget>();
		Colocador();

		// Set after Colocador, so the placement used the earlier margen value.
		margen = 40f;
	}

	void Colocador (){
		
		TopLeftCorner = panel.localCorners [1];
		TopRightCorner = panel.localCorners [2];

		// NGUI corners: bottom-left, top-left, top-right, bottom-right.
		spriteSize = new Vector2 (sprite.localCorners [2].x - sprite.localCorners [1].x, sprite.localCorners [1].y-sprite.localCorners [3].y);

		// E.g. corner (-640,360), margen 40, 80x60 sprite gives (-560,290).
		posX = TopLeftCorner.x + margen + (spriteSize.x * 0.5f); //mueve la mitad de la barra a a la derecha + margen derecho
		posY = TopLeftCorner.y - margen -(spriteSize.y * 0.5f); //mueve píxeles hacía abajo menos la mitad de lo que miden las barras
		posZ = 0;
		
		transform.localPosition = new Vector3(posX,posY,posZ);
	}

}
