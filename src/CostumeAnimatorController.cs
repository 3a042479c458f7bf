/*
 * Serves as the base for costume animator controllers, with methods that trigger camera shakes,
 * particle effects and scene events, plus a sound helper. Each particle method launches a named
 * effect through ParticleManager relative to a transform, sets its rotation, unparents it and
 * records it in spawnedObjects. Awake must run before any of them, because it creates that list,
 * and OnDestroy then asks ParticleManager to destroy each recorded effect by name. The flute and
 * piano methods share the music field, so their stop methods can halt the last note effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class CostumeAnimatorController : AnimatorController {
		/// <summary>
		/// Filled by subclasses and by the effect methods here; OnDestroy reads it but never clears
		/// it.
		/// </summary>
		protected List<GameObject> spawnedObjects;
		public virtual void Awake ()
		{
				base.Awake ();
				spawnedObjects = new List<GameObject> ();
		}

		private void HitCamera ()
		{
				// The values are passed to ShakeEventArgs unchanged; this pair (0.001, 0.04) is
				// larger than the one EarthQuake sends (0.00025, 0.02).
				ShakeEventArgs shake = new ShakeEventArgs (gameObject, 0.001f, 0.04f);
				EventManager.TriggerOnHitCamera (shake);   
		}

#region Piano & Flute
		/// <summary>
		/// Holds only the most recently launched note effect, so a second Playing or PianoPlaying
		/// call replaces it and the stop methods halt just that one.
		/// </summary>
		private ParticleSystem music;
		private void Playing ()
		{
				// If no object named Ctrl_flauta exists, no note is spawned and music keeps its
				// previous value.
				GameObject hand = GameObject.Find ("Ctrl_flauta");
				if (hand != null) {
						GameObject note = ParticleManager.Instance.LaunchParticle ("Particle_Note_Music", new Vector3 (-0.177f, 0.019f, -0.029f), hand.transform);
						note.transform.localRotation = Quaternion.Euler (-37f, 110f, 71f);
						note.transform.parent = null;
						music = note.GetComponent<ParticleSystem> ();
						spawnedObjects.Add (note);
				}
		}
		private void StopPlaying ()
		{               
				if (music != null) {
						music.Stop (true);
				}
		}

		private void OnDestroy ()
		{
				base.OnDestroy ();
				Debug.Log ("CLEANING SPAWNED OBJECTS  " + spawnedObjects.Count);
				foreach (GameObject go in spawnedObjects) {
						if (ParticleManager.Instance != null) {
								// The (Clone) suffix that Unity adds to instantiated objects is
								// stripped to recover the prefab name, e.g.
								// Particle_Note_Music(Clone) becomes Particle_Note_Music;
								// duplicate entries lead to repeated calls with the same name.
								ParticleManager.Instance.DestroyParticle (go.name.Replace ("(Clone)", string.Empty), true);
						}
				}
		}

		private void PianoPlaying ()
		{

				GameObject note = ParticleManager.Instance.LaunchParticle ("Particle_Note_Music", new Vector3 (0.57f, 1f, 1.05f), this.transform);
				note.transform.localRotation = Quaternion.Euler (0f, 154f, 0f);
				note.transform.parent = null;
				music = note.GetComponent<ParticleSystem> ();
				spawnedObjects.Add (note);
		}

		private void PianoStopPlaying ()
		{               
				if (music != null) {
						music.Stop (true);
				}
		}
#endregion

#region Dwarf
		private void EarthQuake ()
		{               
				ShakeEventArgs shake = new ShakeEventArgs (gameObject, 0.00025f, 0.02f);
				EventManager.TriggerOnEarthquake (shake);       
		}

		private void Oil ()
		{
				GameObject note = ParticleManager.Instance.LaunchParticle ("Particle_oil", new Vector3 (0, 0, 0), this.transform);
				note.transform.localRotation = Quaternion.Euler (-90, 0, 0);
				note.transform.parent = null;
				spawnedObjects.Add (note);
		}

		private void Digging ()
		{
				GameObject note = ParticleManager.Instance.LaunchParticle ("Particle_Picar", new Vector3 (0.456f, 0.18f, 0.637f), this.transform);
				note.transform.localRotation = Quaternion.Euler (0, 0, 0);
				note.transform.parent = null;
				spawnedObjects.Add (note);
		}
#endregion

#region Mermaid & Shark
		private void Splash ()
		{
				GameObject note = ParticleManager.Instance.LaunchParticle ("Particle_Tiburon", new Vector3 (1.637f, 0.554f, -0.076f), this.transform);
				note.transform.localRotation = Quaternion.Euler (-90f, 0f, 0f);
				note.transform.parent = null;
				spawnedObjects.Add (note);
		}
#endregion

#region Fairy
		private void Spit ()
		{

				// Unlike the other effects here, this one is given no parent transform.
				GameObject note = ParticleManager.Instance.LaunchParticle ("Particle_Water_Mouth", new Vector3 (-2f, 0.25f, 0.52f), null);
				note.transform.localRotation = Quaternion.Euler (-90f, 180f, 0f);
				note.transform.parent = null;
				spawnedObjects.Add (note);
		}
#endregion

#region NutCracker
		private void CloseCurtain ()
		{
				EventManager.TriggerOnCostumeCloseCurtain (new EventManagerArgs { sender = gameObject });
		}
#endregion

		public void PlaySound ()
		{
				// The sound plays only when SFX is not muted; audio is the legacy AudioSource
				// property of Component.
				if (!SoundManager.Instance.IsSfxMuted ()) {
						audio.Play ();
				}
		}
}
