/*
 * Loads the atlas texture matching the game's current language from Resources and builds a sprite
 * from a fixed region of it for the SpriteRenderer set in the inspector. Start picks the texture
 * through getTextureFromLanguage. CreateSprite then rescales the region, which is measured on an
 * atlas of originalAtlasSize, to the loaded texture's real size before creating the sprite.
 */
using UnityEngine;

public class TextureLocalizer : MonoBehaviour {


	public SpriteRenderer sprite;
	public Rect spriteRectOnAtlas;
	/// <summary>
	/// Size in pixels of the atlas that spriteRectOnAtlas was measured on; CreateSprite divides the
	/// loaded texture's size by it to get the scale factors.
	/// </summary>
	public Vector2 originalAtlasSize = new Vector2(1024f,2048f);
	public Vector2 pivot = new Vector2(0.5f,0.5f);

	public string englishAtlas = "LocalizedTextures/Eng_Game";
	public string spanishAtlas = "LocalizedTextures/Spa_Game";
	public string frenchAtlas = "LocalizedTextures/Fre_Game";
	public string italianAtlas = "LocalizedTextures/Ita_Game";
	public string germanAtlas = "LocalizedTextures/Ger_Game";
	public string ChineseAtlas = "LocalizedTextures/Chi_Game";
	
	// Use this for initialization
	void Start () {
		Texture2D currentTexture;
		getTextureFromLanguage(out currentTexture);
		if(currentTexture != null){
			CreateSprite(currentTexture);
		}
		else{
			Debug.LogError("Current Texture null");
		}
	}
	
	private void getTextureFromLanguage(out Texture2D currentTexture){
		switch (Singleton<GameManager>.Instance.Language)
		{
			case SystemLanguage.French:
				currentTexture = Resources.Load<Texture2D>(frenchAtlas);
				break;
			case SystemLanguage.Spanish:
				currentTexture = Resources.Load<Texture2D>(spanishAtlas);
				break;
			case SystemLanguage.Italian:
				currentTexture = Resources.Load<Texture2D>(italianAtlas);
				break;
			case SystemLanguage.German:
				currentTexture = Resources.Load<Texture2D>(germanAtlas);
				break;
			case SystemLanguage.Chinese:
				currentTexture = Resources.Load<Texture2D>(ChineseAtlas);
				break;
			case SystemLanguage.English:
			// Any language without its own case, English included, falls back to the English
			// atlas.
			default:
				currentTexture = Resources.Load<Texture2D>(englishAtlas);
				break;
		}
	}

	private void CreateSprite(Texture2D currentTexture){
		// Overwrites the field with the rect in the loaded texture's pixels. A 512x1024 texture
		// with the default 1024x2048 size gives factors of 0.5, so (100,200,64,64) becomes
		// (50,100,32,32), and the sprite gets 100 x 0.5 = 50 pixels per unit.
		spriteRectOnAtlas = new Rect(spriteRectOnAtlas.x * (currentTexture.width/originalAtlasSize.x),
		                             spriteRectOnAtlas.y * (currentTexture.height/originalAtlasSize.y),
		                             spriteRectOnAtlas.width * (currentTexture.width/originalAtlasSize.x),
		                             spriteRectOnAtlas.height * (currentTexture.height/originalAtlasSize.y));
		bool error = false;
		error = currentTexture.width < spriteRectOnAtlas.x + spriteRectOnAtlas.width;
		error = error || currentTexture.height < spriteRectOnAtlas.y + spriteRectOnAtlas.height;
		if(error){
			Debug.LogError("Sprite Rect dimensions out of texture");
		}
		else
			sprite.sprite = Sprite.Create(currentTexture,spriteRectOnAtlas,pivot,100 * (currentTexture.width/originalAtlasSize.x));
	}
}
