// The scenery parts of both worlds: the petting analytics, the camera's depth of field, a
// localized signpost, the tap glow of the props; in world 1 the owl, in world 2 the mine wagon.
// The scene files call it once the rest is built.
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Scenes
{
    static class Scenery
    {
        const int InteractiveLayer = 10;

        public static void Create(int world)
        {
            Build.Add<SelbevelAnimationsAnalytics>(Build.Obj("SelbevelAnimationsAnalytics"));
            GameObject camera = Camera.main.gameObject;
            DOFController dof = Build.Add<DOFController>(camera);
            dof.dofComponent = camera.GetComponent<DepthOfFieldScatter>();
            dof.curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            Sign(world == 1 ? "Sign To WildWest" : "Sign To Enviroment", new Vector3(-9.5f, 0f, 13f));
            if (world == 1) Owl();
            else Wagon();
        }

        static AnimationCurve Pulse() { return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f)); }

        // A tappable prop's glow: its mesh's rim colour pulses while idle until it is first tapped,
        // then once on each tap.
        public static OutlineBehaviour Outline(GameObject go)
        {
            OutlineBehaviour outline = Build.Add<OutlineBehaviour>(go);
            outline.touchableGameObject = Build.Obj(go.name + " Mesh", go.transform, new Vector3(0f, 1f, 0f)).AddComponent<MeshRenderer>();
            outline.touchableCurveAnimation = Pulse();
            outline.idleCurveAnimation = Pulse();
            return outline;
        }

        // A signpost by the portal: its art comes from the atlas of the game's language
        // (TextureLocalizer, as the scene loads) and glows when tapped (OutlineSprite).
        static void Sign(string name, Vector3 position)
        {
            GameObject go = Build.Obj(name, null, position);
            Build.Box(go, new Vector3(1.5f, 1f, 0.2f), new Vector3(0f, 1.5f, 0f));
            SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
            TextureLocalizer localizer = Build.Add<TextureLocalizer>(go);
            localizer.sprite = sprite;
            localizer.spriteRectOnAtlas = new Rect(0f, 0f, 256f, 128f);
            OutlineSprite outline = Build.Add<OutlineSprite>(go);
            outline.touchableGameObject = sprite;
            outline.touchableCurveAnimation = Pulse();
        }

        // World 1's owl, a scenery actor: its tap animation ends in DoTransform, which blends its
        // outline's materials into its other look.
        static void Owl()
        {
            GameObject owl = WorldJobs.Actor("Owl", new Vector3(-6f, 0f, 13f));
            Build.Event(owl.GetComponent<Animator>().controllerDesc, "Owl Tap", 0.9f, "DoTransform");
            Build.Add<OwlBehaviour>(owl).animationtrigger = "Owl Transform";
            OutlineBehaviour outline = owl.GetComponent<OutlineBehaviour>();
            outline.lerpMaterialsEnabled = true;
            outline.animationName = "Owl Transform";
            outline.lerpMaterialsCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        }

        // World 2's mine wagon, a prop: a tap loads it (SetRandomAnim: the cargo by mission, and the
        // pet's animation for it), the pet's React sends it out ("Move"), and the TNT explodes.
        static void Wagon()
        {
            string[] cargo = { "Diamond", "Miner", "TNT", "Spooky" };
            string[] pets = { "Vagoneta - Diamante", "Vagoneta - Minero", "Vagoneta - TNT", "Vagoneta - Fantasma" };
            GameObject go = Build.Obj("Mine Wagon", null, new Vector3(-5f, 0f, 9f), "Interactive", InteractiveLayer);
            Build.Box(go, new Vector3(1.5f, 1.5f, 2f), new Vector3(0f, 0.75f, 0f));
            // The pet plays at its side, out of the way of the next tap on it.
            Build.Obj("ApproachPosition", go.transform, new Vector3(-1.5f, 0f, -0.5f));
            InteractiveObject io = Build.Add<InteractiveObject>(go);
            io.selbevelTransform = Build.Spot("WagonSelbevelTransform", go.transform, new Vector3(-1.5f, 5f, -0.5f), 0f, 90f);
            io.cameraTransform = Build.Spot("WagonCameraTransform", go.transform, new Vector3(0f, 3f, -7f), 15f);
            io.stopMethod = InteractiveObject.StopMethod.BySelbevelAnimationEnd;
            io.backToMovingTime = 0.5f;
            io.receiver = go;
            io.message = "SetRandomAnim";

            // The wagon rests loaded with the cargo "Option" names; "Move" plays that cargo's ride.
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "Cargo0" };
            AnimatorControllerDesc pet = Object.FindObjectOfType<SelbevelCollidersReference>().GetComponent<Animator>().controllerDesc;
            for (int i = 0; i < cargo.Length; i++)
            {
                d.states.Add(Build.State("Cargo" + i, 1f, null, true));
                d.states.Add(Build.State("Wagon " + cargo[i], 2f, "Cargo" + i));
                d.transitions.Add(Build.OnTrigger("Move", "Wagon " + cargo[i], "Cargo" + i));
                for (int j = 0; j < cargo.Length; j++)
                    if (j != i) d.transitions.Add(new AnimatorTransitionDesc { intName = "Option", intValue = i, from = "Cargo" + j, to = "Cargo" + i });
                pet.states.Add(Build.State("Locomotion." + pets[i], 3f, "Locomotion.Idle", false, 0.5f, "React"));
                pet.transitions.Add(Build.OnTrigger("Wagon" + cargo[i], "Locomotion." + pets[i]));
            }
            Build.Event(d, "Wagon TNT", 0.2f, "Sparks");
            Build.Event(d, "Wagon TNT", 0.9f, "StopSparks");
            Build.Event(d, "Wagon TNT", 1f, "Explosion");
            Build.Animator(go, d);

            WagonAnimatorController wagon = Build.Add<WagonAnimatorController>(go);
            wagon.myInteractiveObject = io;
            wagon.animations = System.Array.ConvertAll(cargo, c => "Wagon " + c);
            wagon.selbevelTriggers = System.Array.ConvertAll(cargo, c => "Wagon" + c);
            wagon.selbevelAnimations = pets;
            wagon.diamondSound = Build.Asset<AudioClip>("Sounds/Environment/WagonDiamond");
            wagon.minerSound = Build.Asset<AudioClip>("Sounds/Environment/WagonMiner");
            wagon.tntSound = Build.Asset<AudioClip>("Sounds/Environment/WagonTNT");
            wagon.spookySound = Build.Asset<AudioClip>("Sounds/Environment/WagonSpooky");
            wagon.explosion = Build.Obj("Particle_Explosion", go.transform, new Vector3(0f, 1f, 0f)).AddComponent<ParticleSystem>();
            wagon.explosion.playOnAwake = false;
            ParticleSystem sparks = Build.Obj("Particle_Sparks", go.transform, new Vector3(0f, 0.3f, 0f)).AddComponent<ParticleSystem>();
            sparks.playOnAwake = false;
            wagon.sparks = new[] { sparks };
            Outline(go);
        }
    }
}
