// The costume corner of both worlds: its launcher (a tap opens the card menu) carrying the snack
// top-up to the price of the world's first costume (Data/CostumePrizes).
using UnityEngine;

namespace Host.Scenes
{
    static class Costume
    {
        public static void Create(int world)
        {
            GameObject go = Build.Obj("Costume Launcher", null, new Vector3(0f, 0f, 16f));
            Build.Box(go, new Vector3(1.5f, 2f, 1.5f), new Vector3(0f, 1f, 0f));
            Build.Add<MinigameLauncher>(go).state = PetLevelManager.PetGameStep.Costume;
            AddSnacksFirstCostume snacks = Build.Add<AddSnacksFirstCostume>(go);
            snacks.Mission = 0;
            snacks.Snacks = world == 1 ? 10 : 15;
        }
    }
}
