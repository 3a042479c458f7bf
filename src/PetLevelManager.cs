/*
 * Runs the level as a set of screens, one AbstractMiniGame component for each PetGameStep, and
 * switches between them. Awake loads prefabs for the enabled states that were not assigned and
 * hides every state. Start initializes their controllers and shows initialGameStep. Every later
 * switch goes through LaunchScreen, which stops and hides the current screen before activating and
 * launching the next. A switch "with transition" shows the MovingToMG screen configured with a
 * target step. Whenever EventManager raises OnTransitionEnded, the step carried in its data is
 * launched.
 */
using UnityEngine;

public class PetLevelManager : MonoBehaviour
{
    /// <summary>
    /// getCurrentScreen maps every value except NotSet to one state field below. NotSet is the
    /// default of currentGameStep, so the first screen launched receives NotSet as its previous
    /// step. SafeExit also passes NotSet as the next step.
    /// </summary>
    public enum PetGameStep
    {
        NotSet,
        MovingAround,
        MovingToMG,
        Costume,
        TouchObject,
        LightingFireMG,
        BarrelsMG,
        WhackAGhostMG,
        FindingSelbevelMG,
        CinematicMG,
        ShootingMG,
        CactusMG,
        PumpWaterMG,
        HorseshoeMG,
    }
    /// <summary>
    /// Screens assigned in the Inspector are kept as they are. Empty ones are loaded from Resources
    /// in Awake only if their matching load flag is true.
    /// </summary>
    [Header("States")]
    [Space(10)]
    public MovingAroundMiniGame movingAroundState;
    public MovingToMiniGame movingToMGState;
    public TouchObjectMiniGame touchObjectState;
    public LightingFireMiniGame lightingFireGameState;
    public BarrelsMiniGame barrelsGameState;
    public WhackAGhostMiniGame whackAGhostGameState;
    public FindingSelbevelMiniGame findingSelbevelGameState;
    public CostumeMiniGame costumeState;
    public CinematicMiniGame cinematicState;
    public ShootingMiniGame shootingState;
    public CactusMiniGame cactusState;
    public PumpWaterMiniGame pumpState;
    public HorseshoeMiniGame horseshoeState;

    /// <summary>
    /// Load flags for the mini-game states. They default to false, so these prefabs are loaded only
    /// when enabled in the Inspector, unlike the five flags under States to load, which default to
    /// true.
    /// </summary>
    public bool lightingFireGameActive;
    public bool barrelsGameActive;
    public bool whackAGhostGameActive;
    public bool findingSelbevelGameActive;
    public bool shootingActive;
    public bool cactusActive;
    public bool pumpActive;
    public bool horseshoeActive;

    /// <summary>
    /// The screen currently shown. It is null before the first launch and after SafeExit, because
    /// StopScreen clears it.
    /// </summary>
    protected AbstractMiniGame currentScreen;
    protected PetGameStep currentGameStep;
    /// <summary>
    /// The step that was current when the latest LaunchScreen began; it is handed to the new
    /// screen's Launch.
    /// </summary>
    protected PetGameStep lastGameStep;

    [Header("States to load")]
    public bool movingAroundActive = true;
    public bool movingToMGActive = true;
    public bool touchObjectActive = true;
    public bool costumeActive = true;
    public bool cinematicActive = true;

    [Space(10)]
    public PetGameStep initialGameStep = PetGameStep.MovingAround;

    /// <summary>
    /// Gates the Debug.Log calls in the launch methods; those calls read it through Instance rather
    /// than this object.
    /// </summary>
    public bool logStates = true;

    //Singleton Pattern
    private static PetLevelManager _instance;
    private static object _lock = new object();
    /// <summary>
    /// Static, so it outlives a destroyed manager. It is set in OnDestroy and cleared in Awake, and
    /// while it is true, Instance logs a warning and returns null instead of searching the scene.
    /// </summary>
    private static bool applicationIsQuitting = false;

