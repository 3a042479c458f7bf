/*
 * Manages music around the transition step. InitController starts the environment clip from the
 * level config, passing it by name. Launch does nothing, so the music changes only in Stop, based
 * on the step being entered. Each mini game plays the path set in its public field. Costume raises
 * the enter-costumes event and fades the music out. The non-mini-game steps return to the
 * environment clip.
 */
using UnityEngine;

public class MovingToMiniGameVisualSetUp : AbstractMGVisualSetUp {

	protected AudioClip MusicEnviroment;
	/// <summary>
	/// Paths are set in the Inspector and handed to playMusic unchanged.
	/// </summary>
	public string MusicBarrelsPath;
	public string MusicFindPath;
	public string MusicFirePath;
	public string MusicGhostsPath;
	public string MusicHOGPath;
	public string MusicWaterPath;
	public string MusicShootPath;
	public string MusicCactusPath;
	public string MusicHorseshoePath;
	#region AbstractMGVisualSetUp implementation

    public override void InitController() {
		MusicEnviroment = LevelConfig.Instance.musicEnviroment;
        SoundManager.Instance.playMusic(MusicEnviroment.name);
	}

	public override void Launch (PetLevelManager.PetGameStep lastState) {

	}

	public override void Stop (PetLevelManager.PetGameStep nextState) {

		// A step without a case leaves the current music playing.
		switch (nextState)
		{

		case PetLevelManager.PetGameStep.BarrelsMG:
			SoundManager.Instance.playMusic(MusicBarrelsPath);
			break;
		case PetLevelManager.PetGameStep.Costume:
			EventManager.TriggerOnEnterCostumes();
			SoundManager.Instance.fadeOutMusic();
			break;
		case PetLevelManager.PetGameStep.FindingSelbevelMG:
			SoundManager.Instance.playMusic(MusicFindPath);
			break;
		case PetLevelManager.PetGameStep.LightingFireMG:
			SoundManager.Instance.playMusic(MusicFirePath);
			break;
		case PetLevelManager.PetGameStep.MovingAround:
			SoundManager.Instance.playMusic(MusicEnviroment.name);
			break;
		case PetLevelManager.PetGameStep.MovingToMG:
			SoundManager.Instance.playMusic(MusicEnviroment.name);
			break;
		case PetLevelManager.PetGameStep.NotSet:
			SoundManager.Instance.playMusic(MusicEnviroment.name);
			break;
		case PetLevelManager.PetGameStep.TouchObject:
			SoundManager.Instance.playMusic(MusicEnviroment.name);
			break;
		case PetLevelManager.PetGameStep.WhackAGhostMG:
			SoundManager.Instance.playMusic(MusicGhostsPath);
			break;
		case PetLevelManager.PetGameStep.PumpWaterMG:
			SoundManager.Instance.playMusic(MusicWaterPath);
			break;
		case PetLevelManager.PetGameStep.ShootingMG:
			SoundManager.Instance.playMusic(MusicShootPath);
			break;
		case PetLevelManager.PetGameStep.CactusMG:
			SoundManager.Instance.playMusic(MusicCactusPath);
			break;
		case PetLevelManager.PetGameStep.HorseshoeMG:
			SoundManager.Instance.playMusic(MusicHorseshoePath);
			break;
		}

	}

	#endregion
}
