// The costume corner of both worlds: its launcher (a tap opens the card menu) carrying the snack
// top-up to the price of the world's first costume (Data/CostumePrizes).
using UnityEngine;

namespace Host.Scenes
{
    static class Costume
    {
        public static void Create(int world)
        {
            // Beside the HOG launcher: off the walker ghosts' paths, and nothing tall in front of it.
            GameObject go = World.Launcher("Costume Launcher", PetLevelManager.PetGameStep.Costume, new Vector3(10f, 0f, 14f));
            AddSnacksFirstCostume snacks = Build.Add<AddSnacksFirstCostume>(go);
            snacks.Mission = 0;
            snacks.Snacks = world == 1 ? 10 : 15;
        }
    }
}
