// What the world jobs load or hold: the pet's animation table (MovingAroundController.animationsData),
// the mound, the ball FindObject digs up, the walker ghost and its spawn point, and the scary
// ghost (world 1) and mummy (world 2) that appear while the pet idles.
using System.Collections.Generic;
using UnityEngine;

namespace Host.Prefabs
{
    /// <summary>
    /// Pairs each prop and ghost resource path with a factory that builds that object from code,
    /// and supplies the pet's animation table.
    /// </summary>
    static class WorldJobs
    {
        /// <summary>
        /// These paths are the keys Register hands to Builders.Prefab, so a load must use exactly
        /// these strings; the two scarer paths are written inline in Register.
        /// </summary>
        public const string Mound = "Prefabs/Props/Mound", Ball = "Prefabs/Props/Ball";
        public const string Ghost = "Prefabs/Ghosts/GhostWalker", GhostSpawn = "Prefabs/Ghosts/GhostSpawn";

        /// <summary>
        /// Each factory is passed as a delegate and is not called here; the two scarers share
        /// Scarer and differ only in the name given to their GameObject.
        /// </summary>
        public static void Register()
        {
            Builders.Prefab(Mound, MoundPrefab);
            Builders.Prefab(Ball, BallPrefab);
            Builders.Prefab(Ghost, GhostPrefab);
            Builders.Prefab(GhostSpawn, GhostSpawnPrefab);
            Builders.Prefab("Prefabs/Scary Ghost", () => Scarer("Scary Ghost"));
            Builders.Prefab("Prefabs/Scary Mummy", () => Scarer("Scary Mummy"));
        }

        /// <summary>
        /// Every entry built here stands on Pose.StandUp, has no end-of-animation subscription and
        /// has empty mission priority lists. isBool sets exclusiveBool as well, so the two drag
        /// strokes (passed true) are bool-driven and exclusive, while every other entry is neither.
        /// </summary>
        static SelbevelPetAnimationData Anim(MovingAroundController.MovingAroundState state, InputType input, SelbevelParts part,
            string animation, string trigger, bool isBool = false)
        {
            return new SelbevelPetAnimationData
            {
                activatedState = state, inputType = input, part = part, animationName = animation, triggerName = trigger,
                isBool = isBool, exclusiveBool = isBool, activeOnPose = Pose.StandUp, subscribeToEndOfAnim = "",
                priorityInMissionsLevel1 = new List<int>(), priorityInMissionsLevel2 = new List<int>(),
            };
        }

        // An animation of the pet's own that raises OnAnimationExecuted as the petting ones do:
        // listed so the lookup finds it, disabled so input never picks it.
        static SelbevelPetAnimationData Own(string animation, string trigger)
        {
            // Its animation and trigger names are the ones the pet's animator in Pet uses: the
            // "Locomotion.Selbevel howl" and "Locomotion.Idle estirandose" states, reached by the
            // "AutoHowl" and "Stretching" triggers.
            SelbevelPetAnimationData d = Anim(MovingAroundController.MovingAroundState.touching, InputType.tap, SelbevelParts.Nothing, animation, trigger);
            d.disabled = true;
            return d;
        }

        // The pet's answers to touches, all standing (touch mode makes the pet stand up first),
        // and its idle howl and stretch.
        public static List<SelbevelPetAnimationData> Petting()
        {
            // Short aliases keep the table below readable.
            const MovingAroundController.MovingAroundState to = MovingAroundController.MovingAroundState.transitionToTouching;
            const MovingAroundController.MovingAroundState on = MovingAroundController.MovingAroundState.touching;
            // A tap on the face brings the camera up to the head and back as the animation plays.
            SelbevelPetAnimationData face = Anim(on, InputType.tap, SelbevelParts.HeadFront, "Toque cabeza", "TapHead");
            // Only the HeadFront tap carries this camera move. The HeadRear tap plays the same
            // "Toque cabeza" with the same "TapHead" trigger but leaves the camera alone. The
            // camera goes to offset (0, 0.6, -2.2) in 0.5 s and back in 0.5 s, both times along
            // linear curves from (0, 0) to (1, 1).
            face.cameraBehaviour = new CameraBehaviourData
            {
                activateMovement = true, toOffsetPosition = new Vector3(0f, 0.6f, -2.2f), animationTime = 0.5f, backFromAnimationTime = 0.5f,
                movementSpeed = AnimationCurve.Linear(0f, 0f, 1f, 1f), backMovementSpeed = AnimationCurve.Linear(0f, 0f, 1f, 1f),
            };
            // A tap and a multi-tap while changing to touch mode both play the greeting. In touch
            // mode a multi-tap on no part laughs, and left and right swipes spin that way.
            return new List<SelbevelPetAnimationData>
            {
                Anim(to, InputType.tap, SelbevelParts.Nothing, "Saludo", "Hello"),
                Anim(to, InputType.multiTap, SelbevelParts.Nothing, "Saludo", "Hello"),
                face,
                Anim(on, InputType.tap, SelbevelParts.HeadRear, "Toque cabeza", "TapHead"),
                Anim(on, InputType.tap, SelbevelParts.Chest, "Toque pecho", "TapChest"),
                Anim(on, InputType.multiTap, SelbevelParts.Nothing, "Risa", "Laugh"),
                Anim(on, InputType.drag, SelbevelParts.Back, "Caricia espalda", "StrokeBack", true),
                Anim(on, InputType.drag, SelbevelParts.Chest, "Caricia pecho", "StrokeChest", true),
                Anim(on, InputType.swipeLeft, SelbevelParts.Nothing, "Giro izquierda", "SpinLeft"),
                Anim(on, InputType.swipeRight, SelbevelParts.Nothing, "Giro derecha", "SpinRight"),
                Own("Selbevel howl", "AutoHowl"),
                Own("Idle estirandose", "Stretching"),
            };
        }

