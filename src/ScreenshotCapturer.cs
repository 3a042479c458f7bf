/*
 * Captures photos from the Main Camera when this object is clicked through InputManager's UIClick
 * event. TakePhoto enforces a half-second cooldown, turns off touches and the collider, shows the
 * flash, plays a sound, and asks SelbevelUtils to run TakePhotoDelayerRoutine after 0.25 seconds.
 * That starts a coroutine which waits for the end of the frame and writes a full PNG and a
 * 180-pixel-wide thumbnail into the Selbevel-Doo folder under persistentDataPath. It then hides
 * the flash and restores input and the collider.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public class ScreenShotCapturer : MonoBehaviour
{
	public GameObject flash;
	private string path;
	private Texture2D screenShot;
	private int maxScreens = 50;

	private UI2DSprite spr;
	public AudioClip flashSound;

	private Camera cameraToPost;
	protected float initTime, realTime;
	/// <summary>
	/// Set when a photo starts; only TakePhoto clears it, once 0.5 s have passed since initTime.
	/// </summary>
	protected bool onCooldown;
	protected BoxCollider col;
	
	protected float tempWeight;
	
	void Awake()
	{
		if (!cameraToPost)
			cameraToPost = GameObject.Find("Main Camera").GetComponent<Camera>();
		
		initTime = 0;
		realTime = 0;
		onCooldown = false;
		
		col = GetComponent<BoxCollider>();
		
		// Every saved file goes into this folder; CreateDirectory does nothing if the folder
		// already exists.
		Directory.CreateDirectory(Application.persistentDataPath + "/Selbevel-Doo/");
		
		InputManager.Instance.UIClick += HandleUIClick;
	}
	void OnDestroy()
	{
		Unsubscriber();
	}
	void Unsubscriber()
	{
		if (InputManager.Instance)
			InputManager.Instance.UIClick -= HandleUIClick;
		
		if (SelbevelUtils.Instance) {
		}
	}
	void HandleUIClick (UIInputEventArgs obj)
	{
		if (obj.sender == gameObject) {
			TakePhoto();
		}
	}

    /// <summary>
    /// The camera renders into a temporary texture that is 75% of the screen height and 75% of the
    /// screen width times the viewport width, so 1920x1080 with a rect width of 1 gives 1440x810.
    /// Both targetTexture and the active render texture are reset before it is destroyed.
    /// </summary>
    void TakeScreenshot() {
		EventManager.TriggerOnPhotoTaken();
		RenderTexture.active = cameraToPost.targetTexture;
		int widthScreenshotTexture = Mathf.FloorToInt(Screen.width * 0.75f * cameraToPost.rect.width);
        int heightScreenshotTexture = Mathf.FloorToInt(Screen.height*0.75f);
		RenderTexture screenshotTexture = new RenderTexture(widthScreenshotTexture, heightScreenshotTexture, 24);
		Texture2D screenShot = new Texture2D(widthScreenshotTexture, heightScreenshotTexture, TextureFormat.RGB24, false);
		
		cameraToPost.targetTexture = screenshotTexture;
		
		cameraToPost.Render();
		
		RenderTexture.active = screenshotTexture;
		// ReadPixels copies from the active render texture, which is why active is switched to the
		// temporary one first.
		screenShot.ReadPixels(new Rect(0,0,widthScreenshotTexture,heightScreenshotTexture),0, 0, false);
		screenShot.Apply();
		
		cameraToPost.targetTexture = null;
		RenderTexture.active = null; 
		
		Destroy(screenshotTexture);
		
		byte[] bytes = screenShot.EncodeToPNG();
		string fileName = CreateFileName();
		path = Application.persistentDataPath + "/" + "Selbevel-Doo" + "/" + fileName;
		
		// Write failures are logged, not thrown, so the coroutine still takes the thumbnail and
		// restores input.
		try
		{
			File.WriteAllBytes(path, bytes);
		}
		catch (DirectoryNotFoundException error)
		{
			Debug.LogError("ERROR: DirectoryNotFoundException: " + error);
		}
		catch (System.Exception error)
		{
			Debug.LogError("ERROR: Exception: " + error);
		}

	}
	
	/// <summary>
	/// Follows the same render-and-save steps at a fixed width of 180, with the height scaled by
	/// the screen aspect: 1920x1080 gives 0.5625, so the thumbnail is 180x101 after truncation.
	/// </summary>
	void TakeThumbnail()
	{
		// Set up textures
		RenderTexture.active = cameraToPost.targetTexture;

		float aspect = (float)Screen.height / (float)Screen.width;

		float widthScreenshotTexture = 180;
		float heightScreenshotTexture = widthScreenshotTexture * aspect;

		int width = (int)(widthScreenshotTexture);
		int height = (int)(heightScreenshotTexture);
		
		RenderTexture screenshotTexture =  new RenderTexture(width, height, 24);
		Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
		
		// Render to texture
		cameraToPost.targetTexture = screenshotTexture;
		
		cameraToPost.Render();
		
		// Read pixels
		RenderTexture.active = screenshotTexture;
		screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
		screenShot.Apply();
		
		// Clean up
		cameraToPost.targetTexture = null;
		RenderTexture.active = null; 
		
		Destroy(screenshotTexture);
		
		byte[] bytes = screenShot.EncodeToPNG();
		string fileName = CreateThumbnailFileName();
		path = Application.persistentDataPath + "/" + "Selbevel-Doo" + "/" + fileName;

		try
		{
			File.WriteAllBytes(path, bytes);
		}
		catch (DirectoryNotFoundException error)
		{
			Debug.LogError("ERROR: DirectoryNotFoundException: " + error);
		}
		catch (ArgumentException error)
		{
			Debug.LogError("ERROR: ArgumentException: " + error);
		}
		catch (IOException error)
		{
			Debug.LogError("ERROR: IOException: " + error);
		}
		catch (UnauthorizedAccessException error)
		{
			Debug.LogError("ERROR: UnauthorizedAccessException: " + error);
		}
		catch (NotSupportedException error)
		{
			Debug.LogError("ERROR: NotSupportedException: " + error);
		}
		catch (System.Exception error)
		{
			Debug.LogError("ERROR: Exception: " + error);
		}
	}
	
	/// <summary>
	/// Renders the camera at full screen size and turns the result into a sprite with a bottom-left
	/// pivot. It also creates an instance of the instantPrint UI prefab and destroys it after 1.67
	/// seconds.
	/// </summary>
	void InstantPrint()
	{
		float aspect = (float)Screen.height / (float)Screen.width;
		
		float widthScreenshotTexture = Screen.width * 0.5f;
		float heightScreenshotTexture = widthScreenshotTexture * aspect;
		
		int width = Screen.width;
		int height = Screen.height;
		
		RenderTexture screenshotTexture =  new RenderTexture(width, height, 24);
		Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
		
		GameObject print = UIReferences.LoadUI(UIReferences.instantPrint);
		UI2DSprite spr = print.GetComponent<UI2DSprite>();
		
		print = Instantiate(print) as GameObject;
		spr.SetDimensions(Screen.width, Screen.height);
		
		Rect rect = new Rect(0f, 0f,  width,  height);
		
		// Render to texture
		cameraToPost.targetTexture = screenshotTexture;
		
		cameraToPost.Render();
		
		// Read pixels
		RenderTexture.active = screenshotTexture;
		screenShot.ReadPixels(rect, 0, 0, false);
		screenShot.Apply();
		
		// Clean up
		cameraToPost.targetTexture = null;
		RenderTexture.active = null; 
		
		Destroy(screenshotTexture);
		
		Sprite newSprite = Sprite.Create(screenShot, rect, Vector2.zero);
		spr.sprite2D = newSprite;
		
		Destroy(print, 1.67f);
		screenShot = null;
		Destroy(screenShot, 1.67f);
		newSprite =  null;
		Destroy(newSprite, 1.67f);
	}
	
	/// <summary>
	/// Probes ScreenShot0.png, ScreenShot1.png and so on until a name is free, then returns that
	/// bare name for callers to join to the folder. With 0 and 1 present it returns
	/// ScreenShot2.png; a deleted lower number is reused.
	/// </summary>
	string CreateFileName()
	{
		int i = 0;
		string fileName = Application.persistentDataPath + "/"+ "Selbevel-Doo" + "/ScreenShot" + i + ".png";

		while (true) {
			if (File.Exists(fileName)) {
				i++;
				fileName = Application.persistentDataPath + "/"+ "Selbevel-Doo" + "/ScreenShot" + i + ".png";
			}else{
				fileName = "ScreenShot" + i + ".png";
				break;
			}
		}
		return fileName;
	}
	
	/// <summary>
	/// Runs the same search for ThumbnailN.png, with a counter separate from the screenshots.
	/// </summary>
	string CreateThumbnailFileName()
	{
		int i = 0;
		string fileName = Application.persistentDataPath + "/"+ "Selbevel-Doo" + "/Thumbnail" + i + ".png";
		
		while (true) {
			if (File.Exists(fileName)) {
				i++;
				fileName = Application.persistentDataPath + "/"+ "Selbevel-Doo" + "/Thumbnail" + i + ".png";
			}else{
				fileName = "Thumbnail" + i + ".png";
				break;
			}
		}
		return fileName;
	}

	/// <summary>
	/// A photo accepted at 10.0 s makes clicks do nothing until Time.time reaches 10.5.
	/// </summary>
	public void TakePhoto()
	{
		float cdTime = 0.5f;

		realTime = Time.time;
		if (realTime >= initTime + cdTime)
		{
			onCooldown = false;
			col.enabled = true;
		}
		
		if (!onCooldown) {
            // The capture is deferred by 0.25 s, and the collider and touches stay off meanwhile
            // so no second click is taken.
            SelbevelUtils.Instance.Invoke(this, new Task(TakePhotoDelayerRoutine), 0.25f);
			initTime = Time.time;
			onCooldown = true;
			col.enabled = false;
			
			InputManager.Instance.EnableTouches(false);


			flash.SetActive(true);
			
			SoundManager.Instance.playSfx(flashSound);
		}
	}

    void TakePhotoDelayerRoutine()
    {
        StartCoroutine(TakePhotoDelayer());
    }

    IEnumerator TakePhotoDelayer() {
        yield return new WaitForEndOfFrame();
        TakeScreenshot();
        TakeThumbnail();
        flash.SetActive(false);
        InputManager.Instance.EnableTouches(true);
        col.enabled = true;

        // Asks Unity to unload unreferenced assets once both captures have dropped their local
        // textures.
        Resources.UnloadUnusedAssets();
    }
}
