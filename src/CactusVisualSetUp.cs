/*
 * Sets the character's facing, animations and sounds for each state of the cactus minigame, as
 * passed in by CactusController.SetState. InitController fetches the animator controller that the
 * state cases use. Show sets the ShellGame bool, and Stop clears it again.
 */
using UnityEngine;

public class CactusVisualSetUp : AbstractMGVisualSetUp
{
    private SelbevelAnimatorController animController;
	/// <summary>
	/// One clip is picked at random for each Success or Fail. Random.Range with int bounds excludes
	/// the upper bound, so any index of the array can be chosen.
	/// </summary>
	public AudioClip[] successSounds;
	public AudioClip[] failSounds;
	
    void Awake()
    {
    }
    
    void Start()
    {
    }
    
	// Update is called once per frame
	void Update ()
    {
	
	}

    public override void InitController()
    {
        animController = SelbevelCollidersReference.Instance.GetComponent<SelbevelAnimatorController>();
    }

    public override void Launch(PetLevelManager.PetGameStep lastState)
    {
        
    }

    public void SetState(CactusController.CactusMiniGameState _state)
	{
		switch(_state)
		{
		case CactusController.CactusMiniGameState.getReady:
            // Faces a point 10 units along CactusSelbevelTransform's forward. The object is looked
            // up by name on every call.
            SelbevelCollidersReference.Instance.agent.LookAtPoint(SelbevelCollidersReference.Instance.myTransform.position + GameObject.Find("CactusSelbevelTransform").transform.forward*10f);
			break;
		case CactusController.CactusMiniGameState.Show:
			SelbevelCollidersReference.Instance.rotator.SetLookAt(SelbevelCollidersReference.Instance.myTransform.position + GameObject.Find("CactusSelbevelTransform").transform.forward*10f, 2f, string.Empty);
		    // The ShellGame bool set here stays on through all rounds until Stop clears it.
		    animController.SetAnimationBool("ShellGame", true,"Sentarse", true);
		    break;
		case CactusController.CactusMiniGameState.Hide:
			break;
        case CactusController.CactusMiniGameState.Shuffle:
            // Shuffle and Wait each fire one trigger with its target state; Success and Fail do
            // the same and also play a random sound.
            animController.DoAnimation("SwappingCactus", "Siguiendo Cactus");
		    break;
		case CactusController.CactusMiniGameState.Wait:
            animController.DoAnimation("EndSwapping", "Duda");
		    break;
		case CactusController.CactusMiniGameState.Success:
			animController.DoAnimation("CactusSuccess", "Win");
			SoundManager.Instance.playSfx(successSounds[Random.Range(0, successSounds.Length)]);
			break;
		case CactusController.CactusMiniGameState.Fail:
			animController.DoAnimation("CactusFail", "Lose");
			SoundManager.Instance.playSfx(failSounds[Random.Range(0, failSounds.Length)]);
			break;
		case CactusController.CactusMiniGameState.Win:
			break;
		case CactusController.CactusMiniGameState.Lose:
			break;
		case CactusController.CactusMiniGameState.back:
			break;
		default:
			Debug.Log("WTF???????????");
			break;
		}
	}

    public override void Stop(PetLevelManager.PetGameStep nextState)
    {
        animController.SetAnimationBool("ShellGame", false, "Sentarse", true);
    }
}
