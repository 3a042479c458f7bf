using UnityEngine;


/// <summary>
/// This picks the label key from the scene and HOGNumber. Slots 1 and 2 map to HOG1Name/HOG2Name in
/// Selbevel_Doo_Enviroment_3 and to HOG3Name/HOG4Name in Selbevel_Doo_WildWest.
/// </summary>
public class HOGMenuLabelController : MonoBehaviour
{
    private UILocalize loc;
    public int HOGNumber;
    
    private void Awake()
    {
        loc = GetComponent<UILocalize>();
        
        // In any other scene the key already set on UILocalize is kept.
        if(Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_Enviroment_3"){
            if (HOGNumber == 1)
            {
                loc.key = "HOG1Name";
            }
            else if (HOGNumber == 2)
            {
                loc.key = "HOG2Name";
            }
            else
            {
                Debug.LogError("ERROR: HOGNumber tiene que ser 1 o 2");
            }
        }else if(Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_WildWest"){
            if (HOGNumber == 1)
            {
                loc.key = "HOG3Name";
            }
            else if (HOGNumber == 2)
            {
                loc.key = "HOG4Name";
            }
            else
            {
                Debug.LogError("ERROR: HOGNumber tiene que ser 1 o 2");
            }
        }
    }
}
