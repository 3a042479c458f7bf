/*
 * Names of the UI prefabs under Resources/Prefabs/UI, loaded through ResourcesReferences.
 */
using UnityEngine;

public class UIReferences : MonoBehaviour {

	/// <summary>
	/// These fields are public static and not readonly, so assigning one at runtime changes what
	/// later LoadUI calls load.
	/// </summary>
	public static string barrels = "BarrelsUI";
	public static string board = "Board";
	public static string costume = "CostumeUI";
	public static string findingSelbevel = "FindingSelbevelUI";
	public static string hog = "HogMenuUI";
	public static string lightingFire = "LightingFireUI";
	public static string options = "OptionsUI";
	public static string camera = "CameraUI" ;
	public static string youtube = "YoutubeUI";
	public static string galery = "GaleryUI";
	public static string whackAGhost = "WhackAGhostUI";

	public static string card = "CostumeCard";
	public static string darkBackground = "DarkBackGround";
	public static string thumbnail = "ThumbnailHolder";
	public static string screenShot = "ScreenShot";
	public static string shooting = "ShootingUI";
	public static string cactus = "CactusUI";
	public static string pumpWater = "PumpWaterUI";
	public static string horseshoe = "HorseshoeUI";
	
	public static string WinUI = "WinUI";
	/// <summary>
	/// This name loads the prefab GameOverUI2.
	/// </summary>
	public static string LoseUI = "GameOverUI2";
	public static string journalUI = "JournalUI";
	public static string cameraFlash = "CameraFlash";
	public static string instantPrint = "InstantPrint";
	public static string galeryThumbnail = "GaleryThumbnail";
	public static string creditsUI = "CreditsUI";
	public static string confirmResetUI = "ConfirmResetUI";
	public static string confirmDeleteUI = "ConfirmDeleteUI";
	/// <summary>
	/// The space is part of the resource name, so the prefab must be named exactly this way.
	/// </summary>
	public static string UIIndicator = "UI Indicator";
	public static string photoSavedUI = "PhotoSavedUI";


	public static GameObject LoadUI(string ui)
	{
		return ResourcesReferences.Load(ui, ResourcesReferences.PrefabType.UI) as GameObject;
	}
	
	/// <summary>
	/// The world number is appended to the name. For example, LoadUI(2, board) loads
	/// Prefabs/UI/Board2, so each world needs its own numbered prefab.
	/// </summary>
	public static GameObject LoadUI(int world, string ui)
	{
		return ResourcesReferences.Load(ui+world, ResourcesReferences.PrefabType.UI) as GameObject;
	}
}
