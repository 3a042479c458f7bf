// The scenery parts of both worlds: the petting analytics, the camera's depth of field, the
// ambience, a localized signpost, the tap glow of the props; in world 1 the owl, the rain and the
// water near the lake, in world 2 the mine wagon. The scene files call it once the rest is built.
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Scenes
{
    static class Scenery
    {
        public static void Create(int world)
        {
            Build.Add<SelbevelAnimationsAnalytics>(Build.Obj("SelbevelAnimationsAnalytics"));
            GameObject camera = Camera.main.gameObject;
            DOFController dof = Build.Add<DOFController>(camera);
            dof.dofComponent = camera.GetComponent<DepthOfFieldScatter>();
            dof.curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            // Left of the portal, clear of it from wherever the camera stands.
            Sign(world == 1 ? "Sign To WildWest" : "Sign To Enviroment", new Vector3(-15f, 0f, 13f));
            if (world == 1)
            {
                Ambience(Group("Bosque", true, "Forest1", "Forest2"), Group("AguaLejos", true, "WaterFar"), Group("AguaCerca", false, "WaterNear"));
                Owl();
                Rain();
                NearLake();
            }
            else
            {
                Ambience(Group("Viento", true, "Wind1", "Wind2"));
                Wagon();
            }
        }

        static AnimationCurve Pulse() { return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f)); }

        // A tappable prop's glow: its mesh's rim colour pulses while idle until it is first tapped,
        // then once on each tap.
        public static void Outline(GameObject go)
        {
            OutlineBehaviour outline = Build.Add<OutlineBehaviour>(go);
            outline.touchableGameObject = Build.Obj(go.name + " Mesh", go.transform, new Vector3(0f, 1f, 0f)).AddComponent<MeshRenderer>();
            outline.touchableCurveAnimation = Pulse();
            outline.idleCurveAnimation = Pulse();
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

        // A group of looping ambient clips (Sounds/Ambient/<clip>), cross-faded every 10 to 20 s.
        static AmbientalSounds.AmbientalAudioGroup Group(string name, bool play, params string[] clips)
        {
            AmbientalSounds.AmbientalAudio[] sounds = new AmbientalSounds.AmbientalAudio[clips.Length];
            for (int i = 0; i < clips.Length; i++)
                sounds[i] = new AmbientalSounds.AmbientalAudio { audio = Build.Asset<AudioClip>("Sounds/Ambient/" + clips[i]), volume = 0.5f, FadeTime = 2f };
            return new AmbientalSounds.AmbientalAudioGroup { Name = name, Sounds = sounds, TimeToChange = new Vector2(10f, 20f), playGroup = play };
        }

        static void Ambience(params AmbientalSounds.AmbientalAudioGroup[] groups)
        {
            Build.Add<AmbientalSounds>(Build.Obj("AmbientalSounds")).SoundGroups = groups;
        }

        // World 1's owl, a scenery actor right of the ghosts' loops, where it hides none of them:
        // its tap animation ends in DoTransform, which blends its outline's materials into its
        // other look.
        static void Owl()
        {
            GameObject owl = WorldJobs.Actor("Owl", new Vector3(6f, 0f, 21f));
            Build.Event(owl.GetComponent<Animator>().controllerDesc, "Owl Tap", 0.9f, "DoTransform");
            Build.Add<OwlBehaviour>(owl).animationtrigger = "Owl Transform";
            OutlineBehaviour outline = owl.GetComponent<OutlineBehaviour>();
            outline.lerpMaterialsEnabled = true;
            outline.animationName = "Owl Transform";
            outline.lerpMaterialsCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        }

        // World 1 rains (LevelConfig.rainEnabled): a minute calm, half a minute of rain, thunder
        // (the lightning flash of WhackAGhost) every 12 s of it; the campfire dims meanwhile.
        static void Rain()
        {
            LevelConfig config = Object.FindObjectOfType<LevelConfig>();
            config.rainEnabled = true;
            GameObject go = Build.Obj("Rain", null, new Vector3(0f, 8f, 8f));
            GameObject rain = Build.Obj("Particle_Rain", go.transform);
            config.rainParticles = new[] { rain.AddComponent<ParticleSystem>() };
            rain.SetActive(false);
            config.dropParticle = Build.Obj("Particle_Drops", go.transform).AddComponent<ParticleSystem>();
            config.dropParticle.maxParticles = 200;
            RainBehaviour weather = Build.Add<RainBehaviour>(go);
            weather.calmDuration = 60f;
            weather.rainDuration = 30f;
            weather.calmFogColor = RenderSettings.fogColor;
            weather.rainFogColor = new Color(0.3f, 0.3f, 0.35f, 1f);
            weather.calmFogStart = 30f;
            weather.rainFogStart = 5f;
            weather.flash = Object.FindObjectOfType<RenderFlash>();
            weather.RainSound = Build.Asset<AudioClip>("Sounds/Environment/Rain");
            weather.rainVolume = 0.6f;
            weather.ThunderSounds = new[] { Build.Asset<AudioClip>("Sounds/Environment/Thunder") };
        }

        // The lake's shore in world 1: the pet walking into it (its WaterSoundController knows the
        // trigger by name) swaps the far water's sound for the near one. Taps go through it.
        static void NearLake()
        {
            GameObject shore = Build.Obj("Mission2Transform_NearLake", null, new Vector3(3f, 0f, 2f), null, Build.IgnoreRaycastLayer);
            Build.Box(shore, new Vector3(4f, 2f, 3f)).isTrigger = true;
            shore.AddComponent<Rigidbody>().isKinematic = true;
            Build.Add<WaterSoundController>(Object.FindObjectOfType<SelbevelCollidersReference>().gameObject);
        }

        // World 2's mine wagon, a prop: a tap loads it (SetRandomAnim: the cargo by mission, and the
        // pet's animation for it), the pet's React sends it out ("Move"), and the TNT explodes.
        static void Wagon()
        {
            string[] cargo = { "Diamond", "Miner", "TNT", "Spooky" };
            string[] pets = { "Vagoneta - Diamante", "Vagoneta - Minero", "Vagoneta - TNT", "Vagoneta - Fantasma" };
            GameObject go = Build.Obj("Mine Wagon", null, new Vector3(0f, 0f, 10f), "Interactive", Build.InteractiveLayer);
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
