using UnityEngine;

/// <summary>
/// Singleton.
/// http://wiki.unity3d.com/index.php/Singleton
/// http://answers.unity3d.com/questions/649200/using-a-monobehavior-singleton-with-awake-and-destr.html
/// </summary>
public class Singleton<T> : MonoBehaviour where T: MonoBehaviour
{
    /// <summary>
    /// Each closed type T gets its own _instance, _lock and applicationIsQuitting.
    /// </summary>
    private static T _instance ;

    private static System.Object _lock = new System.Object();
    private static bool applicationIsQuitting = false;

    public static T Instance{
        get
        {
			
			if (applicationIsQuitting) {
                return null;
			}
            lock(_lock)
            {
                if (_instance == null)
                {
                    _instance = (T) FindObjectOfType(typeof(T));
							if ( FindObjectsOfType(typeof(T)).Length > 1 ){
								return _instance;
							}
				
                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "(singleton) "+ typeof(T).ToString();
								// Only an instance created here survives scene loads. One found in
								// the scene is not marked.
								DontDestroyOnLoad(singleton);
					}
                }

                
                return _instance;
            }
        }
    }
    /// <summary>
    /// Quitting the application sets the flag. From then on Instance returns null for T for the
    /// rest of the run. A destroyed instance compares equal to null, so Instance looks again.
    /// </summary>
    private void OnApplicationQuit () {
        applicationIsQuitting = true;
    }
    
}
