// The missions' parts of both worlds: the HUD's current-mission label, the places and handlers
// that complete Missions_Environment_{world}'s missions (the portals carry their own handler),
// the camera button's tutorial indicator and the mission sounds.
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Scenes
{
    static class Missions
    {
        // The Missions button as the other buttons, but starting in ButtonShow, whose RefreshLabel
        // events give a world's load (or the animator coming back on) that world's mission, as it
        // starts (before an indicator stops it) and as it ends (a mission started while it plays
        // has no "Update"); plus
        // "Update", which refreshes the label, the counter's beat, and "Empty", which takes the
        // shown label out (MissionLabelHidding, the button still shown) until "Show" brings the
        // button in again or another "Empty" refreshes it back.
        static AnimatorControllerDesc MissionsButtonAnimator()
        {
            AnimatorControllerDesc d = WorldUI.HudButtonAnimator();
            d.defaultState = "ButtonShow";
            Build.Event(d, "ButtonShow", 0f, "RefreshLabel");
            Build.Event(d, "ButtonShow", 0.3f, "RefreshLabel");
            d.states.Add(Build.State("MissionLabelUpdate", 0.6f, "ButtonShowing", false, 0.3f, "RefreshLabel"));
            d.states.Add(Build.State("MissionLabelTextBeat", 0.4f, "ButtonShowing"));
            AnimatorStateDesc labelOut = Build.State("MissionLabelHidding", 1f, null, true);
            labelOut.colliderEnabled = true;
            d.states.Add(labelOut);
            d.transitions.Add(Build.OnTrigger("Update", "MissionLabelUpdate", "ButtonShowing"));
            d.transitions.Add(Build.OnTrigger("Empty", "MissionLabelHidding", "ButtonShowing"));
            d.transitions.Add(Build.OnTrigger("Empty", "MissionLabelUpdate", "MissionLabelHidding"));
            return d;
        }

        // A place on the ground the pet walks into; taps go through it to the ground.
        static GameObject Area(string name, Vector3 position)
        {
            GameObject go = Build.Obj(name, null, position, null, Build.IgnoreRaycastLayer);
            Build.Box(go, new Vector3(4f, 2f, 4f)).isTrigger = true;
            go.AddComponent<Rigidbody>().isKinematic = true;
            return go;
        }

        public static void Create(int world)
        {
            UIController ui = Object.FindObjectOfType<UIController>();
            PetLevelMenuController menu = ui.petLevelMenu;
            menu.MissionsBtn.GetComponent<Animator>().controllerDesc = MissionsButtonAnimator();
            Build.Add<LabelUpdateController>(menu.MissionsBtn).label = menu.MissionLabelDescriptions.GetComponent<UILabel>();
            Build.Add<CurrentMissionUIController>(menu.MissionLabelDescriptions);

            GameObject arrow = Build.Obj("CameraBtnIndicator", ui.transform, new Vector3(560f, -180f, 0f), null, Build.UILayer);
            arrow.AddComponent<UISprite>().spriteName = "Indicator";
            AnimatorControllerDesc d = Build.Controller("IndicatorHidden", "show", Build.State("IndicatorShown", 1f, null, true));
            d.transitions.Add(Build.OnTrigger("hide", "IndicatorHidden"));
            Animator arrowAnimator = Build.Animator(arrow, d);
            arrow.SetActive(false);
            IndicatorUIHandler indicator = Build.Add<IndicatorUIHandler>(Build.Obj("CameraBtnIndicatorHandler", ui.transform, Vector3.zero, null, Build.UILayer));
            indicator.asociatedTo = menu.CameraBtn;
            indicator.UIIndicator = arrow;
            indicator.indicatorAnimator = arrowAnimator;

            GameObject handlers = Build.Obj("MissionHandlers");
            MissionSound sounds = Build.Add<MissionSound>(handlers);
            sounds.MissionSounds = new[] { new MissionSound.MissonSoundStruct { World = world, Mission = 2,
                missionEventType = MissionSound.MissonSoundStruct.MissionEventType.OnEnd, audio = Build.Asset<AudioClip>("Sounds/Missions/Mission" + world), delay = 0.5f } };

            // While a hand indicator points at one HUD button, the others take no clicks.
            foreach (GameObject button in new[] { menu.YoutubeBtn, menu.InfoBtn, menu.SnackBtn, menu.MissionsBtn, menu.CameraBtn, menu.GaleryBtn })
                Build.Add<ButtonColliderDisablerWhenUIIndicator>(button);

            if (world == 1)
            {
                // World 1's tutorial exceptions: the journal's steps 8 and 9, the mission label
                // around mission 4 and steps 8 and 17, mission 5's two-step label; step 10 once
                // the pet roams at mission 5; step 15 from the info button at mission 90.
                Build.Add<IndividualExceptionTutorials>(menu.gameObject);
                Mision6ExceptionHandler mission5 = Build.Add<Mision6ExceptionHandler>(menu.gameObject);
                mission5.missionLabel = menu.MissionLabelDescriptions.GetComponent<UILabel>();
                mission5.missionBtnAnimator = menu.MissionsBtn.GetComponent<Animator>();
                TutorialMovingAroundHandler roaming = Build.Add<TutorialMovingAroundHandler>(Build.Obj("TutorialMovingAroundHandler"));
                roaming.World = 1;
                roaming.Mission = 5;
                roaming.Tutorial = 10;
                roaming.MovingAroundState = MovingAroundController.MovingAroundState.moving;
                LaunchTutorialInUI credits = Build.Add<LaunchTutorialInUI>(menu.InfoBtn);
                credits.world = 1;
                credits.Tutorial = 15;
                credits.MissionIndex = 90;

                // The hidden-object game's launcher is hidden until mission 5, where the board
                // closing shows it.
                GameObject hog = GameObject.Find("HOG Launcher");
                Build.Add<ScaleOnEnableBehaviour>(hog);
                ActivationActorHandler actor = Build.Add<ActivationActorHandler>(hog);
                actor.world = 1;
                actor.missionActivation = 5;
                actor.isActivateWithEvent = true;
                ActivationEventHandler afterBoard = Build.Add<ActivationEventHandler>(Build.Obj("HOG Launcher Activation"));
                afterBoard.actorName = hog.name;
                afterBoard.Index = 5;
                afterBoard.eventType = ActivationEventHandler.EventType.MissionAfterBoard;

                // The places (the shade's too) lie in the front row, where nothing stands between
                // the camera and their centre.
                // Mission 2: walk into the campfire's clearing; an arrow over it shows while it is current.
                Build.Add<MissionColliderHandler>(Area("Campfire Clearing", new Vector3(-8f, 0f, 1f))).IndexOfMission = 2;
                GameObject arrow3D = Build.Obj("CampfireIndicator", null, new Vector3(-8f, 3f, 1f));
                arrow3D.AddComponent<MeshRenderer>();
                IndicatorHandler campfire = Build.Add<IndicatorHandler>(arrow3D);
                campfire.eventType = IndicatorHandler.EventType.Mission;
                campfire.missionIndex = 2;
                // Mission 4: howl on the hilltop.
                Build.Add<AnimationInPositionMissionHandler>(Area("Hilltop", new Vector3(7f, 0f, 1f)));
            }
            else
            {
                // Mission 4: any walk; mission 5: stretch in the shade.
                Build.Add<MissionMovementHandler>(handlers).IndexOfMission = 4;
                Build.Add<AnimationInPositionMissionHandler>(Area("Shade", new Vector3(7f, 0f, 1f)));
            }
        }
    }
}
