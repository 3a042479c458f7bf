/*
 * When the costume screen opens during one configured mission, raises the stored snack count to a
 * target by triggering a snack event at the chest position. Once a mission with a higher index
 * starts, the component removes itself.
 */
using UnityEngine;

public class AddSnacksFirstCostume : MonoBehaviour
{
    public int Mission;
    public int Snacks;
    public float Delay;

    void Awake()
    {
        Singleton<MissionManager>.Instance.OnMissionStarted += HandleOnMissionStarted;
        EventManager.OnEnterCostumes += HandleOnEnterCostumes;
    }

    void OnDestroy()
    {
        if (Singleton<MissionManager>.Instance) {
            Singleton<MissionManager>.Instance.OnMissionStarted -= HandleOnMissionStarted;
        }

        EventManager.OnEnterCostumes -= HandleOnEnterCostumes;
    }

    void HandleOnEnterCostumes ()
    {
        if(Singleton<MissionManager>.Instance.CurrentMissionIndex == Mission)
        {
            if(Singleton<DataManager>.Instance.GetData<int>("NumSnacks", 0) < Snacks)
            {
                int numSnacks = Singleton<DataManager>.Instance.GetData<int>("NumSnacks", 0);
                // Only the shortfall is granted. For example, Snacks 10 with NumSnacks 4 grants 6,
                // and a stored count of 10 or more grants nothing.
                int finalSnacks = Snacks - numSnacks;
                EventManager.TriggerOnSetSnack(SelbevelCollidersReference.Instance.chest.transform.position, finalSnacks, true); 
            }
        }
    }
    
    void HandleOnMissionStarted (Mission mission)
    {
        if(mission.Index > Mission)
            Destroy(this);
    }
}
