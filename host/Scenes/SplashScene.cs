// SplashScene: the object with LaunchSplash, its splash animator and the two NGUI textures.
using UnityEngine;
using UnityEngine.Simulation;

namespace Host.Scenes
{
    static class SplashScene
    {
        // Each splash fades in (AnimationInEnded when it is in), waits, and on the "out" trigger
        // fades out (AnimationOutEnded when it is gone); "in" brings the next one.
        // AnimationOutStart is LaunchSplash's own Invoke after the wait.
        static AnimatorControllerDesc SplashAnimator()
        {
            AnimatorControllerDesc d = new AnimatorControllerDesc { defaultState = "SplashIn" };
            d.states.Add(Build.State("SplashIn", 0.5f, "SplashIdle", false, 0.5f, "AnimationInEnded"));
            d.states.Add(Build.State("SplashIdle", 1f, null, true));
            d.states.Add(Build.State("SplashOut", 0.5f, "SplashHidden", false, 0.5f, "AnimationOutEnded"));
            d.states.Add(Build.State("SplashHidden", 1f, null, true));
            d.transitions.Add(Build.OnTrigger("out", "SplashOut", "SplashIdle"));
            d.transitions.Add(Build.OnTrigger("in", "SplashIn", "SplashHidden"));
            return d;
        }

        public static void Create()
        {
            GameObject root = Build.Obj("UI Root");
            root.AddComponent<UIPanel>();
            GameObject camera = Build.Obj("Camera", root.transform, Vector3.zero, null, Build.UILayer);
            Camera c = camera.AddComponent<Camera>();
            c.orthographic = true;
            c.orthographicSize = 1f;
            camera.AddComponent<UICamera>();

            // A root object, so its DontDestroyOnLoad keeps it over the world while it fades out.
            GameObject splash = Build.Obj("Splash", null, Vector3.zero, null, Build.UILayer);
            Build.Animator(splash, SplashAnimator());
            LaunchSplash launch = Build.Add<LaunchSplash>(splash);
            launch.TiempoEntreSplash = 1f;
            launch.textures = new Texture[] { Build.Asset<Texture2D>("Splash/SplashCompany"), Build.Asset<Texture2D>("Splash/SplashGame") };
            launch.texturesPad = new Texture[] { Build.Asset<Texture2D>("Splash/SplashCompanyPad"), Build.Asset<Texture2D>("Splash/SplashGamePad") };
            launch.splashRenderer = Build.Obj("SplashTexture", splash.transform, Vector3.zero, null, Build.UILayer).AddComponent<UITexture>();
            launch.splashRendererIPad = Build.Obj("SplashTextureIPad", splash.transform, Vector3.zero, null, Build.UILayer).AddComponent<UITexture>();
        }
    }
}
