/*
 * Places five HUD buttons against the panel's corners once at start, margen units in from the
 * edges.
 */
using UnityEngine;

public class MainUI_HUD_Layout : MonoBehaviour
{
	public float margen = 40.0f;

	private Transform infoBtn;
	private Transform youtubeBtn;
	private Transform missionsBtn;
	private Transform snackBtn;
	private Transform cameraBtn;

	void Awake()
	{
		PetLevelMenuController ui = GetComponent<PetLevelMenuController>();
		infoBtn = ui.InfoBtn.transform;
		youtubeBtn = ui.YoutubeBtn.transform;
		missionsBtn = ui.MissionsBtn.transform;
		snackBtn = ui.SnackBtn.transform;
		cameraBtn = ui.CameraBtn.transform;
	}

	void Start()
	{
		Colocador();
	}

	void Colocador()
	{
		UIPanel pan = gameObject.GetComponent<UIPanel>();
		
		Vector2 spriteSize;
		Vector3 c1 = pan.localCorners[1];
		Vector3 c2 = pan.localCorners[2];
		Vector3 c3 = pan.localCorners[3];
		
		// Every button is assumed to share the info button's sprite size: width is right minus
		// left corner, height is top minus bottom.
		spriteSize = new Vector2(
			infoBtn.GetComponent<UISprite>().localCorners[2].x - infoBtn.GetComponent<UISprite>().localCorners[1].x,
			infoBtn.GetComponent<UISprite>().localCorners[1].y - infoBtn.GetComponent<UISprite>().localCorners[3].y
		);
		
		float x, y;
		float rZ = 0.0f;
		
		// Top row centre sits a margin plus half a sprite below the top edge, e.g. top 384, margen
		// 40, height 80 gives 304.
		y = c1.y - margen - spriteSize.y/2.0f;
		
		x = c1.x + margen + spriteSize.x/2f;
		infoBtn.localPosition = new Vector3(x, y, rZ);
		
		// Snack sits one sprite width plus a margin right of info; missions mirrors this left of
		// youtube.
		x = infoBtn.localPosition.x + spriteSize.x/2f + margen + spriteSize.x/2f;
		snackBtn.localPosition = new Vector3(x, y, rZ);
		
		x = c2.x - margen - spriteSize.x/2f;
		youtubeBtn.localPosition = new Vector3(x, y, rZ);
		
		x = youtubeBtn.localPosition.x - spriteSize.x/2f - margen - spriteSize.x/2f;
		missionsBtn.localPosition = new Vector3(x, y, rZ);
		
		// Camera goes into the bottom-right corner, corner 3.
		x = c3.x - margen - spriteSize.x/2f;
		y = c3.y + margen + spriteSize.y/2f;
		cameraBtn.localPosition = new Vector3(x, y, rZ);
	}
}