    /// <summary>
    /// Resolved lazily and cached in _instance. The lookup first finds any loaded PetLevelManager,
    /// then tries the component on the object named PetLevelManager. Because Unity's overloaded
    /// null check makes a destroyed cached object compare equal to null, the lookup runs again
    /// after the old manager is gone.
    /// </summary>
    public static PetLevelManager Instance
    {
        get 
        {
            if (applicationIsQuitting) 
            {
                Debug.LogWarning("[Singleton] Instance '" + typeof(PetLevelManager) +
                                 "' already destroyed on application quit." +
                                 " Won't create again - returning null.");
                return null;
            }
            
            lock (_lock)
            {
                if (_instance == null) 
                {
                    _instance = ((PetLevelManager) FindObjectOfType(typeof(PetLevelManager)));
                    // With more than one manager loaded, the one FindObjectOfType returned is kept
                    // and the name lookup is skipped.
                    if(FindObjectsOfType(typeof(PetLevelManager)).Length > 1)
                        return _instance;
                    if (_instance == null) 
                    {
                        // If no GameObject has this name, singleton is null and the GetComponent
                        // call throws.
                        GameObject singleton = GameObject.Find("PetLevelManager");
                        _instance = singleton.GetComponent<PetLevelManager>();
                    }
                }
                return _instance;
            }
        }
    }

    public void OnDestroySingleton()
    {
        applicationIsQuitting = true;
    }

    public PetGameStep CurrentGameStep
    {
        get { return currentGameStep; }
    }

    /// <summary>
    /// Reads the current scene's worldIndex from GameManager. World 1 and world 2 each accept five
    /// steps, with Costume in both. For example, CactusMG gives true in world 2 and false in world
    /// 1. Any other world index logs an error and returns false for every step.
    /// </summary>
    public bool isMinigameOnThisWorld(PetGameStep gameStep)
    {
        int worldIndex = Singleton<GameManager>.Instance.actualScene.worldIndex;

        if (worldIndex == 1) 
        {
            return (gameStep == PetGameStep.BarrelsMG
                || gameStep == PetGameStep.Costume
                || gameStep == PetGameStep.FindingSelbevelMG
                || gameStep == PetGameStep.WhackAGhostMG
                || gameStep == PetGameStep.LightingFireMG);
        }
        else if (worldIndex == 2)
        {
            return (gameStep == PetGameStep.ShootingMG
                || gameStep == PetGameStep.Costume
                || gameStep == PetGameStep.CactusMG
                || gameStep == PetGameStep.PumpWaterMG
                || gameStep == PetGameStep.HorseshoeMG);
        }
        else
        {
            Debug.LogError("MINIJUEGOS NO DEFINIDOS EN ESTE MUNDO");
            return false;
        }
    }

    /// <summary>
    /// Runs before Start, so the states exist and are hidden before InitControllers touches them.
    /// The static quitting flag is reset here because a previous manager's OnDestroy may have left
    /// it true. Camera.main is then registered with InputManager for raycasting.
    /// </summary>
    void Awake()
    {
        applicationIsQuitting = false;
        InstantiateStates();

        InputManager.Instance.AddNewCameraForRaycast (Camera.main);
    }
    // Use this for initialization
    void Start() 
    {
        // Controllers are initialized before the first screen launches. The event subscription
        // follows LaunchScreen, so no transition event is handled until the initial screen is up.
        InitControllers();
        LaunchScreen(initialGameStep);
        EventManager.OnTransitionEnded += HandleOnTransitionEnded;
    }

