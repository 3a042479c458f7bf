// The menus' prefabs (../shared/notes/jobs.md rows 22, 23, 25, 26): the options and the reset
// confirmation, the credits and their scrolling panel, the gallery (its page of 12 frames, the
// full-size view, the thumbnail) and the delete-all confirmation; and the photo button's capturer.
// UI prefabs are saved inactive: UIController.EnableUI activates them when it shows them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Prefabs
{
    /// <summary>
    /// Pairs each menu prefab's Resources path with the method that builds it, and separately
    /// attaches the photo capturer and its flash to the main menu's existing camera button. The
    /// options dialog and both confirmation dialogs take their root and show/hide animator from
    /// Dialog, so all three respond to the same "Show" and "Hide" triggers. Button and Localized
    /// are small wrappers that every builder uses for buttons and localized labels. The options,
    /// reset, credits, gallery and delete-all roots are set inactive before they are returned; the
    /// credits panel, gallery page, full-size view and thumbnail are returned active.
    /// </summary>
    static class Menus
    {
        /// <summary>
        /// The path strings, including the "Galery" spelling, are what other code asks for, so
        /// renaming one here means changing it wherever it is requested.
        /// </summary>
        public static void Register()
        {
            Builders.Prefab("Prefabs/UI/OptionsUI", Options);
            Builders.Prefab("Prefabs/UI/ConfirmResetUI", ConfirmReset);
            Builders.Prefab("Prefabs/UI/CreditsUI", Credits);
            Builders.Prefab("Credits/CreditsPanel", CreditsPanel);
            Builders.Prefab("Prefabs/UI/GaleryUI", Galery);
            Builders.Prefab("Prefabs/GaleryPrefabs/GaleryB", GaleryPage);
            Builders.Prefab("Prefabs/GaleryPrefabs/ScreenSelectedB", ScreenSelected);
            Builders.Prefab("Prefabs/UI/GaleryThumbnail", Thumbnail);
            Builders.Prefab("Prefabs/UI/ConfirmDeleteUI", ConfirmDelete);
        }

        // The main menu's camera button takes the photo (ScreenShotCapturer on it), under a flash.
        public static void Photo(GameObject cameraBtn, Transform uiRoot)
        {
            // The flash sits under uiRoot rather than under the button, and it starts inactive. It
            // is sized to Screen.width by Screen.height as read at the moment Photo runs.
            GameObject flash = Build.Obj("Flash", uiRoot, Vector3.zero, null, Build.UILayer);
            flash.AddComponent<UI2DSprite>().SetDimensions(Screen.width, Screen.height);
            flash.SetActive(false);
            ScreenShotCapturer capturer = Build.Add<ScreenShotCapturer>(cameraBtn);
            capturer.flash = flash;
            capturer.flashSound = Build.Asset<AudioClip>("Sounds/UI/CameraFlash");
        }

        /// <summary>
        /// UIButton is added only when uiButton is true. Any caller that later does
        /// GetComponent&lt;UIButton&gt;() or hooks onClick must therefore pass true, or it gets no
        /// component.
        /// </summary>
        static GameObject Button(string name, Transform parent, bool uiButton = false)
        {
            GameObject b = UI.Button(name, parent);
            if (uiButton) b.AddComponent<UIButton>();
            return b;
        }

        /// <summary>
        /// The label starts empty, and UILocalize fills it from its key. When key is null, the key
        /// is left at whatever the component already holds.
        /// </summary>
        static UILocalize Localized(string name, Transform parent, string key = null)
        {
            UILocalize l = Build.Label(name, parent, "").gameObject.AddComponent<UILocalize>();
            if (key != null) l.key = key;
            return l;
        }

        // A dialog root: shown by "OptionsShow" (played by name, or on "Show"), hidden on "Hide".
        static GameObject Dialog(string name)
        {
            GameObject go = Build.Obj(name, null, Vector3.zero, null, Build.UILayer);
            // Both resting states loop, and the dialog starts in "ButtonHiding". "OptionsShow"
            // runs for 0.4 s and then hands over to "ButtonShowing". "Hide" jumps straight back to
            // the hidden state, with no outro clip.
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "ButtonHiding" };
            d.states.Add(Build.State("ButtonHiding", 1f, null, true));
            d.states.Add(Build.State("OptionsShow", 0.4f, "ButtonShowing"));
            d.states.Add(Build.State("ButtonShowing", 1f, null, true));
            d.transitions.Add(Build.OnTrigger("Show", "OptionsShow"));
            d.transitions.Add(Build.OnTrigger("Hide", "ButtonHiding"));
            Build.Animator(go, d);
            return go;
        }

        static GameObject Options()
        {
            GameObject go = Dialog("OptionsUI");
            UIOptionsController options = Build.Add<UIOptionsController>(go);
            // Produces LabelMuteSounds through LabelNo, added to options.localize in exactly this
            // order.
            foreach (string key in new[] { "MuteSounds", "MuteMusic", "Language", "Reset", "Yes", "No" })
                options.localize.Add(Localized("Label" + key, go.transform));
            // Green and red form the on and off pair for each sound option. The language option
            // has a previous button and a next button instead.
            options.option1BtnGreen = Button("SfxOnBtn", go.transform);
            options.option1BtnRed = Button("SfxOffBtn", go.transform);
            options.option2BtnGreen = Button("MusicOnBtn", go.transform);
            options.option2BtnRed = Button("MusicOffBtn", go.transform);
            options.option3Btn1 = Button("LanguagePrevBtn", go.transform);
            options.option3Btn2 = Button("LanguageNextBtn", go.transform);
            options.option4BtnReset = Button("ResetBtn", go.transform, true);
            // The list order, sfx first and then music, pairs each ON/OFF label with its option.
            // Both labels start as "ON".
            options.OnOffLabels = new List<UILabel> { Build.Label("SfxOnOff", go.transform, "ON"), Build.Label("MusicOnOff", go.transform, "ON") };
            // The dialect label is localized with "Language_Name", so it shows the name of the
            // current language.
            options.dialect = Localized("Dialect", go.transform, "Language_Name").GetComponent<UILabel>();
            // Leaving the paused menu (quit, or on to the reset prompt) resumes the game.
            GameObject quit = Button("QuitOptionsBtn", go.transform, true);
            // EventDelegate finds ResetTimeScale on options by its name string, so renaming that
            // method breaks both hooks without a compile error.
            quit.GetComponent<UIButton>().onClick.Add(new EventDelegate(options, "ResetTimeScale"));
            options.option4BtnReset.GetComponent<UIButton>().onClick.Add(new EventDelegate(options, "ResetTimeScale"));
            // Each slider gets the same options controller and is told which channel, sfx or
            // music, it mutes.
            Slider("SfxSlider", go.transform, options, AudioMute.MuteSfx);
            Slider("MusicSlider", go.transform, options, AudioMute.MuteMusic);
            options.BtnSound = Build.Asset<AudioClip>("Sounds/UI/Button");
            options.switchOn = Build.Asset<AudioClip>("Sounds/UI/SwitchOn");
            options.switchOff = Build.Asset<AudioClip>("Sounds/UI/SwitchOff");
            // The dialog is saved inactive. Showing it is left to the code that activates it.
            go.SetActive(false);
            return go;
        }

        // A track with its knob (first child) that is dragged to either side.
        static void Slider(string name, Transform parent, UIOptionsController options, AudioMute mute)
        {
            // The track is 160 wide and the knob is 40 wide, which leaves the knob 120 units of
            // travel. The knob is created as the track's only child, so adding any child before it
            // would break the "first child" rule.
            GameObject track = Build.Obj(name, parent, Vector3.zero, null, Build.UILayer);
            track.AddComponent<UI2DSprite>().SetDimensions(160, 40);
            SliderBoolean slider = Build.Add<SliderBoolean>(track);
            slider.optionsController = options;
            slider.audioMute = mute;
            Button(name + "Knob", track.transform).GetComponent<UISprite>().SetDimensions(40, 40);
        }

        static GameObject ConfirmReset()
        {
            GameObject go = Dialog("ConfirmResetUI");
            // The controller gets three localized labels in the order Yes, No, Explanation. None
            // of its buttons carries a UIButton.
            UIConfirmResetController confirm = Build.Add<UIConfirmResetController>(go);
            foreach (string name in new[] { "LabelYes", "LabelNo", "LabelExplanation" })
                confirm.localize.Add(Localized(name, go.transform));
            confirm.btnPopUpYes = Button("ResetYesBtn", go.transform);
            confirm.btnPopUpNo = Button("ResetNoBtn", go.transform);
            confirm.quitBtn = Button("ResetQuitBtn", go.transform);
            go.SetActive(false);
            return go;
        }

        static GameObject Credits()
        {
            GameObject go = Build.Obj("CreditsUI", null, Vector3.zero, null, Build.UILayer);
            CreditsUIController credits = Build.Add<CreditsUIController>(go);
            // GetComponent<UIButton>() on this button relies on uiButton being true.
            credits.ButtonClose = Button("CreditsCloseBtn", go.transform, true).GetComponent<UIButton>();
            credits.ButtonTerms = Button("TermsBtn", go.transform, true);
            credits.ButtonPrivacy = Button("PrivacyBtn", go.transform, true);
            // This is only a name string. It matches the object name and the
            // "Credits/CreditsPanel" path that CreditsPanel registers.
            credits.PanelCredits = "CreditsPanel";
            go.SetActive(false);
            return go;
        }

        // Resources/Credits/CreditsPanel: the clipped list of names that scrolls up by itself.
        static GameObject CreditsPanel()
        {
            GameObject go = Build.Obj("CreditsPanel", null, Vector3.zero, null, Build.UILayer);
            // The visible window is 800 by 500, while the text below has a box 1400 high. The
            // title at +200 and the thanks at -1100 are 1300 apart, so scrolling is needed to
            // reach the end.
            go.AddComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 800f, 500f);
            CreditsAutoScroll scroll = Build.Add<CreditsAutoScroll>(go);
            // The scroller waits 1 s before moving, moves at a velocity of 60, and uses 900 as its
            // last position.
            scroll.Velocity = 60f;
            scroll.WaitToScroll = 1f;
            scroll.LastPosition = 900f;
            GameObject text = Build.Obj("CreditsText", go.transform, Vector3.zero, null, Build.UILayer);
            Build.Box(text, new Vector3(800f, 1400f, 1f));
            // The collider box, UIDragScrollView and UIEventsLauncher all sit on the text object,
            // so drags and events land on the text rather than on the panel.
            text.AddComponent<UIDragScrollView>();
            Build.Add<UIEventsLauncher>(text);
            Build.Label("CreditsTitle", text.transform, "Selbevel Doo", new Vector3(0f, 200f, 0f));
            Build.Label("CreditsThanks", text.transform, "Thanks for playing!", new Vector3(0f, -1100f, 0f));
            return go;
        }

        static GameObject Galery()
        {
            GameObject go = Build.Obj("GaleryUI", null, Vector3.zero, null, Build.UILayer);
            UIGaleryController galery = Build.Add<UIGaleryController>(go);
            // DarkBackgroundController goes on the gallery root itself, beside the controller.
            go.AddComponent<DarkBackgroundController>();
            galery.quitBtn = Button("GaleryQuitBtn", go.transform, true);
            galery.nextBtn = Button("NextBtn", go.transform, true);
            galery.previousBtn = Button("PreviousBtn", go.transform, true);
            galery.deleteAllBtn = Button("DeleteAllBtn", go.transform, true);
            galery.label = Build.Label("PageLabel", go.transform, "");
            // Only the GameObject is stored, so the controller can switch the "No photos yet"
            // label on and off as a whole.
            galery.emptyLabel = Build.Label("EmptyLabel", go.transform, "No photos yet").gameObject;
            galery.backgroundSprite = Build.Obj("Background", go.transform, Vector3.zero, null, Build.UILayer).AddComponent<UI2DSprite>();
            go.SetActive(false);
            return go;
        }

        // The page: 12 clipped frames in 4 columns and 3 rows, each with the spot its thumbnail hangs from.
        static GameObject GaleryPage()
        {
            GameObject go = Build.Obj("GaleryB", null, Vector3.zero, null, Build.UILayer);
            // The count 12 and the 4 in i % 4 and i / 4 go together: a different grid size needs
            // all three changed.
            for (int i = 0; i < 12; i++)
            {
                // Columns sit at x = -330, -110, 110 and 330, and rows at y = 170, 0 and -170. For
                // example, i = 5 gives column 1 and row 1, so x = -330 + 220 = -110 and y = 170 -
                // 170 = 0.
                GameObject frame = Build.Obj("Frame" + i, go.transform, new Vector3(-330f + 220f * (i % 4), 170f - 170f * (i / 4), 0f), null, Build.UILayer);
                // Each frame has its own 200 by 150 clip, the same size as the thumbnail's box.
                // That leaves gaps of 20 between columns (220 - 200) and 20 between rows (170 -
                // 150).
                frame.AddComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 200f, 150f);
                Build.Obj("Position", frame.transform, Vector3.zero, null, Build.UILayer);
            }
            return go;
        }

        // The full-size view: its frame, the spot the photo hangs from, and its close and delete buttons.
        static GameObject ScreenSelected()
        {
            GameObject go = Build.Obj("ScreenSelectedB", null, Vector3.zero, null, Build.UILayer);
            // The full-size view clips to 960 by 560.
            go.AddComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 960f, 560f);
            // This Animator gets no controller here, unlike the roots that go through
            // Build.Animator.
            go.AddComponent<Animator>();
            UIScreenshotShowController show = Build.Add<UIScreenshotShowController>(go);
            show.Frame = Build.Obj("BigFrame", go.transform, Vector3.zero, null, Build.UILayer);
            show.Frame.AddComponent<UI2DSprite>();
            // The point (-480, 280) is half of 960 and half of 560, which places the photo's
            // anchor at the clip region's top-left corner.
            show.position = Build.Obj("Position", go.transform, new Vector3(-480f, 280f, 0f), null, Build.UILayer).transform;
            show.closeBtn = Button("PhotoCloseBtn", go.transform);
            show.deleteBtn = Button("PhotoDeleteBtn", go.transform);
            return go;
        }

        static GameObject Thumbnail()
        {
            GameObject go = Build.Obj("GaleryThumbnail", null, Vector3.zero, null, Build.UILayer);
            go.AddComponent<UI2DSprite>();
            // The 200 by 150 box matches a gallery frame's clip region, so a thumbnail fills its
            // frame exactly.
            Build.Box(go, new Vector3(200f, 150f, 1f));
            Build.Add<UIEventsLauncher>(go);
            Build.Add<ThumbnailIndex>(go);
            return go;
        }

        static GameObject ConfirmDelete()
        {
            GameObject go = Dialog("ConfirmDeleteUI");
            // Same layout as the reset confirmation, but with only the Yes and No labels and no
            // explanation.
            UIConfirmDeleteController confirm = Build.Add<UIConfirmDeleteController>(go);
            confirm.localize.Add(Localized("LabelYes", go.transform));
            confirm.localize.Add(Localized("LabelNo", go.transform));
            confirm.btnPopUpYes = Button("DeleteYesBtn", go.transform);
            confirm.btnPopUpNo = Button("DeleteNoBtn", go.transform);
            confirm.quitBtn = Button("DeleteQuitBtn", go.transform);
            go.SetActive(false);
            return go;
        }
    }
}
