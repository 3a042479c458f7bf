/*
 * Holds per-level settings set in the Inspector (music, gradient texture, camera configs, rain
 * particles, a launcher object, matcap texture and color) and exposes the component through a
 * lazily found singleton. On Start it applies the matcap color and texture to the material of the
 * renderer held by SelbevelCollidersReference.Instance.
 */
using UnityEngine;

public class LevelConfig : MonoBehaviour 
{

    private static LevelConfig _instance;


    [Header("READ ONLY DATA!!")]
    public string name;

    [Space(10)]
    [Header("Main World Music")]
    public AudioClip musicEnviroment;

    [Header("Gradient Color on Normal")]
    public Texture2D normalGradient;

    [Header("Camera modes configuration")]
    public CameraControllerConfig[] configs;

    [Range(0, 90)]
    public float defaultFov;

    [Header("Auto Set on Camera positions")]
    [Space(10)]
    public AnimationCurve selbevelPathByCamera;

    [Space(5)]
    [Header("Rain Configuration")]
    [Space(10)]
    public bool rainEnabled;

    public ParticleSystem[] rainParticles;
    public ParticleSystem dropParticle;

    [Space(5)]
    [Header("Hidden Object Game Launcher")]
    [Space(10)]
    public GameObject hogLauncher;

    [Header("Selbevel Matcap material texture")]
    [Space(10)]
    [Space(5)]
    public Texture selbevelMatcapTexture;

    [Header("Selbevel Matcap material color")]
    [Space(5)]
    public Color selbevelMatcapColor;

    [Header("Apply Gradient Color")]
    [Space(5)]
    [Header("Main Camera Configuration")]
    [Space(5)]
    public bool applyGradient = true;
    
    //Singleton Pattern
    private static object _lock = new object();

    /// <summary>
    /// The result is found once and cached. The lookup first searches by type among loaded objects.
    /// If that finds nothing, it takes the component from the GameObject named PetLevelManager, so
    /// a config placed on that object is also found.
    /// </summary>
    public static LevelConfig Instance
    {
        get 
        {
            lock (_lock)
            {
                if (_instance == null) 
                {
                    _instance = ((LevelConfig) FindObjectOfType(typeof(LevelConfig)));
                    // With several configs loaded, the one FindObjectOfType returned is kept and
                    // the name lookup is skipped.
                    if(FindObjectsOfType(typeof(LevelConfig)).Length > 1)
                        return _instance;
                    if (_instance == null) 
                    {
                        GameObject singleton = GameObject.Find("PetLevelManager");
                        _instance = singleton.GetComponent<LevelConfig>();
                    }
                }
                return _instance;
            }
        }
    }

    // Use this for initialization
    void Start () 
    {      
        // Reading renderer.material gives that renderer its own material instance, so setting
        // _Color and _MatCap here does not alter the shared material asset.
        SelbevelCollidersReference.Instance.renderer.material.SetColor("_Color", selbevelMatcapColor);
        SelbevelCollidersReference.Instance.renderer.material.SetTexture("_MatCap", selbevelMatcapTexture);

    }
}
