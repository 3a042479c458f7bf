// World 2, Selbevel_Doo_WildWest: the common world, its mini-games' spots and the way to world 1.
using UnityEngine;

namespace Host.Scenes
{
    static class Selbevel_Doo_WildWest
    {
        public const string Name = "Selbevel_Doo_WildWest";

        public static void Create()
        {
            // The four prefixes become game spots left to right: Shooting at x -16, Cactus -8,
            // Pump 8, Horseshoe 16.
            World.Create(2, Name, "Shooting", "Cactus", "Pump", "Horseshoe");
            Build.Spot("ShootingCameraTransform2", null, new Vector3(-16f, 5f, 2f), 25f);
            // Just in front of the Horseshoe spot at (16, 10).
            Build.Spot("HorseshoeThrowTransform", null, new Vector3(16f, 1f, 9f), 0f, 180f);
            World.Portal("Portal To Enviroment", LoadSceneObject.SceneName.WORLD1, new Vector3(-13f, 0f, 15f));
            World2Games.Create();
            // Last, since it looks up Camera.main and the pet's animator that World.Create builds.
            Scenery.Create(2);
        }
    }
}
