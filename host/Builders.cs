// Registers every scene and prefab builder with the engine stand-in, and remembers which
// prefabs exist (a world loads a game step's state only once its prefab is registered).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Simulation;

namespace Host
{
    public static class Builders
    {
        /// <summary>
        /// Only Prefab below fills this set, so HasPrefab answers true for a path only after the
        /// Register call that adds it has run. A path added twice is kept once.
        /// </summary>
        static readonly HashSet<string> prefabs = new HashSet<string>();

        /// <summary>
        /// Records the path first, then hands the builder to Runtime. The build function itself is
        /// not called here.
        /// </summary>
        public static void Prefab(string path, Func<GameObject> build)
        {
            prefabs.Add(path);
            Runtime.RegisterPrefab(path, build);
        }

        public static bool HasPrefab(string path) { return prefabs.Contains(path); }

        /// <summary>
        /// Three scenes are registered here by name. Every other Register call adds its own group
        /// of scenes or prefabs through Runtime and Prefab.
        /// </summary>
        public static void RegisterAll()
        {
            Runtime.RegisterScene("SplashScene", Scenes.SplashScene.Create);
            Runtime.RegisterScene(Scenes.Selbevel_Doo_Enviroment_3.Name, Scenes.Selbevel_Doo_Enviroment_3.Create);
            Runtime.RegisterScene(Scenes.Selbevel_Doo_WildWest.Name, Scenes.Selbevel_Doo_WildWest.Create);
            Scenes.HiddenObjectGame.Register();
            Prefabs.HiddenObjectGame.Register();
            Prefabs.PetStates.Register();
            Prefabs.UI.Register();
            Prefabs.Menus.Register();
            Prefabs.Managers.Register();
            Prefabs.Effects.Register();
            Prefabs.WorldJobs.Register();
            Prefabs.Costume.Register();
            Prefabs.Cinematic.Register();
            Prefabs.World1Games.Register();
            Prefabs.World2Games.Register();
            Prefabs.Journal.Register();
            Prefabs.Board.Register();
        }
    }
}
