/*
 * Keeps a persisted snack count and shows each change as a floating label. While enabled, it
 * listens for EventManager's snack-counter event, adds the amount to the count held in
 * DataManager, and spawns a counter prefab at the screen point of the event's source. The prefab
 * shows "+n" or the negative number, plays an add or remove animation, drifts up or down through
 * iTween, and is destroyed after 2.1 seconds.
 */
using UnityEngine;

public class SnackManager : MonoBehaviour
{
	public UICamera cameraUI;
	public Camera camera3D;
	public Transform SnackParent;
	public GameObject SnackCounterPrefab;

	public UILabel LabelToView;
	
	private int NumSnacks
	{
		get { return DataManager.Instance.GetData<int>("NumSnacks", 0);  }
		// Writes are clamped to 0–99999, so a count of 5 changed by -10 is stored as 0 and the
		// label shows "x0".
		set { 
			DataManager.Instance.SetData<int>("NumSnacks", Mathf.Clamp(value, 0, 99999));   

			if(LabelToView != null) {
				LabelToView.text = "x"+Singleton<DataManager>.Instance.GetData<int>("NumSnacks", 0);
			}
		}
	}

	//play sounds
	public AudioClip[] selbevelSnackSounds;
	public AudioClip selbevelSnackTune;

	void OnEnable()
	{
		if(LabelToView != null) {
			LabelToView.text = "x"+NumSnacks;
		}

		EventManager.OnSetSnackCounter += HandleSetSnack;
	}

	void OnDisable()
	{
		EventManager.OnSetSnackCounter -= HandleSetSnack;
	}
	
	void OnDestroy()
	{
		EventManager.OnSetSnackCounter -= HandleSetSnack;
		iTween.Stop(gameObject);
	}
	
	void HandleSetSnack (Vector3 worldPosition, int numberOfSnacks, bool is3D)
	{
		SetSnacks(worldPosition, numberOfSnacks, is3D);
	}

	bool SetSnacks(Vector3 position, int number, bool is3D)
	{
		// The source position is turned into a screen point by the camera that renders it, then
		// mapped back into the UI camera's world space one unit beyond its near plane, so the
		// label appears over the source.
		if(is3D) {
			position = camera3D.WorldToScreenPoint(position);
		}
		else {
			position = cameraUI.camera.WorldToScreenPoint(position);
		}
		
		NumSnacks += number;
		GameObject snacks = Instantiate(SnackCounterPrefab) as GameObject;
		snacks.transform.parent = SnackParent;
		snacks.transform.position = cameraUI.cachedCamera.ScreenToWorldPoint(new Vector3(position.x, position.y, cameraUI.camera.nearClipPlane+1));
		
		if(number > 0) {
			snacks.GetComponentInChildren<UILabel>().text = "+"+number.ToString();
			snacks.GetComponent<Animator>().Play("SnackAdd");
		} else {
			snacks.GetComponentInChildren<UILabel>().text = number.ToString();
			snacks.GetComponent<Animator>().Play("SnackRemove");
		}

		if(GameManager.Instance.actualScene.isEnviroment && PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.MovingAround) {
			SoundManager.Instance.playSfx(this.selbevelSnackTune);
			// Random.Range with ints excludes the upper bound, so only values 0 to 19 pass, giving
			// a 20 in 100 chance of an extra random clip.
			if(Random.Range(0,100) < 20) {
				SoundManager.Instance.playSfx(this.selbevelSnackSounds[Random.Range(0, selbevelSnackSounds.Length)]);
			}
		}

		// Mathf.Sign returns 1 for zero, so a zero change rises 150 local units like a gain while
		// showing "0" with the remove animation; the object is destroyed 0.1 s after the 2-second
		// move ends.
		iTween.MoveTo(snacks, iTween.Hash("name", "SnackIn", "y", snacks.transform.localPosition.y+(150*Mathf.Sign(number)), "time", 2f, "islocal", true));
		Destroy(snacks, 2.1f);
		
		return true;
	}
}
