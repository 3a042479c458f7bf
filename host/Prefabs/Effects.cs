// Prefabs/ParticlesPrefabs/<name> that ParticleManager loads (a particle system named after
// its prefab) and Prefabs/Snacks/SelbevelSnack, the snack SelbevelSnackLaunchManager throws.
using UnityEngine;

namespace Host.Prefabs
{
    static class Effects
    {
        /// <summary>
        /// Each name becomes the prefab path Prefabs/ParticlesPrefabs/ plus the name, spaces
        /// included, as in "Particle_Smoke_Run 2".
        /// </summary>
        static readonly string[] particles =
        {
            "Particle_Touch", "Particle_Touch_Ground", "Particle_Dig_Ground", "Particle_Burla", "Particle_ComerSnack",
            "Particle_Dig_Mound", "Particle_Estornudo", "Particle_Fire_Burp", "Particle_Fire_Chispas", "Particle_Gitana",
            "Particle_Open_Chest", "Particle_Pedo", "Particle_Smoke_Canon", "Particle_Smoke_Run", "Particle_Smoke_Run 2",
            "Particle_Smoke_Run 3", "Particle_Snack", "Particle_Spark_HiddenGame01", "Particle_Touch_Chocar5",
            "Particle_Touch_Chocar5_Ok", "Particle_Touch_HiddenGame", "Particle_Z",
        };

        public static void Register()
        {
            foreach (string name in particles)
            {
                // The copy gives each lambda its own name, so every builder makes the particle it
                // was registered for.
                string n = name;
                Builders.Prefab("Prefabs/ParticlesPrefabs/" + n, () => Particle(n));
            }
            Builders.Prefab("Prefabs/Snacks/SelbevelSnack", Snack);
        }

        static GameObject Particle(string name)
        {
            // The object is named exactly like its prefab. It gets a plain ParticleSystem and
            // nothing else, except for the spark below.
            GameObject go = new GameObject(name);
            go.AddComponent<ParticleSystem>();
            // The HOG spark flies from the found object to the HUD.
            if (name == "Particle_Spark_HiddenGame01") Build.Add<MoveParticle>(go);
            return go;
        }

        static GameObject Snack()
        {
            GameObject go = new GameObject("SelbevelSnack");
            // Kinematic, so physics forces and gravity do not move it. It still has a sphere
            // collider of radius 0.1 and a bare Animator.
            go.AddComponent<Rigidbody>().isKinematic = true;
            go.AddComponent<SphereCollider>().radius = 0.1f;
            go.AddComponent<Animator>();
            // Build.Add fills the behaviour's serialized fields with empty defaults, as the other
            // game components get.
            Build.Add<SelbevelSnackBehaviour>(go);
            return go;
        }
    }
}