        static GameObject MoundPrefab()
        {
            GameObject go = new GameObject("Mound");
            // The 1 x 0.5 x 1 box is centred 0.25 up, so it spans from the root's height to 0.5
            // above it.
            Build.Box(go, new Vector3(1f, 0.5f, 1f), new Vector3(0f, 0.25f, 0f));
            MoundController mound = Build.Add<MoundController>(go);
            mound.meshMound = Build.Obj("MoundMesh", go.transform).transform;
            // Both tweens sit on the same object; only the appear and disappear fields tell them
            // apart.
            mound.appear = go.AddComponent<TweenScale>();
            mound.disappear = go.AddComponent<TweenScale>();
            // The delegate names "Disable" by string, so that method on MoundController must keep
            // this exact name.
            mound.disappear.onFinished.Add(new EventDelegate(mound, "Disable"));
            mound.showIndicatorOnMission = -1;
            return go;
        }

        static GameObject BallPrefab()
        {
            GameObject go = new GameObject("Ball");
            // The Rigidbody puts the ball under physics. Its radius 0.3 sphere is the same
            // collider handed to BallBehaviour, and a drag force is twice a tap force (4 against
            // 2).
            go.AddComponent<Rigidbody>();
            SphereCollider sphere = go.AddComponent<SphereCollider>();
            sphere.radius = 0.3f;
            BallBehaviour ball = Build.Add<BallBehaviour>(go);
            ball.sphereCollider = sphere;
            ball.tapForce = 2f;
            ball.dragForce = 4f;
            ball.tappedSound = Build.Asset<AudioClip>("Sounds/Props/BallTap");
            ball.hitTheFloorSound = Build.Asset<AudioClip>("Sounds/Props/BallFloor");
            return go;
        }

        // Fades in and out through its material's "_Transparency"; "Die" plays its death.
        static GameObject GhostPrefab()
        {
            GameObject go = new GameObject("GhostWalker");
            // The 1 x 2 x 1 box is centred 1 up, covering the ghost from its base to 2 units high.
            Build.Box(go, new Vector3(1f, 2f, 1f), new Vector3(0f, 1f, 0f));
            // The ghost starts in "Walk"; the "Die" trigger takes it to "Dead", which has no state
            // after it.
            Build.Animator(go, Build.Controller("Walk", "Die", Build.State("Dead", 1f, null, true)));
            GhostWalker ghost = Build.Add<GhostWalker>(go);
            ghost.myAnimatorController = Build.Add<AnimatorController>(go);
            // myRenderer is the MeshRenderer of the GhostMesh child at body height. The eyes child
            // gets no component, and nothing keeps a reference to it.
            ghost.myRenderer = Build.Obj("GhostMesh", go.transform, new Vector3(0f, 1f, 0f)).AddComponent<MeshRenderer>();
            Build.Obj("GhostEyes", go.transform, new Vector3(0f, 1.5f, 0.3f));
            ghost.source = go.AddComponent<AudioSource>();
            ghost.dieSound = Build.Asset<AudioClip>("Sounds/Ghosts/Die");
            ghost.idleSound = Build.Asset<AudioClip>("Sounds/Ghosts/Moan");
            ghost.scaryLevel = EnvironmentActorController.ScaryLevel.Scary;
            // The mover is already started and faces along its path; no spline is set on it here.
            SplineMover mover = Build.Add<SplineMover>(go);
            mover.started = true;
            mover.lookAtFront = true;
            return go;
        }

        // A spawn point rides its spline like the ghost it hands that spline to.
        static GameObject GhostSpawnPrefab()
        {
            GameObject go = new GameObject("GhostSpawn");
            Build.Add<GhostSpawnManager>(go);
            Build.Add<SplineMover>(go).started = true;
            return go;
        }

        /// <summary>
        /// The name passed in becomes the GameObject's name, the only difference between the two
        /// scarers.
        /// </summary>
        static GameObject Scarer(string name)
        {
            GameObject go = new GameObject(name);
            // The scarer floats by default; the "Scare" trigger plays "Boo" for 1 s, after which
            // it floats again.
            Build.Animator(go, Build.Controller("Float", "Scare", Build.State("Boo", 1f, "Float")));
            GhostScarer scarer = Build.Add<GhostScarer>(go);
            scarer.myAnimatorController = Build.Add<AnimatorController>(go);
            scarer.myRenderer = Build.Obj("Mesh", go.transform, new Vector3(0f, 1f, 0f)).AddComponent<MeshRenderer>();
            // These strings must stay equal to the trigger and state names of the controller built
            // above.
            scarer.scareTrg = "Scare";
            scarer.scareAnim = "Boo";
            scarer.scarySound = Build.Asset<AudioClip>("Sounds/Ghosts/Boo");
            return go;
        }
    }
}
