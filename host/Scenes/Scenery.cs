// The scenery parts of both worlds: the petting analytics and the camera's depth of field. The
// scene files call it once the rest is built.
using UnityEngine;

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
        }
    }
}
