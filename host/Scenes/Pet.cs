// The pet "Selbevel Doo New 5" of both worlds: its components, body colliders (named as
// MissionManager's touch zones), IK parts and the references SelbevelCollidersReference holds.
using UnityEngine;
using UnityEngine.Simulation;
using RootMotion.FinalIK;

namespace Host.Scenes
{
    /// <summary>
    /// Builds the pet's whole object tree in code and collects its parts and components in
    /// SelbevelCollidersReference.
    /// </summary>
    static class Pet
    {
        // Idle, and the idle behaviours MovingAround's timers ask for (howl, stretch, sit, sleep).
        static AnimatorControllerDesc PetAnimator()
        {
            // State names carry the "Locomotion." prefix. The trigger names below must match those
            // in WorldJobs.Petting's table, such as "AutoHowl" and "Stretching" for its Own
            // entries.
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "Locomotion.Idle" };
            // Idle, Sit and Sleep have no following state. StandUp, the howl and the stretch
            // return to Idle after 0.6, 2 and 2.5 s.
            d.states.Add(Build.State("Locomotion.Idle", 2f, null, true));
            d.states.Add(Build.State("Locomotion.StandUp", 0.6f, "Locomotion.Idle"));
            d.states.Add(Build.State("Locomotion.Selbevel howl", 2f, "Locomotion.Idle"));
            d.states.Add(Build.State("Locomotion.Idle estirandose", 2.5f, "Locomotion.Idle"));
            d.states.Add(Build.State("Locomotion.Sit", 2f, null, true));
            d.states.Add(Build.State("Locomotion.Sleep", 2f, null, true));
            d.transitions.Add(Build.OnTrigger("StandUp", "Locomotion.StandUp"));
            d.transitions.Add(Build.OnTrigger("AutoHowl", "Locomotion.Selbevel howl"));
            d.transitions.Add(Build.OnTrigger("Stretching", "Locomotion.Idle estirandose"));
            // The pet sits and lies down to sleep from idling (sleep also from sitting), and gets up
            // when the bool is cleared; a howl or stretch plays whole and the pose comes back after it.
            d.transitions.Add(Build.OnBool("Sleep", true, "Locomotion.Sleep", "Locomotion.Idle"));
            // Setting Sleep leaves either Idle or Sit, but clearing it always lands in Idle, never
            // back in Sit.
            d.transitions.Add(Build.OnBool("Sleep", true, "Locomotion.Sleep", "Locomotion.Sit"));
            d.transitions.Add(Build.OnBool("Sleep", false, "Locomotion.Idle", "Locomotion.Sleep"));
            // SitDown has transitions only to and from Idle; none leaves Sleep.
            d.transitions.Add(Build.OnBool("SitDown", true, "Locomotion.Sit", "Locomotion.Idle"));
            d.transitions.Add(Build.OnBool("SitDown", false, "Locomotion.Idle", "Locomotion.Sit"));
            return d;
        }

        static Collider Part(string name, Transform pet, Vector3 position, float size)
        {
            // Each body zone is a child cube of side size, tagged "Player" on the Player layer.
            GameObject go = Build.Obj(name, pet, position, "Player", Build.PlayerLayer);
            return Build.Box(go, new Vector3(size, size, size));
        }

        static GrabSelbevelController Hand(string name, Transform pet, Vector3 position)
        {
            // The target is a separate child of the pet at the same start point, not a child of
            // the hand, so moving the hand's object does not carry the target along.
            GameObject go = Build.Obj(name, pet, position, null, Build.PlayerLayer);
            GrabSelbevelController grab = Build.Add<GrabSelbevelController>(go);
            grab.ik = go.AddComponent<CCDIK>();
            grab.inputTransform = Build.Obj(name + "Target", pet, position).transform;
            return grab;
        }

