// The cinematic: Prefabs/PetStatePrefabs/CinematicState and Prefabs/Cinematic/Cinematic_Intro_Cutler,
// the intro: its clip brings the pet in from CinematicOriginSelbevelTransform, has Cutler walk,
// hands the cinematic camera's view to the main camera and ends.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Prefabs
{
    static class Cinematic
    {
        public static void Register()
        {
            Builders.Prefab(Scenes.World.StatePrefabs + "CinematicState", () => PetStates.Create<CinematicMiniGame, CinematicMiniGameController, CinematicMiniGameVisualSetUp, CinematicMiniGameUIController>("CinematicState"));
            Builders.Prefab("Prefabs/Cinematic/Cinematic_Intro_Cutler", IntroCutler);
        }

        /// <summary>
        /// Reads events in triples of time, function name and parameter, and drops a trailing group
        /// of fewer than three values. The time is unboxed with a cast, so it must be passed as a
        /// float: an int or a double there throws InvalidCastException.
        /// </summary>
        static AnimationClip Clip(string name, float length, params object[] events)
        {
            AnimationClip clip = new AnimationClip { name = name, length = length };
            for (int i = 0; i + 2 < events.Length; i += 3)
                clip.events.Add(new AnimationEventDesc { time = (float)events[i], function = (string)events[i + 1], parameter = events[i + 2] });
            return clip;
        }

        static GameObject IntroCutler()
        {
            GameObject go = new GameObject("Cinematic_Intro_Cutler");
            Animation player = go.AddComponent<Animation>();
            // These fifteen values give five events, at 0, 0.1, 1, 5.8 and 5.9 s of the 6 s clip.
            // PlayAnimation's parameter is the single string "Cutler, Cutler_Walk".
            player.clip = Clip("Cinematic_Intro_Cutler", 6f, 0f, "SetOriginSelbevel", null, 0.1f, "MoveSelbevel", null,
                1f, "PlayAnimation", "Cutler, Cutler_Walk", 5.8f, "adjustMainCamera", null, 5.9f, "End", null);
            player.clips.Add(player.clip);
            GameObject cam = Build.Obj("CinematicCamera", go.transform, new Vector3(-8f, 4f, -6f));
            cam.transform.rotation = Quaternion.Euler(20f, 0f, 0f);
            Animation cutler = Build.Obj("Cutler", go.transform, new Vector3(-14f, 0f, 10f)).AddComponent<Animation>();
            // Cutler's Animation is set not to play on its own. Its only clip, Cutler_Walk, lasts
            // 3 s.
            cutler.playAutomatically = false;
            cutler.clips.Add(Clip("Cutler_Walk", 3f));
            CinematicIntroCutlerDirector director = Build.Add<CinematicIntroCutlerDirector>(go);
            director.CinematicCamera = cam.AddComponent<Camera>();
            // A straight ramp from 0 at time 0 to 1 at time 1.
            director.alphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            // The director gets the one player, the one that holds the intro clip.
            Build.Add<CinematicDirector>(go).animationPlayers = new[] { player };
            return go;
        }
    }
}
