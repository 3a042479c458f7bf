/*
 * Runs the pump mini-game: water rises through AddWater and drains every frame by a per-hole rate
 * while stoppers are open, and events fire when the target level is reached, the pump runs dry, or
 * draining starts and stops. StartPump picks a difficulty tier from the mission, resets the level
 * and queues timed rows of hole openings as coroutines. Each row opens random plugged stoppers,
 * and once the intro rows are done the rows after them repeat in a loop. StopPump halts draining
 * and cancels both the row coroutines and the queued openings.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PumpBehaviour : MonoBehaviour {

#region Singleton

	static PumpBehaviour _instance;
	static object _lock = new object();
	/// <summary>
	/// Finds the scene's PumpBehaviour on first access. If several exist it returns the first one
	/// found, and if none is found it reads the component from the object named "Pump".
	/// </summary>
	public static PumpBehaviour Instance{
		get{
			lock(_lock){
				
				if (_instance == null){
					_instance = (PumpBehaviour)FindObjectOfType(typeof(PumpBehaviour));
					if (FindObjectsOfType(typeof(PumpBehaviour)).Length > 1){
						return _instance;
					}
					if (_instance == null){
						GameObject singleton = GameObject.Find("Pump");
						_instance = singleton.GetComponent<PumpBehaviour>();
					}
				}
				return _instance;
			}
		}
	}
	#endregion

#region VARIABLES

	public GameObject stopperPrefab;
	public Transform[] holePositions;
	public List<StopperBehaviour> stoppers;

	public PumpDifficulty[] difficulties;
	public PumpDifficulty currentDifficulty;

	public AnimatorController pumpAnimatorController;

	protected float waterContained;
	protected bool targetReached;
	protected int holesOpened;


	protected int currentHoleRow;
	public ParticleSystem waterFlow;

	public AudioClip waterFlowSound ;

	[Serializable]
	public class HolesRow{

		public string name;
		[Tooltip("Time when the row should begin")]
		[Range(0f, 60f)]
		public float timeline;
		[Tooltip("Time delay between holes in this row")]
		[Range(0f, 1f)]
		public float delay;
		[Tooltip("Number of holes will be opened in this row")]
		public int numOfHoles = 1;
	
	}

	/// <summary>
	/// Row coroutines that have been started, kept so CancelProgrammedRows can stop each one; the
	/// list is cleared there.
	/// </summary>
	protected List<System.Collections.IEnumerator> rowsProgrammed = new List<System.Collections.IEnumerator>();
	
	[Serializable]
	public class PumpDifficulty{
		
		public string name;
		[Tooltip("Max Water")]
		[Range(0f, 4000f)]
		public float waterMax;
		[Tooltip("Water Increment Rate")]
		[Range(0f, 1f)]
		public float waterIncrementRate;
		[Tooltip("Water Decrement Rate")]
		[Range(0f, 3f)]
		public float waterDecrementRate;
		public HolesRow[] holesRows;
		[Tooltip("The last index on Holes Row array that is taken as a Intro. The next ones will be treated as a loop.")]
		public int lastIndexHolesRowIntro;
		[Tooltip("Target Water percentage that have to be reached. Usually 95%")]
		[Range(0f, 1f)]
		public float waterTarget = 0.95f;
	}

#endregion
#region PROPERTIES
	public float WaterContained{get{return waterContained;}}
	public int HolesOpened{get{return holesOpened;}}
#endregion
	
#region PUMP DIFFICULTY

	public MiniGamesDifficulty currentDiff;

	/// <summary>
	/// Maps tiers to array slots as Easy to 2, Normal to 0 and Hard to 1, so difficulties needs at
	/// least three entries; Default falls back to slot 0.
	/// </summary>
	public void SetDifficulty(MiniGamesDifficulty diff)
    {
        currentDiff = diff;
        switch (diff)
        {
            case MiniGamesDifficulty.Easy:
                currentDifficulty = difficulties[2];
                break;
            case MiniGamesDifficulty.Normal:
                currentDifficulty = difficulties[0];
                break;
            case MiniGamesDifficulty.Hard:
                currentDifficulty = difficulties[1];
                break;
            default:
                currentDifficulty = difficulties[0];
                break;
        }
    }
    
    /// <summary>
    /// A global difficulty set on GameManager wins unless it is Default. Otherwise, in world 2,
    /// missions below 70 are Easy, 70 to 85 are Normal and anything above is Hard; e.g. mission 86
    /// gives Hard. Every other world is Normal.
    /// </summary>
    public MiniGamesDifficulty getWaterDifficultyByMissionIndex(int missionIndex)
    {
    	if (GameManager.Instance.CurrentDifficult != MiniGamesDifficulty.Default){
			return GameManager.Instance.CurrentDifficult;
		}

		if (GameManager.Instance.actualScene.worldIndex == 2){
			if (missionIndex < 70)
			{
				return MiniGamesDifficulty.Easy;
			}else if (missionIndex >= 70 && missionIndex <= 85)
			{
				return MiniGamesDifficulty.Normal;
			}else{
				return MiniGamesDifficulty.Hard;
			}
		}else{
			return MiniGamesDifficulty.Normal;
		}
		
	}
	#endregion

#region HOLE ROW PROGRAMMING
	/// <summary>
	/// Starts every intro row at once (indices 0 through lastIndexHolesRowIntro); each waits its
	/// own absolute timeline from this call.
	/// </summary>
	private void ProgramHolesRow()
	{
		for (int i = 0; i <= currentDifficulty.lastIndexHolesRowIntro; i++)
		{
			ProgramARow(currentDifficulty.holesRows[i]);
		}
	}

	private void ProgramARow(HolesRow row)
	{
		var corut = PlayHolesRow(row);
		rowsProgrammed.Add (corut);
		StartCoroutine (corut);
	}

	private void CancelProgrammedRows ()
	{
		foreach (var item in rowsProgrammed) {
			StopCoroutine (item);
		}

		rowsProgrammed.Clear ();
	}

	private IEnumerator PlayHolesRow(HolesRow holesRow, bool lastOne = false)
	{
		// currentHoleRow is still within the intro while intro rows start, so they wait their full
		// timeline. Loop rows are started later by the previous row and wait only their offset
		// from the last intro row; e.g. with the last intro row at 5 s, a loop row at 8 s waits 3
		// s after the previous row fired.
		if (currentHoleRow > currentDifficulty.lastIndexHolesRowIntro)
		{
			yield return new WaitForSeconds(holesRow.timeline - currentDifficulty.holesRows[currentDifficulty.lastIndexHolesRowIntro].timeline);
		}else{
			yield return new WaitForSeconds(holesRow.timeline);
		}

		// Holes in one row are spaced by the row delay; e.g. 3 holes with delay 0.2 are queued at
		// 0, 0.2 and 0.4 s.
		float currentDelay = 0f;
        for (int i = 0; i < holesRow.numOfHoles; i++)
        {
            SelbevelUtils.Instance.Invoke(this,  OpenRandomHole, currentDelay);
            currentDelay += holesRow.delay;
        }
        currentHoleRow++;

		// Only a row finishing after the intro chains the next row. Past the last index it wraps
		// to the first loop row, so the loop rows repeat until StopPump.
		if (currentHoleRow > currentDifficulty.lastIndexHolesRowIntro)
		{
			//is not last, then program the next one
			if (currentHoleRow >= currentDifficulty.holesRows.Length)
			{
				currentHoleRow = currentDifficulty.lastIndexHolesRowIntro + 1;
			} 
			
			ProgramARow(currentDifficulty.holesRows[currentHoleRow]);
		}
		
	}
    private void OpenRandomHole()
    {
        // Picks a stopper still in the On (plugged) state; OpenHole ignores the null that comes
        // back when none is left.
        OpenHole(getRandomStopper(StopperBehaviour.StopperState.On));
    }

	// CLOSE ALL HOLE, RESETTING STOPPERS
	public void CloseAllHoles()
	{
		// Closes silently; holesOpened is clamped at zero, so looping over every stopper leaves it
		// at 0.
		foreach (StopperBehaviour stopper in stoppers){
			CloseHole(stopper, false);
		}
    }
    
    public void EmitWater()
    {
		if (!waterFlow.isPlaying)
			waterFlow.Play(true);
    }

    public void StopEmitingWater()
    {
		if (waterFlow.isPlaying)
			waterFlow.Stop(true);
    }
#endregion

#region MAIN FUNCTIONS
    public void StartPump()
    {
		// Difficulty is set before ResetPump, so the starting water comes from the current mission's tier.
		SetDifficulty(getWaterDifficultyByMissionIndex(MissionManager.Instance.CurrentMissionIndex));
        ResetPump();        
    	ProgramHolesRow();

    }

	// ADD WATER
	public void AddWater(float delta)
	{
		 // Delta is scaled by the tier's increment rate and clamped to 0..waterMax.
		 waterContained = Mathf.Clamp(waterContained + delta * currentDifficulty.waterIncrementRate, 0, currentDifficulty.waterMax);

		// targetReached makes the event fire once per reset; e.g. waterMax 4000 and target 0.95
		// fire at 3800.
		if (!targetReached && waterContained >= currentDifficulty.waterMax * currentDifficulty.waterTarget){
			targetReached = true;
			EventManager.TriggerOnTargetWaterReached();
		}

    }
    
	// RESET
	public void ResetPump()
	{
		if (SoundManager.Instance.SfxIsPlaying(waterFlowSound))
		{
			SoundManager.Instance.getPlayingSfxSource(waterFlowSound).Stop();
		}
		holesOpened = 0;
		// E.g. waterMax 3000 starts the pump at 1000.
		waterContained = currentDifficulty.waterMax / 3;
		
        currentHoleRow = 0;
		targetReached = false;
		// Re-enables Update, so draining resumes after StopPump.
		enabled = true;
        pumpAnimatorController.myAnimator.Play("Start");        
	}
    
    public void StopPump()
    {
		// Disabling the component stops Update, so no more water drains.
		enabled = false;
		if (SoundManager.Instance.SfxIsPlaying(waterFlowSound))
		{
			SoundManager.Instance.getPlayingSfxSource(waterFlowSound).Stop();
		}
		StopPlayingHolesRows();
    }

	// CLOSE HOLE
	public void CloseHole(StopperBehaviour stopper, bool playAudio = true)
	{
		if (stopper == null)
			return;
			
		holesOpened--;
		// The last open hole to close stops the flow sound and raises the stop-losing-water event.
		if (holesOpened <= 0)
		{
			holesOpened = 0;
			if (SoundManager.Instance.SfxIsPlaying(waterFlowSound))
			{
				SoundManager.Instance.getPlayingSfxSource(waterFlowSound).Stop();
			}
            EventManager.TriggerOnStopLosingWater();
		}

		stopper.SetState(StopperBehaviour.StopperState.On);
		if (playAudio)
			stopper.PlayCloseSound();
	}
	

	// LOOSE WATER
	private void LoseWater()
	{
		if (waterContained> 0f)
		{
			// Drains per Update frame by rate times open holes; e.g. rate 2 with 3 holes open
			// removes 6 per frame.
			waterContained = waterContained - currentDifficulty.waterDecrementRate * holesOpened;
			if (waterContained < 0)
			{
				waterContained = 0;
			}
			// Fires once on reaching zero, because isLosingWater is then false and LoseWater stops
			// being called.
			if (waterContained <= 0f)
			{
				EventManager.TriggerOnWaterEmpty();
			}
		}

	}
#endregion
#region MONOBEHAVIOUR
	void Start ()
	{
		// Stoppers must exist before any row tries to open one.
		InstantiateStoppers();
		SetDifficulty(getWaterDifficultyByMissionIndex(MissionManager.Instance.CurrentMissionIndex));
	}
	

	public bool isLosingWater()
	{
		return holesOpened > 0 && waterContained > 0f ;
	}

	void Update ()
	{
		if (isLosingWater())
		{		
			LoseWater();
		}
	}
#endregion
#region STOPPERS
	private void InstantiateStoppers()
	{
		stoppers = new List<StopperBehaviour>();
		foreach(Transform holePosition in holePositions)
		{
			// One stopper per hole position, parented to it so it follows the hole.
			StopperBehaviour stopper = ((GameObject)Instantiate(stopperPrefab, holePosition.position, holePosition.rotation)).GetComponent<StopperBehaviour>();
			stopper.SetHole(holePosition, this);
			stopper.transform.parent = holePosition;
			stoppers.Add(stopper);
		}
	}
    
	private StopperBehaviour getRandomStopper(StopperBehaviour.StopperState _State)
	{
        // The shuffled list replaces stoppers, so the first match in the new order is a random
        // pick.
        stoppers = SelbevelUtils.Instance.ShuffleList(stoppers);
		foreach (StopperBehaviour stopper in stoppers)
		{
			if (stopper.State == _State)
			{
				return stopper;
			}
		}
        
        return null;
	}
	
    private void OpenHole(StopperBehaviour stopper)
    {
        // checking for unexpected wild behaviours
        if (PetLevelManager.Instance.CurrentGameStep != PetLevelManager.PetGameStep.PumpWaterMG)
        {
            return;
        }

        if (PetLevelManager.Instance.pumpState.Controller.PumpWaterCurrentState != PumpWaterController.PumpWaterState.pumping && 
            PetLevelManager.Instance.pumpState.Controller.PumpWaterCurrentState != PumpWaterController.PumpWaterState.tapping)
        {
            return;
        }

        if (holesOpened >= stoppers.Count)
            return;

        if (stopper == null)
            return;

        holesOpened++;
        // Only the first open hole raises the start-losing-water event.
        if (holesOpened == 1)
        {
			EventManager.TriggerOnStartLosingWater();
		}

		stopper.SetState(StopperBehaviour.StopperState.Off);

		if (!SoundManager.Instance.SfxIsPlaying(waterFlowSound))
		{
			SoundManager.Instance.playSfx(waterFlowSound, 1f, true);
		}

        EventManager.TriggerOnStopperUnplugged(new EventManagerArgs { sender = stopper.gameObject });
	}
    
    private void StopPlayingHolesRows()
    {
        CancelProgrammedRows();
        // Holes already queued through SelbevelUtils.Invoke are separate from the row coroutines and
        // must be cancelled too.
        SelbevelUtils.Instance.CancelInvoke(this,OpenRandomHole);
	}
	#endregion
	
}
