/*
 * Lays out the HOG1Btn and HOG2Btn children by mission progress. Awake sets the layout and
 * subscribes to MissionManager.OnMissionStarted, which redoes the layout only when the new mission
 * index equals the threshold; OnDestroy unsubscribes. Below the threshold only HOG1Btn shows,
 * centred; from the threshold on, both show side by side.
 */
using UnityEngine;

public class HogMenuUI_HUD_Layout : MonoBehaviour
{
    /// <summary>
    /// Default kept by scenes that Colocador does not set; the mission handler compares against
    /// whatever value Colocador last left here.
    /// </summary>
    private int DoublePanelAtMissionIndex = 60;
    
    private void Awake()
    {
        Colocador();
        Singleton<MissionManager>.Instance.OnMissionStarted += HandleOnMissionStarted;
    }

    private void HandleOnMissionStarted(Mission obj)
    {
        if (Singleton<MissionManager>.Instance.CurrentMissionIndex == DoublePanelAtMissionIndex)
        {
            Colocador();
        }
    }
    
    private void OnDestroy()
    {
        if (Singleton<MissionManager>.Instance)
        {
            Singleton<MissionManager>.Instance.OnMissionStarted -= HandleOnMissionStarted;
        }
    }

    private void Colocador()
    {
        // The threshold is 60 for Selbevel_Doo_Enviroment_3 and 69 for Selbevel_Doo_WildWest; other
        // scenes keep the previous value.
        if(Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_Enviroment_3"){
            DoublePanelAtMissionIndex=60;
        }else if(Singleton<GameManager>.Instance.actualScene.sceneName == "Selbevel_Doo_WildWest"){
            DoublePanelAtMissionIndex=69;
        }
        
        GameObject hog1 = gameObject.transform.FindChild("HOG1Btn").gameObject;
        GameObject hog2 = gameObject.transform.FindChild("HOG2Btn").gameObject;

        if (Singleton<MissionManager>.Instance.CurrentMissionIndex >= DoublePanelAtMissionIndex)
        {
            // The activeSelf checks avoid calling SetActive when the state already matches.
            if (!hog1.activeSelf)
            {
                hog1.SetActive(true);
            }
            if (!hog2.activeSelf)
            {
                hog2.SetActive(true);
            }

            // Both offsets use HOG2Btn's width, placing the buttons symmetrically about x = 0: a
            // width of 200 gives x = -150 and 150.
            float x = -hog2.GetComponent<UI2DSprite>().width / 2 - 50;
            hog1.transform.localPosition = new Vector3(x, hog1.transform.localPosition.y, hog1.transform.localPosition.z);

            x = hog2.GetComponent<UI2DSprite>().width / 2 + 50;
            hog2.transform.localPosition = new Vector3(x, hog2.transform.localPosition.y, hog2.transform.localPosition.z);
        }
        else
        {
            if (!hog1.activeSelf)
            {
                hog1.SetActive(true);
            }
            if (hog2.activeSelf)
            {
                hog2.SetActive(false);
            }
            
            float x = 0f;
            hog1.transform.localPosition = new Vector3(x, hog1.transform.localPosition.y,
                hog1.transform.localPosition.z);
        }
    }
}
