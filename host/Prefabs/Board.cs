// Prefabs/UI/Board1 and Board2, the world boards the journal's Map and a tutorial's Board step
// open (tiles with TileConfig, the board's camera between its bounds, its close button and the
// treasure's price), and Prefabs/Reward Chest, which ChestManager places when a treasure is found.
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Prefabs
{
    static class Board
    {
        public static void Register()
        {
            Builders.Prefab("Prefabs/UI/Board1", () => Create(1));
            Builders.Prefab("Prefabs/UI/Board2", () => Create(2));
            Builders.Prefab("Prefabs/Reward Chest", Chest);
        }

        // Shows on opening; "Hide" plays "BoardHide".
        static AnimatorControllerDesc BoardAnimator()
        {
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "BoardShow" };
            d.states.Add(Build.State("BoardShow", 0.4f, "BoardShowing"));
            d.states.Add(Build.State("BoardShowing", 1f, null, true));
            d.states.Add(Build.State("BoardHide", 0.4f, "BoardHidden"));
            d.states.Add(Build.State("BoardHidden", 1f, null, true));
            d.transitions.Add(Build.OnTrigger("Hide", "BoardHide"));
            return d;
        }

        static GameObject Create(int world)
        {
            // Far below the world, out of the way of its cameras.
            GameObject go = Build.Obj("Board" + world, null, new Vector3(0f, -2000f, 0f), null, Build.UILayer);
            Build.Animator(go, BoardAnimator());
            Build.Add<MapInitiator>(go);
            BoardController board = Build.Add<BoardController>(go);

            GameObject cam = Build.Obj("BoardCamera", go.transform, new Vector3(0f, 0f, -10f), null, Build.UILayer);
            Camera camera = cam.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 5f;
            camera.cullingMask = 1 << Build.UILayer;
            BoardCamera boardCamera = Build.Add<BoardCamera>(cam);
            boardCamera.speed = 1f;
            boardCamera.sensitivity = 0.02f;
            Build.Obj("LeftBound", go.transform, new Vector3(-16f, 8f, 0f), null, Build.UILayer);
            Build.Obj("RightBound", go.transform, new Vector3(16f, -8f, 0f), null, Build.UILayer);

            // Clues along the path, a costume reward and, at its end, the treasure.
            TileConfig.TileState[] tiles = { TileConfig.TileState.Clue, TileConfig.TileState.Reward, TileConfig.TileState.Clue, TileConfig.TileState.Treasure };
            for (int i = 0; i < tiles.Length; i++)
            {
                GameObject t = UI.Button("Tile" + i, go.transform);
                t.transform.localPosition = new Vector3(-6f + 4f * i, 0f, 0f);
                TileConfig tile = Build.Add<TileConfig>(t);
                tile.Index = i;
                tile.ContentType = tiles[i];
                if (tiles[i] == TileConfig.TileState.Reward) tile.RewardKind = TileConfig.ObjectKind.Map_Costume;
            }

            board.closeButton = UI.Button("BoardCloseBtn", go.transform);
            board.price = Build.Obj("Price", go.transform, Vector3.zero, null, Build.UILayer);
            Build.Label("PriceLabel", board.price.transform, "Board_Treasure");
            board.price.SetActive(false);
            return go;
        }

        // Hidden until "Pop" plays "Entrada" (Appear); "Open" plays "Abrir" (OpenChest, then End).
        static AnimatorControllerDesc ChestAnimator()
        {
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "Hidden" };
            d.states.Add(Build.State("Hidden", 1f, null, true));
            d.states.Add(Build.State("Entrada", 1f, "Idle", false, 0.1f, "Appear"));
            d.states.Add(Build.State("Idle", 1f, null, true));
            d.states.Add(Build.State("Abrir", 1.5f, "Opened", false, 0.5f, "OpenChest", 1.4f, "End"));
            d.states.Add(Build.State("Opened", 1f, null, true));
            d.transitions.Add(Build.OnTrigger("Pop", "Entrada", "Hidden"));
            d.transitions.Add(Build.OnTrigger("Open", "Abrir", "Idle"));
            return d;
        }

        // The pet walks up, the chest opens when it arrives, and the chest goes once it ends.
        static GameObject Chest()
        {
            GameObject go = Build.Obj("Reward Chest", null, Vector3.zero, "Interactive", Build.InteractiveLayer);
            Build.Box(go, new Vector3(1f, 1f, 1f), new Vector3(0f, 0.5f, 0f));
            Build.Animator(go, ChestAnimator());
            RewardChestAnimatorController anim = Build.Add<RewardChestAnimatorController>(go);
            anim.TimeToBounce = new Vector2(0f, 1f);
            anim.appearSound = Build.Asset<AudioClip>("Sounds/Chest/Appear");
            anim.openSound = Build.Asset<AudioClip>("Sounds/Chest/Open");
            anim.bounceSound = Build.Asset<AudioClip>("Sounds/Chest/Bounce");
            ChestBehaviour chest = Build.Add<ChestBehaviour>(go);
            chest.particles = Build.Obj("Particles", go.transform);
            chest.particles.AddComponent<ParticleSystem>();
            InteractiveObject io = Build.Add<InteractiveObject>(go);
            io.triggerName = "AutoHowl";
            io.endAnimation = "Selbevel howl";
            io.objectAnimationMethod = InteractiveObject.TriggerObjectAnimMethod.ByReach;
            io.objectTriggerAnim = "Open";
            io.objectNameAnim = "Abrir";
            io.objectAnimatorController = anim;
            // The chest's End event stops the state; the time is only a fallback.
            io.stopMethod = InteractiveObject.StopMethod.ByTime;
            io.stopTime = 10f;
            io.backToMovingTime = 1f;
            io.disableAtEnd = true;
            return go;
        }
    }
}
