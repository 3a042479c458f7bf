// World 1, Selbevel_Doo_Enviroment_3: the common world, its mini-games' spots and the way to world 2.
using UnityEngine;

namespace Host.Scenes
{
    static class Selbevel_Doo_Enviroment_3
    {
        public const string Name = "Selbevel_Doo_Enviroment_3";

        public static void Create()
        {
            World.Create(1, Name, "Barrels", "LightingFire", "WhackAGhost", "FindingSelbevel");
            Build.Spot("FindingSelbevelHideTransform", null, new Vector3(18f, 5f, 14f));
            World.Portal("Portal To WildWest", LoadSceneObject.SceneName.WORLD2, new Vector3(-12f, 0f, 14f));
            World1Games.Create();
            Scenery.Create(1);
        }
    }
}
