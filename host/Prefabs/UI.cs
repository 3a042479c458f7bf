// Prefabs/UI/* that loading a world asks for (OptionsUI, built once by UIController.Awake;
// SnackCounter for SnackManager) and the drag trail UIController instantiates. UI prefabs are
// saved inactive: UIController.EnableUI activates them when it shows them.
using System.Collections.Generic;
using UnityEngine;

namespace Host.Prefabs
{
    static class UI
    {
        const int UILayer = 5;

        public static void Register()
        {
            Builders.Prefab("Prefabs/UI/OptionsUI", Options);
            Builders.Prefab("Prefabs/UI/SnackCounter", SnackCounter);
            Builders.Prefab("Prefabs/Effects/DragTrail", DragTrail);
        }

        // A clickable NGUI button: collider plus the forwarder to InputManager.
        public static GameObject Button(string name, Transform parent)
        {
            GameObject b = Build.Obj(name, parent, Vector3.zero, null, UILayer);
            Build.Box(b, new Vector3(100f, 100f, 1f));
            Build.Add<UIEventsLauncher>(b);
            b.AddComponent<UISprite>().spriteName = name;
            return b;
        }

        static GameObject Options()
        {
            GameObject go = Build.Obj("OptionsUI", null, Vector3.zero, null, UILayer);
            go.AddComponent<Animator>();
            UIOptionsController options = Build.Add<UIOptionsController>(go);
            string[] keys = { "MuteSounds", "MuteMusic", "Language", "Reset", "Yes", "No" };
            options.localize = new List<UILocalize>();
            foreach (string key in keys)
                options.localize.Add(Build.Label("Label" + key, go.transform, key).gameObject.AddComponent<UILocalize>());
            options.option1BtnGreen = Button("SfxOnBtn", go.transform);
            options.option1BtnRed = Button("SfxOffBtn", go.transform);
            options.option2BtnGreen = Button("MusicOnBtn", go.transform);
            options.option2BtnRed = Button("MusicOffBtn", go.transform);
            options.option3Btn1 = Button("LanguagePrevBtn", go.transform);
            options.option3Btn2 = Button("LanguageNextBtn", go.transform);
            options.option4BtnReset = Button("ResetBtn", go.transform);
            options.OnOffLabels = new List<UILabel> { Build.Label("SfxOnOff", go.transform, "ON"), Build.Label("MusicOnOff", go.transform, "ON") };
            options.dialect = Build.Label("Dialect", go.transform, "");
            Button("QuitBtn", go.transform);
            options.BtnSound = Build.Asset<AudioClip>("Sounds/UI/Button");
            options.switchOn = Build.Asset<AudioClip>("Sounds/UI/SwitchOn");
            options.switchOff = Build.Asset<AudioClip>("Sounds/UI/SwitchOff");
            go.SetActive(false);
            return go;
        }

        // The +N / -N pop-up: played by name ("SnackAdd", "SnackRemove") while it floats away.
        static GameObject SnackCounter()
        {
            GameObject go = Build.Obj("SnackCounter", null, Vector3.zero, null, UILayer);
            go.AddComponent<Animator>();
            Build.Label("Count", go.transform, "");
            return go;
        }

        static GameObject DragTrail()
        {
            GameObject go = Build.Obj("DragTrail", null, Vector3.zero, null, UILayer);
            go.AddComponent<PigeonCoopToolkit.Effects.Trails.SmoothTrail>();
            return go;
        }
    }
}
