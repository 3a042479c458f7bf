/*
 * Provides a scene-wide helper object reached through the static Instance, bundling geometry,
 * raycast, game-state, hierarchy, shuffle, ratio and time-stamp helpers. Instance finds an
 * existing component or creates one on a new GameObject, and returns null after OnApplicationQuit,
 * so callers such as CardBehaviour check it before use. Invoke and CancelInvoke pass only a
 * delegate's method name to Unity's string-based scheduling on the caller. The state queries read
 * the PetLevelManager, SelbevelSnackLaunchManager and SelbevelCollidersReference singletons, while
 * the static members need no instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class SelbevelUtils : MonoBehaviour {
		private static SelbevelUtils _instance;
		/// <summary>
		/// Set in OnApplicationQuit and never cleared, so Instance returns null for the rest of the
		/// run.
		/// </summary>
		private static bool applicationIsQuitting = false;
		private static System.Object _lock = new System.Object();
    public static SelbevelUtils Instance
    {
        get
        {
			
			if (applicationIsQuitting) {
                return null;
			}
			lock(_lock)
			{
				// A destroyed instance compares equal to null in Unity, so this also resolves
				// again after the object is gone.
				if (_instance == null)
					{
						_instance = (SelbevelUtils) FindObjectOfType(typeof(SelbevelUtils));
						// With several instances in the scene, the one FindObjectOfType returned
						// is kept and no new object is created.
						if ( FindObjectsOfType(typeof(SelbevelUtils)).Length > 1 ){
							return _instance;
						}
			
						if (_instance == null)
						{
							// The created object is not marked DontDestroyOnLoad, so it is
							// unloaded with the scene and created again on the next access.
							_instance = new GameObject("(singleton) " + typeof(SelbevelUtils).ToString()).AddComponent<SelbevelUtils>();
						}
					}

	                
					return _instance;
				}
			}
        }
		
		void OnApplicationQuit () {
				Debug.Log("EXIT");
			applicationIsQuitting = true;
       
		}

		public Quaternion LookToSameY(Vector3 from, Vector3 to) {
			// Moving the target to the source's height makes the rotation turn only around the
			// vertical axis.
			Vector3 newDir = new Vector3(to.x,from.y,to.z);
			
			return Quaternion.LookRotation(newDir - from);
		}


		public Vector3 RayCastToNavMesh(Vector3 pos) {
			
			RaycastHit rayHit;
			Vector3 originPos=pos;
			// Casts straight down with no distance limit against the Navigation layer only; with
			// no hit the input position is returned unchanged.
			if(Physics.Raycast(new Ray(originPos, Vector3.down), out rayHit, float.MaxValue, 1 << LayerMask.NameToLayer("Navigation"))) {
				return rayHit.point;
			}else{
				return originPos;
			}
		}

		public bool isSelbevelSnack(Collider c) {
			return c.gameObject.name.Contains("SelbevelSnack");
		}

		public bool isEnvironmentLocked() {
			// Locked unless all three hold: the game step is MovingAround, the moving-around
			// controller is in its moving state, and snack launching is stopped.
			if(PetLevelManager.Instance.CurrentGameStep!= PetLevelManager.PetGameStep.MovingAround)
				return true;
			
	
			if(PetLevelManager.Instance.movingAroundState.Controller.MovingAroundCurrentState!= MovingAroundController.MovingAroundState.moving)
				return true;
			
			
			if(SelbevelSnackLaunchManager.Instance.State != SelbevelSnackLaunchManager.SnackLaunchState.Stop)
				return true;
			
			
			return false;
		}

		public bool isMiniGame(PetLevelManager.PetGameStep gameStep) {
			// Nine steps count, including Costume, which has no MG suffix.
			return (gameStep== PetLevelManager.PetGameStep.BarrelsMG || 
				 	gameStep== PetLevelManager.PetGameStep.FindingSelbevelMG ||
					gameStep== PetLevelManager.PetGameStep.LightingFireMG ||
					gameStep== PetLevelManager.PetGameStep.WhackAGhostMG ||
					gameStep== PetLevelManager.PetGameStep.Costume ||
					gameStep== PetLevelManager.PetGameStep.ShootingMG ||
					gameStep== PetLevelManager.PetGameStep.CactusMG ||
					gameStep== PetLevelManager.PetGameStep.HorseshoeMG ||
					gameStep== PetLevelManager.PetGameStep.PumpWaterMG 
					);
		}

		public bool isTouchZone(Collider c) {
			// Matches by reference against sixteen colliders held by SelbevelCollidersReference.
			return (c == SelbevelCollidersReference.Instance.head ||
		   c ==SelbevelCollidersReference.Instance.chest ||
		   c ==SelbevelCollidersReference.Instance.back ||
		   c ==SelbevelCollidersReference.Instance.leftLeg ||
		   c ==SelbevelCollidersReference.Instance.rightLeg ||
		   c ==SelbevelCollidersReference.Instance.leftArm ||
		   c ==SelbevelCollidersReference.Instance.rightArm ||
			
		   c ==SelbevelCollidersReference.Instance.rightHandCollider ||
		   c ==SelbevelCollidersReference.Instance.leftHandCollider ||
		   c ==SelbevelCollidersReference.Instance.rightFootCollider ||
		   c ==SelbevelCollidersReference.Instance.leftFootCollider ||
		        
		   c ==SelbevelCollidersReference.Instance.headFront ||
		   c ==SelbevelCollidersReference.Instance.headRear ||
		   c ==SelbevelCollidersReference.Instance.neck ||
		   c ==SelbevelCollidersReference.Instance.rearQuad ||
		        c ==SelbevelCollidersReference.Instance.frontQuad
		);
		}

		public delegate void Task();

		/// <summary>
		/// Only the method name reaches MonoBehaviour.Invoke, so Unity calls a method of that name
		/// on caller after time seconds, not the delegate itself; a null caller is ignored.
		/// </summary>
		public void Invoke(MonoBehaviour caller, Task task, float time) {
			if(caller != null)
				caller.Invoke(task.Method.Name, time);
		}

		/// <summary>
		/// Cancels by the same name, so it matches any pending Invoke of that method on caller.
		/// </summary>
		public void CancelInvoke(MonoBehaviour caller, Task task) {
			if(caller != null) {
				caller.CancelInvoke(task.Method.Name);
			}
		}

		public T GetSafeComponent<T>(GameObject obj) where T: MonoBehaviour {
			T objComponent = obj.GetComponent<T>();
			
			// Logs with obj as context but still returns null, so callers must handle a missing
			// component.
			if(objComponent == null) {
				Debug.LogError("Expected to find component of type " + typeof(T) + " but found none", obj);
			}
			
			return objComponent;
		}


		//Solo recorre los hijos de obj pero no el mismo !!
		public GameObject [] GetChildrenWithTag(GameObject obj, string _tag) {

			List<GameObject> goList = new List<GameObject>();
			
			// Depth-first: each child is tested before its own descendants are appended, giving
			// results in pre-order.
			for(int i = 0; i < obj.transform.childCount; i++) {

				if(obj.transform.GetChild(i).gameObject.CompareTag(_tag))
					goList.Add(obj.transform.GetChild(i).gameObject);

				if(obj.transform.GetChild(i).childCount>0) {
					GameObject[] goDown = GetChildrenWithTag(obj.transform.GetChild(i).gameObject,_tag);
					foreach(GameObject childgo in goDown) {
						goList.Add(childgo);
					}
				}
					
			}

	
			return goList.ToArray();

		}

		/// <summary>
		/// Looks only at direct children and takes at most one T from each, the one GetComponent
		/// finds; a null transform logs and yields an empty array.
		/// </summary>
		public T[] GetComponentsInChildrenButNotParent<T>(Transform t)  where T : Component {
			int i=0;
			
			List<T> goList = new List<T>();
			if(t!=null) {
				for(; i < t.childCount; i++) {
					
					T childgo = t.GetChild(i).GetComponent<T>();
					if(childgo!=null)
						goList.Add (childgo);
					
				}
			}else{
				Debug.LogError ("Transform null");
			}
			return goList.ToArray();
		}

		/// <summary>
		/// aux Shuffle
		/// </summary>
		/// <returns>The list.</returns>
		/// <param name="inputList">Input list.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		//Esta funcion en realidad coge inputList en vez de crear una lista aux ordenando
		public List<T> ShuffleList<T>(List<T> inputList) {

			List<T> sortedList = new List<T>();
			System.Random rand = new System.Random (Mathf.FloorToInt((int)System.DateTime.Now.Ticks));
			int randomIndex = 0;
			// Drains inputList: each pass moves one random element to the result, so the caller's
			// list is empty afterwards and the result holds every element once.
			while (inputList.Count > 0) {
				
				randomIndex=rand.Next(0,inputList.Count);
				sortedList.Add(inputList[randomIndex]); //add it to the new, random list
				inputList.RemoveAt(randomIndex); //remove to avoid duplicates

			}

			return sortedList; //return the new random list

		}

		public static Vector3 GetWorldPos(Vector2 screenPos) {

			Ray ray = Camera.main.ScreenPointToRay(screenPos);
			// Distance along the ray to the plane z = 0, so the result is the screen point
			// projected onto that plane; a ray parallel to the plane divides by zero.
			float distance = -ray.origin.z/ray.direction.z;
			return ray.GetPoint(distance);

		}

		public static float Angle(Vector3 from, Vector3 to) {

			float unsignedAngle = Vector3.Angle(from, to);
			// Vector3.Angle gives 0 to 180; the sign of the cross product's y makes the angle
			// signed about the up axis, and Mathf.Sign treats zero as positive.
			return unsignedAngle * Mathf.Sign(Vector3.Cross(from, to).y);
			
		}


		public static float Clamp(float value, float min, float max) {
			// Bounds may come in either order: Clamp(5, 10, 0) clamps to 0..10 and returns 5.
			return Mathf.Clamp(value, max>min?min:max, max>min?max:min);
		}
		
		public static int Clamp(int value, int min, int max) {
			return Mathf.Clamp(value, max>min?min:max, max>min?max:min);
		}

		public static float Lerp(float from, float to, float t) {
			// Interpolates over a range widened by 10% at each end, then clamps back to from..to,
			// so the ends are reached early: from 10, to 20, t 0.05 gives 9.65, clamped to 10.
			return Clamp(Mathf.Lerp(from*0.9f, to*1.1f, t), from, to);
		}

		public static float FindLerpValue(float min, float max, float middleValue){
			float lerpValue;
			// Inverse of a lerp: min 10, max 20, middleValue 15 gives 0.5; values outside the
			// range give results outside 0..1, and equal bounds divide by zero.
			float length = max - min ;
			float relativeMiddleValue = middleValue  - min;
			lerpValue = relativeMiddleValue / length;
			return lerpValue;
		}

		public static float RatioAlto(float width, float height, float newWidth) {
			// Keeps the aspect ratio: width 100, height 50, newWidth 30 gives 15.
			return newWidth*(height/(float)width);
		}

		public static int RatioAlto(int width, int height, int newWidth) {
			// Multiplies before dividing so integer truncation happens once: width 3, height 2,
			// newWidth 5 gives 10 / 3 = 3.
			return newWidth*height/width;
		}

		public static float RatioAncho(float width, float height, float newHeight) {
			return newHeight*(width/(float)height);
		}

		public static int RatioAncho(int width, int height, int newHeight) {
			// Same integer order as the height version: width 4, height 3, newHeight 6 gives 24 /
			// 3 = 8.
			return newHeight*width/height;
		}

		public static bool HasInternet()
		{
			// Reflects the reachability the platform reports, not a confirmed connection; only
			// NotReachable returns false.
			switch (Application.internetReachability)
			{
			case NetworkReachability.ReachableViaCarrierDataNetwork:
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				return true;
			default:
				return false;
			}
		}

		public static string GetStringFullDate() {

			// Local time to the millisecond as seventeen digits, which sort in time order as
			// strings.
			String date = System.DateTime.Now.ToString("yyyyMMddHHmmss") + System.DateTime.Now.Millisecond.ToString("000");
			return date;

		}

    
}