        // A foot's step: a small trigger under it, out of the way of taps, that plays a walk or run
        // step as it meets the floor.
        static WalkSoundController Foot(string name, Transform pet, Vector3 position)
        {
            // Sitting on the Ignore Raycast layer keeps the sole out of taps. The kinematic
            // Rigidbody lets its trigger report contact with static colliders such as the floor,
            // while physics never moves the foot.
            GameObject go = Build.Obj(name, pet, position, null, Build.IgnoreRaycastLayer);
            SphereCollider sole = go.AddComponent<SphereCollider>();
            sole.isTrigger = true;
            sole.radius = 0.08f;
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<AudioSource>();
            WalkSoundController step = Build.Add<WalkSoundController>(go);
            // Each foot holds two walk clips and two run clips, with RunSpeed set to 2.
            step.RunSpeed = 2f;
            step.WalkSounds = new[] { Build.Asset<AudioClip>("Sounds/Steps/Walk1"), Build.Asset<AudioClip>("Sounds/Steps/Walk2") };
            step.RunSounds = new[] { Build.Asset<AudioClip>("Sounds/Steps/Run1"), Build.Asset<AudioClip>("Sounds/Steps/Run2") };
            return step;
        }

        public static GameObject Create(Vector3 position)
        {
            GameObject pet = Build.Obj("Selbevel Doo New 5", null, position, "Player", Build.PlayerLayer);
            Transform t = pet.transform;

            Animator animator = Build.Animator(pet, PetAnimator());
            NavMeshAgent nav = pet.AddComponent<NavMeshAgent>();
            nav.speed = 3.5f;
            nav.stoppingDistance = 0.1f;
            // The agent's radius of 0.5 equals the body sphere's radius set below.
            nav.radius = 0.5f;

            SphereCollider global = pet.AddComponent<SphereCollider>();
            // The centre sits 0.8 up, the height shared by the mesh child and "Center", so the 0.5
            // sphere spans 0.3 to 1.3.
            global.center = new Vector3(0f, 0.8f, 0f);
            // The body's core: the touch zones stick out of it, so a drag or swipe can start on them.
            global.radius = 0.5f;

            Agent agent = Build.Add<Agent>(pet);
            agent.touchGroundParticleName = "Particle_Touch_Ground";
            agent.digGroundParticleName = "Particle_Dig_Ground";
            // speedByDistance is the straight 0-to-1 curve, so on that range its output equals its
            // input; for example, 0.4 gives 0.4.
            agent.speedByDistance = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            agent.minSquaredDistanceToStartWalk = 1f;
            agent.lookingCenterOffset = new Vector3(0f, 1f, 0f);

            SelbevelAnimatorController anim = Build.Add<SelbevelAnimatorController>(pet);
            anim.myAnimator = animator;

            // One LookAtIK on the root is shared by AttentionManager and the references holder.
            LookAtIK lookAt = pet.AddComponent<LookAtIK>();
            AttentionManager attention = Build.Add<AttentionManager>(pet);
            attention.lookAtIK = lookAt;
            Rotator rotator = Build.Add<Rotator>(pet);
            Positionator positionator = Build.Add<Positionator>(pet);

            // The mesh child sits at body centre, stretched to 1 x 1.6 x 1.8.
            GameObject mesh = Build.Obj("Selbevel Mesh", t, new Vector3(0f, 0.8f, 0f), null, Build.PlayerLayer);
            mesh.transform.localScale = new Vector3(1f, 1.6f, 1.8f);
            SkinnedMeshRenderer renderer = mesh.AddComponent<SkinnedMeshRenderer>();
            Build.Add<SelbevelRendererBehaviour>(mesh);
            // A photo mission aimed at the pet (by its name) completes while its mesh is in view.
            Build.Add<PhotoMissionHandler>(pet);

            SelbevelCollidersReference refs = Build.Add<SelbevelCollidersReference>(pet);
            // This is the child's SkinnedMeshRenderer, not a renderer on the root.
            refs.renderer = renderer;
            refs.myTransform = t;
            refs.agent = agent;
            refs.attentionManager = attention;
            refs.lookAtIk = lookAt;
            refs.rotator = rotator;
            refs.positionator = positionator;
            refs.animController = anim;
            refs.center = Build.Obj("Center", t, new Vector3(0f, 0.8f, 0f)).transform;
            refs.global = global;
            // The zones face +z. The face zone is 0.85 forward and the rear-head zone 0.4 forward,
            // on either side of the head cube at 0.6. The chest and back sit 0.35 ahead of and 0.3
            // behind the centre, at its height.
            refs.head = Part("Ctrl_Cabeza", t, new Vector3(0f, 1.3f, 0.6f), 0.4f);
            refs.headFront = Part("HeadFront", t, new Vector3(0f, 1.3f, 0.85f), 0.2f);
            refs.headRear = Part("HeadRear", t, new Vector3(0f, 1.45f, 0.4f), 0.2f);
            refs.neck = Part("Neck", t, new Vector3(0f, 1.05f, 0.45f), 0.25f);
            refs.chest = Part("Ctrl_Pecho", t, new Vector3(0f, 0.8f, 0.35f), 0.4f);
            refs.back = Part("Ctrl_Pelvis", t, new Vector3(0f, 0.8f, -0.3f), 0.4f);
            refs.leftArm = Part("PantherLArm2", t, new Vector3(-0.25f, 0.5f, 0.35f), 0.2f);
            refs.rightArm = Part("PantherRArm2", t, new Vector3(0.25f, 0.5f, 0.35f), 0.2f);
            refs.leftHandCollider = Part("PantherLLegArmDigit02", t, new Vector3(-0.25f, 0.1f, 0.4f), 0.15f);
            refs.rightHandCollider = Part("PantherRLegArmDigit02 1", t, new Vector3(0.25f, 0.1f, 0.4f), 0.15f);
            refs.leftLeg = Part("PantherLLeg2 1", t, new Vector3(-0.25f, 0.4f, -0.35f), 0.2f);
            refs.rightLeg = Part("PantherRLeg2 1", t, new Vector3(0.25f, 0.4f, -0.35f), 0.2f);
            refs.leftFootCollider = Part("PantherLFoot", t, new Vector3(-0.25f, 0.05f, -0.4f), 0.15f);
            refs.rightFootCollider = Part("PantherRFoot", t, new Vector3(0.25f, 0.05f, -0.4f), 0.15f);
            // These 0.1 cubes sit 1.2 ahead of and behind the centre, outside the 0.5 body sphere.
            refs.frontQuad = Part("FrontQuad", t, new Vector3(0f, 0.8f, 1.2f), 0.1f);
            refs.rearQuad = Part("RearQuad", t, new Vector3(0f, 0.8f, -1.2f), 0.1f);
            // The hands are the hand colliders' own transforms, with finger points 0.05 ahead of
            // each.
            refs.leftHand = refs.leftHandCollider.transform;
            refs.rightHand = refs.rightHandCollider.transform;
            refs.leftFingers = Build.Obj("LeftFingers", refs.leftHand, new Vector3(0f, 0f, 0.05f)).transform;
            refs.rightFingers = Build.Obj("RightFingers", refs.rightHand, new Vector3(0f, 0f, 0.05f)).transform;
            // The IK hands start 0.3 high, between the arm zones at 0.5 and the hand colliders at
            // 0.1.
            refs.leftHandIkController = Hand("LeftHandIK", t, new Vector3(-0.25f, 0.3f, 0.4f));
            refs.rightHandIkController = Hand("RightHandIK", t, new Vector3(0.25f, 0.3f, 0.4f));
            // Four soles sit 0.05 high under the hand colliders (z 0.4) and the feet (z -0.4). The
            // array order is left hand, right hand, left foot, right foot.
            refs.walkSoundControllers = new[] { Foot("StepLeftHand", t, new Vector3(-0.25f, 0.05f, 0.4f)), Foot("StepRightHand", t, new Vector3(0.25f, 0.05f, 0.4f)),
                Foot("StepLeftFoot", t, new Vector3(-0.25f, 0.05f, -0.4f)), Foot("StepRightFoot", t, new Vector3(0.25f, 0.05f, -0.4f)) };
            return pet;
        }
    }
}
