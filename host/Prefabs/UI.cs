// Prefabs/UI/* that loading a world asks for (SnackCounter for SnackManager; OptionsUI is in
// Menus.cs) and the drag trail UIController instantiates. UI prefabs are saved inactive:
// UIController.EnableUI activates them when it shows them.
using UnityEngine;

namespace Host.Prefabs
{
    static class UI
    {
        public static void Register()
        {
            Builders.Prefab("Prefabs/UI/SnackCounter", SnackCounter);
            Builders.Prefab("Prefabs/Effects/DragTrail", DragTrail);
        }

        // A UI prefab's root: its panel on the UI layer.
        public static GameObject Panel(string name)
        {
            GameObject go = Build.Obj(name, null, Vector3.zero, null, Build.UILayer);
            go.AddComponent<UIPanel>();
            return go;
        }

        // A clickable NGUI button: collider plus the forwarder to InputManager.
        public static GameObject Button(string name, Transform parent, Vector3 position = default(Vector3))
        {
            GameObject b = Build.Obj(name, parent, position, null, Build.UILayer);
            Build.Box(b, new Vector3(100f, 100f, 1f));
            Build.Add<UIEventsLauncher>(b);
            b.AddComponent<UISprite>().spriteName = name;
            return b;
        }

        // The +N / -N pop-up: played by name ("SnackAdd", "SnackRemove") while it floats away.
        static GameObject SnackCounter()
        {
            GameObject go = Build.Obj("SnackCounter", null, Vector3.zero, null, Build.UILayer);
            go.AddComponent<Animator>();
            Build.Label("Count", go.transform, "");
            return go;
        }

        static GameObject DragTrail()
        {
            GameObject go = Build.Obj("DragTrail", null, Vector3.zero, null, Build.UILayer);
            go.AddComponent<PigeonCoopToolkit.Effects.Trails.SmoothTrail>();
            return go;
        }
    }
}
