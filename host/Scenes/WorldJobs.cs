// What both worlds hold for the world jobs: the pet's petting, eating, digging and fright
// animations and the trigger a snack enters to be eaten; a prop the pet plays with
// (InteractiveObject); mound spots and the buried ball (FindObject); the walker ghosts' paths; a
// scenery actor that frightens the pet.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Scenes
{
    static class WorldJobs
    {
        public static void Create(int world)
        {
            PetAnimations();
            Prop(world == 1 ? "Well" : "Trough", new Vector3(4.5f, 0f, 7f));
            Digging(world);
            Ghosts();
            // Front left, in view as the roaming camera pans to its left end, out of the line to
            // the launchers, the pet's walk and the ghosts, and out of the mini-games' views.
            Actor(world == 1 ? "Crow" : "Vulture", new Vector3(-11f, 0f, 1f));
        }

        static void PetAnimations()
        {
            GameObject pet = Object.FindObjectOfType<SelbevelCollidersReference>().gameObject;
            AnimatorControllerDesc d = pet.GetComponent<Animator>().controllerDesc;
            foreach (SelbevelPetAnimationData a in Prefabs.WorldJobs.Petting())
            {
                if (d.states.Exists(s => s.name == "Locomotion." + a.animationName)) continue;
                d.states.Add(Build.State("Locomotion." + a.animationName, 1.5f, a.isBool ? null : "Locomotion.Idle", a.isBool));
                if (a.isBool)
                {
                    d.transitions.Add(Build.OnBool(a.triggerName, true, "Locomotion." + a.animationName));
                    d.transitions.Add(Build.OnBool(a.triggerName, false, "Locomotion.Idle", "Locomotion." + a.animationName));
                }
                else d.transitions.Add(Build.OnTrigger(a.triggerName, "Locomotion." + a.animationName));
            }
            // Eating ends in CatchedSnack; the dig ends the mound; the refusal; the frights.
            d.states.Add(Build.State("Locomotion.Galleta - Sonrisa", 1.5f, "Locomotion.Idle", false, 1f, "CatchedSnack"));
            d.states.Add(Build.State("Locomotion.Galleta - Lameton", 1.5f, "Locomotion.Idle", false, 1f, "CatchedSnack"));
            d.transitions.Add(Build.OnTrigger("eatSnack1", "Locomotion.Galleta - Sonrisa"));
            d.transitions.Add(Build.OnTrigger("eatSnack2", "Locomotion.Galleta - Lameton"));
            d.states.Add(Build.State("Locomotion.Mapa - Escarbando", 2f, "Locomotion.Idle"));
            d.transitions.Add(Build.OnTrigger("Dig", "Locomotion.Mapa - Escarbando"));
            d.states.Add(Build.State("Locomotion.Noneo", 1.5f, "Locomotion.Idle"));
            d.transitions.Add(Build.OnTrigger("NoCostume", "Locomotion.Noneo"));
            foreach (string fright in new[] { "Miedo - Grado 1", "Miedo - Grado 2", "Miedo - Grado 3" })
                d.states.Add(Build.State("Locomotion." + fright, 1.5f, "Locomotion.Idle"));

            // The mouth: a snack entering it is eaten (SelbevelAnimatorController.OnTriggerEnter).
            SphereCollider mouth = pet.AddComponent<SphereCollider>();
            mouth.isTrigger = true;
            mouth.center = new Vector3(0f, 0.15f, 0.3f);
            mouth.radius = 0.3f;
        }

        // Tagged Interactive: a tap walks the pet to its ApproachPosition and into TouchObject,
        // where it plays at selbevelTransform until its animation ends.
        static void Prop(string name, Vector3 position)
        {
            GameObject go = Build.Obj(name, null, position, "Interactive", Build.InteractiveLayer);
            Build.Box(go, new Vector3(1.5f, 1.5f, 1.5f), new Vector3(0f, 0.75f, 0f));
            Build.Obj("ApproachPosition", go.transform, new Vector3(0f, 0f, -1.5f));
            InteractiveObject io = Build.Add<InteractiveObject>(go);
            io.selbevelTransform = Build.Spot(name + "SelbevelTransform", go.transform, new Vector3(0f, 5f, -1.2f));
            io.cameraTransform = Build.Spot(name + "CameraTransform", go.transform, new Vector3(0f, 3f, -7f), 15f);
            io.triggerName = "Play" + name;
            io.endAnimation = "Juega " + name;
            io.stopMethod = InteractiveObject.StopMethod.BySelbevelAnimationEnd;
            io.backToMovingTime = 0.5f;
            AnimatorControllerDesc d = Object.FindObjectOfType<SelbevelCollidersReference>().GetComponent<Animator>().controllerDesc;
            d.states.Add(Build.State("Locomotion." + io.endAnimation, 2f, "Locomotion.Idle"));
            d.transitions.Add(Build.OnTrigger(io.triggerName, "Locomotion." + io.endAnimation));
            Scenery.Outline(go);
        }

        // World 1 digs from mission 18 on (ShovelModeManager) and finds the ball at 18; world 2
        // digs at once and finds it at mission 1.
        static void Digging(int world)
        {
            ShovelModeManager shovel = Object.FindObjectOfType<ShovelModeManager>();
            shovel.MoundPrefab = Resources.Load(Prefabs.WorldJobs.Mound) as GameObject;
            shovel.maxMounds = 2;
            shovel.timeBetweenMounds = 20f;
            shovel.possiblePositions = new List<Transform>
            {
                Build.Spot("MoundSpot1", null, new Vector3(-3f, 0f, 8f)),
                Build.Spot("MoundSpot2", null, new Vector3(2.5f, 0f, 5f)),
            };

            FindObject find = Build.Add<FindObject>(Build.Obj("FindObject"));
            find.objectFound = Resources.Load(Prefabs.WorldJobs.Ball) as GameObject;
            find.missionIndex = world == 1 ? 17 : 0;
            find.loadedPosition = Build.Spot("BallPosition", null, new Vector3(1.5f, 0.3f, 8f));
            find.floor = GameObject.Find("Floor");
        }

        // Two loops behind the play area that the spawn points (and so the ghosts) ride, from
        // mission 1 on: behind all that is tall and left of world 2's pump, so nothing hides a ghost.
        static void Ghosts()
        {
            WalkerGhostsManager ghosts = Object.FindObjectOfType<WalkerGhostsManager>();
            ghosts.phantom1Path = Prefabs.WorldJobs.Ghost;
            ghosts.SpawnPath = Prefabs.WorldJobs.GhostSpawn;
            ghosts.StartMissionIndex = 1;
            ghosts.splines = new[] { Path("GhostPath1", 19f), Path("GhostPath2", 23f) };
        }

        static GameObject Path(string name, float z)
        {
            GameObject go = Build.Obj(name);
            Spline spline = Build.Add<Spline>(go);
            spline.m_type = Spline.SplineType.Loop;
            foreach (Vector3 p in new[] { new Vector3(-8f, 0f, z), new Vector3(2f, 0f, z), new Vector3(2f, 0f, z + 2f), new Vector3(-8f, 0f, z + 2f) })
                spline.m_points.Add(new Spline.SplinePoint(p, Vector3.zero, Vector3.zero, Spline.SplinePointType.Corner));
            spline.BuildSegments();
            return go;
        }

        // Tapping it plays its animation and frightens the pet; three quick taps frighten it more.
        // The vulture also plays it when a mine explodes.
        public static GameObject Actor(string name, Vector3 position)
        {
            GameObject go = Build.Obj(name, null, position);
            Build.Box(go, new Vector3(1f, 2f, 1f), new Vector3(0f, 1f, 0f));
            AnimatorControllerDesc d = Build.Controller("Idle", "Tap", Build.State(name + " Tap", 1f, "Idle"));
            d.states.Add(Build.State(name + " MultiTap", 1f, "Idle"));
            d.transitions.Add(Build.OnTrigger("Tap2", name + " MultiTap"));
            Build.Animator(go, d);
            EnvironmentActorController actor = name == "Vulture" ? Build.Add<VultureAnimatorController>(go) : Build.Add<EnvironmentActorController>(go);
            actor.animationClip = new AnimationClip { name = name + " Tap" };
            actor.enableMultitap = true;
            actor.multiTapAnimationClip = new AnimationClip { name = name + " MultiTap" };
            actor.scaryTap = EnvironmentActorController.ScaryLevel.Scary;
            actor.scaryMultiTap = EnvironmentActorController.ScaryLevel.VeryScary;
            actor.TapSound = Build.Asset<AudioClip>("Sounds/Environment/" + name);
            actor.MultitapSound = Build.Asset<AudioClip>("Sounds/Environment/" + name + "2");
            actor.Volume = 1f;
            Scenery.Outline(go);
            return go;
        }
    }
}