    /// <summary>
    /// For each state field that is still empty and whose flag is true, this instantiates the
    /// prefab of that name from Resources/Prefabs/PetStatePrefabs and keeps its component. If a
    /// prefab is absent, Resources.Load returns null and Instantiate throws.
    /// </summary>
    private void InstantiateStates() 
    {
        if (movingToMGState == null && movingToMGActive) 
        {
            movingToMGState = (Instantiate(Resources.Load("Prefabs/PetStatePrefabs/MovingToMGState") as GameObject) as GameObject).GetComponent<MovingToMiniGame>();
        }
        if (movingAroundState == null && movingAroundActive) 
        {
            movingAroundState = (Instantiate(Resources.Load("Prefabs/PetStatePrefabs/MovingAroundState") as GameObject) as GameObject).GetComponent<MovingAroundMiniGame>();
        }
        if (touchObjectState == null && touchObjectActive) 
        {
            touchObjectState = (Instantiate(Resources.Load("Prefabs/PetStatePrefabs/TouchObjectState") as GameObject) as GameObject).GetComponent<TouchObjectMiniGame>();
        } 
        if(lightingFireGameState == null && lightingFireGameActive)
        {
            lightingFireGameState = (Instantiate(Resources.Load ("Prefabs/PetStatePrefabs/LightingFireState") as GameObject) as GameObject).GetComponent<LightingFireMiniGame>();
        }
        if(barrelsGameState == null && barrelsGameActive)
        {
            barrelsGameState = (Instantiate(Resources.Load ("Prefabs/PetStatePrefabs/BarrelsState") as GameObject) as GameObject).GetComponent<BarrelsMiniGame>();
        }
        if(whackAGhostGameState == null && whackAGhostGameActive)
        {
            whackAGhostGameState = (Instantiate(Resources.Load ("Prefabs/PetStatePrefabs/WhackAGhostState") as GameObject) as GameObject).GetComponent<WhackAGhostMiniGame>();
        }
        if (findingSelbevelGameState == null && findingSelbevelGameActive)
        {
            findingSelbevelGameState = (Instantiate(Resources.Load ("Prefabs/PetStatePrefabs/FindingSelbevelState") as GameObject) as GameObject).GetComponent<FindingSelbevelMiniGame>();
        }
        if (costumeState == null && costumeActive)
        {
            costumeState = (Instantiate (Resources.Load ("Prefabs/PetStatePrefabs/CostumeState") as GameObject) as GameObject).GetComponent<CostumeMiniGame>();
        }
        if (shootingState == null && shootingActive) 
        {
            shootingState = (Instantiate(Resources.Load("Prefabs/PetStatePrefabs/ShootingState") as GameObject) as GameObject).GetComponent<ShootingMiniGame>();
        } 
        if (cactusState == null && cactusActive) 
        {
            cactusState = (Instantiate(Resources.Load("Prefabs/PetStatePrefabs/CactusState") as GameObject) as GameObject).GetComponent<CactusMiniGame>();
        }
        if (pumpState == null && pumpActive) 
        {
            pumpState = (Instantiate(Resources.Load("Prefabs/PetStatePrefabs/PumpWaterState") as GameObject) as GameObject).GetComponent<PumpWaterMiniGame>();
        }
        if (horseshoeState == null && horseshoeActive) 
        {
            horseshoeState = (Instantiate(Resources.Load("Prefabs/PetStatePrefabs/HorseshoeState") as GameObject) as GameObject).GetComponent<HorseshoeMiniGame>();
        }
        if (cinematicState == null && cinematicActive) 
        {
            cinematicState = (Instantiate(Resources.Load("Prefabs/PetStatePrefabs/CinematicState") as GameObject) as GameObject).GetComponent<CinematicMiniGame>();
        }
        
        //Desactivar estos objetos en el inicio
        if(movingAroundState != null)
        {
            movingAroundState.gameObject.SetActive(false);
        }

        if(movingToMGState != null)
        {
            movingToMGState.gameObject.SetActive(false);
        }

        if(touchObjectState != null)
        {
            touchObjectState.gameObject.SetActive(false);
        }
        
        if(lightingFireGameState != null)
        {
            lightingFireGameState.gameObject.SetActive(false);
        }
        
        if(barrelsGameState != null)
        {
            barrelsGameState.gameObject.SetActive(false);
        }
        
        if(whackAGhostGameState != null)
        {
            whackAGhostGameState.gameObject.SetActive(false);
        }
        
        if(findingSelbevelGameState != null)
        {
            findingSelbevelGameState.gameObject.SetActive(false);
        }

        if(costumeState != null)
        {
            costumeState.gameObject.SetActive(false);
        }

        if (cinematicState != null) 
        {
            cinematicState.gameObject.SetActive(false);
        }

        if(shootingState != null)
        {
            shootingState.gameObject.SetActive(false);
        }
        
        if(cactusState != null)
        {
            cactusState.gameObject.SetActive(false);
        }
        
        if(pumpState != null)
        {
            pumpState.gameObject.SetActive(false);
        }
        
        if(horseshoeState != null)
        {
            horseshoeState.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Launches the step named in the event data directly, through LaunchScreen, with no further
    /// transition.
    /// </summary>
    void HandleOnTransitionEnded (PetLevelManagerEventArgs data)
    {
        LaunchScreen(data.nextStep);
    }

    /// <summary>
    /// OnTransitionEnded is reached through the EventManager type, so it is a static event. Without
    /// the unsubscribe, it would keep referencing and calling this destroyed manager.
    /// </summary>
    void OnDestroy()
    {
        OnDestroySingleton();
        EventManager.OnTransitionEnded -= HandleOnTransitionEnded;
    }

    /// <summary>
    /// Stops and hides the current screen with NotSet as the next step and launches nothing.
    /// Afterwards currentScreen is null, while currentGameStep keeps its old value.
    /// </summary>
    public void SafeExit()
    {
        StopScreen(PetGameStep.NotSet);
    }

    /// <summary>
    /// Calls InitController on each state that exists and skips states that were not loaded.
    /// </summary>
    private void InitControllers()
    {
        if (movingAroundState != null)
        {
            movingAroundState.InitController();
        }
        if (touchObjectState != null)
        {
            touchObjectState.InitController();
        }
        if (costumeState != null)
        {
            costumeState.InitController();
        }
        if (movingToMGState != null)
        {
            movingToMGState.InitController();
        }
        if (lightingFireGameState != null)
        {
            lightingFireGameState.InitController();
        }
        if (barrelsGameState != null)
        {
            barrelsGameState.InitController();
        }
        if (whackAGhostGameState != null)
        {
            whackAGhostGameState.InitController();
        }
        if (findingSelbevelGameState != null)
        {
            findingSelbevelGameState.InitController();
        }
        if (cinematicState != null) 
        {
            cinematicState.InitController();
        }
        if (shootingState != null) 
        {
            shootingState.InitController();
        }
        if (cactusState != null) 
        {
            cactusState.InitController();
        }
        if (pumpState != null) 
        {
            pumpState.InitController();
        }
        if (horseshoeState != null) 
        {
            horseshoeState.InitController();
        }
    }

    /// <summary>
    /// Returns null after logging an error for NotSet. It also returns null for a step whose state
    /// was never loaded.
    /// </summary>
    private AbstractMiniGame getCurrentScreen(PetGameStep gs)
    {
        switch(gs)
        {
            case PetGameStep.MovingAround:
                return movingAroundState;
            
            case PetGameStep.MovingToMG:
                return movingToMGState;
            
            case PetGameStep.TouchObject:
                return touchObjectState;
            
            case PetGameStep.LightingFireMG:
                return lightingFireGameState;
            
            case PetGameStep.BarrelsMG:
                return barrelsGameState;
            
            case PetGameStep.WhackAGhostMG:
                return whackAGhostGameState;
            
            case PetGameStep.FindingSelbevelMG:
                return findingSelbevelGameState;
            
            case PetGameStep.CinematicMG:
                return cinematicState;

            case PetGameStep.Costume:
                return costumeState;
            
            //Estados añadidos para el mundo 2
            case PetGameStep.ShootingMG:
                return shootingState;
            case PetGameStep.CactusMG:
                return cactusState;
            case PetGameStep.PumpWaterMG:
                return pumpState;
            case PetGameStep.HorseshoeMG:
                return horseshoeState;

            default:
                Debug.LogError("Pantalla no esperada "+gs);
                return null;
        }
    }

    /// <summary>
    /// The object is handed to the TouchObject screen first, so it is already set whichever route
    /// follows. With inmediate false, the switch goes through the MovingToMG screen; otherwise
    /// TouchObject is launched at once.
    /// </summary>
    public void LaunchInteractiveObject(InteractiveObject _io, bool inmediate=false)
    {
        touchObjectState.SetObject(_io);

        if (!inmediate)
        {
            LaunchScreenWithTransition(PetGameStep.TouchObject);
        } else {
            LaunchScreenInmediate(PetGameStep.TouchObject);
        }
    }

    /// <summary>
    /// Stores the path on the cinematic controller before launching, so it is in place when the
    /// screen's Launch runs. No transition is used.
    /// </summary>
    public void LaunchCinematic(string cinematicPath = "")
    {
        if (Instance.logStates)
            Debug.Log("LaunchCinematic");

        cinematicState.Controller.pathToCinematic = cinematicPath;
        
        LaunchScreen(PetGameStep.CinematicMG);
    }

    /// <summary>
    /// Mini-games started from a launcher always take the transition route.
    /// </summary>
    public void LaunchMiniGameFromLauncher(PetGameStep gs)
    {
        LaunchScreenWithTransition(gs);
    }

    /// <summary>
    /// Adds optional logging around a direct LaunchScreen call.
    /// </summary>
    public void LaunchScreenInmediate(PetGameStep gs)
    {
        if (Instance.logStates)
            Debug.Log("LaunchScreenInmediate " + gs);

        LaunchScreen(gs);
    }

    /// <summary>
    /// Tells the MovingToMG screen which step follows, then shows MovingToMG; the target itself is
    /// not launched here. For example, gs = BarrelsMG leaves currentGameStep at MovingToMG, with
    /// BarrelsMG configured on movingToMGState.
    /// </summary>
    private void LaunchScreenWithTransition(PetGameStep gs) {
        if (Instance.logStates)
            Debug.Log("LaunchScreenWithTransition " + gs);

        movingToMGState.ConfigureNextMiniGame(gs);
        LaunchScreen(PetGameStep.MovingToMG);
    }

    /// <summary>
    /// lastGameStep is captured before currentGameStep changes. The old screen is then stopped with
    /// the new step before the new screen is looked up. For example, going from MovingAround to
    /// TouchObject calls Stop(TouchObject) on the MovingAround screen and Launch(MovingAround) on
    /// the TouchObject screen. Launching the current step again stops and relaunches the same
    /// screen.
    /// </summary>
    private void LaunchScreen(PetGameStep gs)
    {
        lastGameStep = currentGameStep;
        StopScreen(gs);

        currentGameStep = gs;
        currentScreen = getCurrentScreen(gs);

        // The screen's object is activated before Launch runs. A null screen from getCurrentScreen
        // throws here.
        currentScreen.gameObject.SetActive(true);
        currentScreen.Launch (lastGameStep);
    }

    /// <summary>
    /// Passes the upcoming step to Stop, hides the screen and clears the reference, so the same
    /// screen is not stopped twice. When there is no current screen, as on the first launch from
    /// Start, only a warning is logged.
    /// </summary>
    private void StopScreen(PetGameStep nextState)
    {
        if (currentScreen == null) 
        {
            Debug.LogWarning("Current Screen is null");
            return;
        }
        currentScreen.Stop(nextState);
        currentScreen.gameObject.SetActive(false);
        currentScreen = null;
    }

    /// <summary>
    /// Returns straight to MovingAround without a transition, whatever screen is current.
    /// </summary>
    public void RestartGame()
    {
        LaunchScreen(PetGameStep.MovingAround);
    }
}
