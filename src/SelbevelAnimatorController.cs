/*
 * Plays the sounds, particles, props and game events that go with this character's animations.
 * Start hooks three EventManager events and OnDestroy removes the same three. Most private methods
 * here are not called from inside the class, so they only run when invoked by name from outside.
 * Particle handles from ParticleManager are kept in fields so that OnDisable can destroy them. The
 * food handlers FindFood, PickFood and EatFood share the food instance and the index r. The stone
 * handlers share the two stone instances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SelbevelAnimatorController : AnimatorController {

	/// <summary>
	/// Prefabs are instantiated at most once each by PickStones, which then reuses the instances.
	/// </summary>
	public GameObject leftStonePrefab, rightStonePrefab;
	
	/// <summary>
	/// Null until the first PickStones call. The drop handlers unparent and deactivate these
	/// instances but do not destroy them, so the next PickStones reuses them.
	/// </summary>
	protected GameObject leftStone;
	protected GameObject rightStone;
	
	public GameObject burgerPrefab, chiliPrefab, applePrefab, sausagePrefab, jamPrefab, tacoPrefab;

	/// <summary>
	/// The food object shared by FindFood, PickFood and EatFood. EatFood hides its renderer instead
	/// of destroying it.
	/// </summary>
	protected GameObject food;

	public AudioClip hitHeadSound, hitHeadSound2, dizzySound, dizzySound2, bonkedBirds;

	/// <summary>
	/// Each random-pick clip array here needs at least one entry, because Random.Range(0, 0)
	/// returns 0 and indexing an empty array throws.
	/// </summary>
	public AudioClip[] noneSounds;
	public AudioClip TurnSound;
	public AudioClip AngrySound;
	public AudioClip AppleSound;
	public AudioClip BostezoSound;
	public AudioClip PokerfaceSound;
	public AudioClip BurgerSound;
	public AudioClip ChiliSound;
	public AudioClip DigSound;
	/// <summary>
	/// One clip is picked at random by DigDust and played after a short delay. A null entry logs an
	/// error instead of playing.
	/// </summary>
	public AudioClip[] whatIsIt;
	public AudioClip DriftSound;
	public AudioClip HandFartSound;
	public AudioClip JumpSound, JumpSound2;
	public AudioClip ShakeHeadSound;
	public AudioClip CrouchSound;
	public AudioClip LandSound;
	public AudioClip[] StoneSounds;
	public AudioClip BlowSound;
	public AudioClip HowlSound;
	public AudioClip[] scared1Sounds, scared2Sounds, scared3Sounds;
	public AudioClip TicklesSound;
	public AudioClip SneezeSound;
	public AudioClip GrowlSound;
	public AudioClip LookRightPawSound;
	public AudioClip ScratchSound;
	public AudioClip[] ScaredSounds;
	public AudioClip SleepSound;
	public AudioClip StrechingSound;
	public AudioClip JadearSound;
	public AudioClip BurpSound;
	public AudioClip ScratchBackLegSound;
	public AudioClip[] ScratchBellySound;
	public AudioClip SitSound;
	public AudioClip HighFiveSound;
	public AudioClip WaitHighFiveSound;
	public AudioClip NoHighFiveSound;
	public AudioClip FunnyFaceSound;
	public AudioClip EatSnackSound;
	public AudioClip basketSearchSound;
	/// <summary>
	/// The four scratch arrays keep their most recently played clip at index 0 and pick only from 1
	/// to Length-1, so each needs at least two clips.
	/// </summary>
	public AudioClip[] ScratchStandingUpSound;
	public AudioClip[] ScratchStandingUpSoundHead;
	public AudioClip[] ScratchSittingSound;
	public AudioClip[] ScratchSittingSoundHead;
	public AudioClip LaughSound;
	public AudioClip TapSelbevelSound;
	public AudioClip StandUpSound;
	public AudioClip HelloSound;
	public AudioClip pointingSound;
	public AudioClip winCelebrationSound;
	public AudioClip pumpWaterSound;
	
	/// <summary>
	/// Particle objects launched by the handlers are kept in these fields so OnDisable can destroy
	/// them by name.
	/// </summary>
	GameObject burp;
	GameObject gapos;
	GameObject mijillas;
	GameObject babas;
	GameObject pedo;
	GameObject zzz;
	GameObject dust;
	GameObject dig;
	ParticleSystem highFive;
	ParticleSystem doHighFive;

	GameObject dizzy;

	/// <summary>
	/// Food index 0 to 2. FindFood overwrites it through setFoodFromMission and then advances it
	/// after use.
	/// </summary>
	private int r; //food cur

	void Start() {
		EventManager.OnBecameInvisible += HandleOnBecameInvisible;
		EventManager.OnBecameVisible += HandleOnBecameVisible;
		EventManager.OnSelbevelRefuses += HandleOnSelbevelRefuses;
	}

	void HandleOnBecameVisible (EventManagerArgs obj)
	{
		// Re-enables the walk sound colliders; the loop stops at Length-1, so the last entry is
		// not changed.
		for(int i=0;i < SelbevelCollidersReference.Instance.walkSoundControllers.Length-1;i++){
			SelbevelCollidersReference.Instance.walkSoundControllers[i].collider.enabled = true;
		}
		// Restores normal animator speed when the character is seen again.
		SelbevelCollidersReference.Instance.animController.myAnimator.speed = 1f;
	}

	void HandleOnBecameInvisible (EventManagerArgs obj)
	{
		for(int i=0;i < SelbevelCollidersReference.Instance.walkSoundControllers.Length-1;i++){
			SelbevelCollidersReference.Instance.walkSoundControllers[i].collider.enabled = false;
		}
		// While off screen the colliders are disabled and the animator runs at three times normal
		// speed.
		SelbevelCollidersReference.Instance.animController.myAnimator.speed = 3f;
	}

	void OnDestroy(){
		// Removes the same three handlers added in Start, so the static events no longer call into
		// this destroyed component.
		EventManager.OnBecameInvisible -= HandleOnBecameInvisible;
		EventManager.OnBecameVisible -= HandleOnBecameVisible;
		EventManager.OnSelbevelRefuses -= HandleOnSelbevelRefuses;

	}

	private void HandleOnSelbevelRefuses ()
	{
		this.SelbevelSaysNo();
	}

	private void SelbevelSaysNo(){
		DoAnimation("NoCostume", "Noneo");
	}
	
	private void PumpWater(){
		SoundManager.Instance.playSfx(pumpWaterSound);
	}

	void OnDisable(){
		// If the particle manager no longer exists, there is nothing to ask to destroy the
		// particles.
		if(ParticleManager.Instance == null){
			return;		
		}
		if(burp != null){
			ParticleManager.Instance.DestroyParticle(burp.name, true);
		}
		if(gapos != null){
			ParticleManager.Instance.DestroyParticle(gapos.name, true);
		}
		if(mijillas != null){
			ParticleManager.Instance.DestroyParticle(mijillas.name, true);
		}
		if(babas != null){
			ParticleManager.Instance.DestroyParticle(babas.name, true);
		}
		if(pedo != null){
			ParticleManager.Instance.DestroyParticle(pedo.name, true);
		}

		if(zzz != null){
			ParticleManager.Instance.DestroyParticle(zzz.name, true);
		}


		if(dust != null){
			ParticleManager.Instance.DestroyParticle(dust.name, true);
		}
		
		if(dig != null){
			ParticleManager.Instance.DestroyParticle(dig.name, true);
		}
		if(dizzy != null){
			Debug.Log("DELETING DIZZY PARTICLES...");
			ParticleManager.Instance.DestroyParticle(dizzy.name, true);

		}
		if(highFive != null){
			ParticleManager.Instance.DestroyParticle(highFive.name, true);
		}
		if(doHighFive != null){
			ParticleManager.Instance.DestroyParticle(doHighFive.name, true);		
		}

	}

	
 	private void Laugh(){
 		
 	}

 	private void TapSelbevel(){
 		
 	}

 	private void StandUp(){
 		
 	}

 	private void Hello(){
 		
 	}

 	private void PokerFace(){
		SoundManager.Instance.playSfx(PokerfaceSound);
 	}

 	private void Celebration(){
 		SoundManager.Instance.playSfx(winCelebrationSound);
 	}

 	private void React(){
 		// Takes the first wagon found in the scene and sends it out. If there is no wagon,
 		// FindObjectOfType returns null.
 		FindObjectOfType <WagonAnimatorController>().WagonOut();
 	}

 	private void Noneo(){
 		SoundManager.Instance.playSfx(noneSounds[UnityEngine.Random.Range(0, noneSounds.Length)]);
 	}


 	private void Dizzy(){
 		// Attaches the particle to the head at a fixed local offset. The SfxIsPlaying checks keep
 		// the same clip from stacking while it is already playing.
 		dizzy = ParticleManager.Instance.LaunchParticle("Particle_Snack", new Vector3(-0.335f,-0.06f,-0.01f), SelbevelCollidersReference.Instance.head.transform, false);

 		if(!SoundManager.Instance.SfxIsPlaying(dizzySound)){
			SoundManager.Instance.playSfx(dizzySound);
		}
		if(!SoundManager.Instance.SfxIsPlaying(bonkedBirds)){
			SoundManager.Instance.playSfx(bonkedBirds);
		}

 	}

 	private void Dizzy2(){
 		if(!SoundManager.Instance.SfxIsPlaying(dizzySound2)){
			SoundManager.Instance.playSfx(dizzySound2);
		}
 	}

 	private void GolpeCabeza(){
 		if(!SoundManager.Instance.SfxIsPlaying(hitHeadSound)){
			SoundManager.Instance.playSfx(hitHeadSound);
		}
 	}

 	private void GolpeCabeza2(){
 		if(!SoundManager.Instance.SfxIsPlaying(hitHeadSound2)){
			SoundManager.Instance.playSfx(hitHeadSound2);
		}
 	}
	
 	private void PickHorseshoe(){
 		EventManager.TriggerOnDoPickHorseshoe();
 	}

 	private void ThrowHorseshoe(){
 		EventManager.TriggerOnDoThrowHorseshoe();
 	}

 	/// <summary>
 	/// Starts from r, so in any world except 1 the rotating index is kept. In world 1, mission 23
 	/// gives 1, missions 41 and 68 give 0, and mission 79 gives 2. Other world 1 missions cast a
 	/// float from Random.Range(0f, 2f) to int, which gives 0 or 1, and 2 only on the exact maximum.
 	/// </summary>
 	private void setFoodFromMission(out int index,int mission, int worldNumber = 1){
 		index = r;
 		if(worldNumber == 1){
	 		if(mission == 23){
	 			index = 1;
	 		}else if(mission == 41 || mission == 68){
	 			index=0;
	 		}else if(mission == 79){
	 			index=2;
	 		}else{
	 			index = (int)UnityEngine.Random.Range(0f, 2f);
	 		} 
	 	}
 	}

 	/// <summary>
 	/// Maps r to a prefab for the current world: world 1 is burger, chili, apple and world 2 is
 	/// jam, taco, sausage. Any other index or world logs an error and leaves the caller's prefab
 	/// unchanged.
 	/// </summary>
 	private void GetFoodFromId(ref GameObject prefab){
 		if(GameManager.Instance.actualScene.worldIndex == 1){
	 		switch(r){
	 			case 0: prefab = burgerPrefab; break;
	 			case 1: prefab = chiliPrefab; break;
	 			case 2: prefab = applePrefab; break;
	 			default: Debug.LogError("prefab no contemplado"); break;
	 		}
	 	} else if(GameManager.Instance.actualScene.worldIndex == 2){
			switch(r){
	 			case 0: prefab = jamPrefab; break;
	 			case 1: prefab = tacoPrefab; break;
	 			case 2: prefab = sausagePrefab; break;
	 			default: Debug.LogError("prefab no contemplado"); break;
	 		}
	 	} else {
	 		Debug.LogError("prefab no contemplado en este mundo");
	 	}
 	}

 	private void FindFood(){
 		// Example: world 1, mission 23 sets r to 1, so the chili prefab is chosen.
 		setFoodFromMission(out r, MissionManager.Instance.CurrentMissionIndex, GameManager.Instance.actualScene.worldIndex);

 		// Burger is the fallback that GetFoodFromId keeps when it finds no match.
 		GameObject p = burgerPrefab;

 		GetFoodFromId(ref p);

 		Debug.Log("Seleccionado prefab " + p.name);

 		// Reuses the current food object when its name matches the chosen prefab. Otherwise it
 		// destroys it and makes a new one.
 		if(food != null){
 			if(food.name == p.name){
 				food.GetComponentInChildren<Renderer>().enabled = true;
 			} else {
 				Destroy(food);
 				food = Instantiate(p) as GameObject;
 			}
 		} else {
 			food = Instantiate(p) as GameObject;
 		}
 		
 		Debug.Log("Instanciado " + food.name);
 		// Parents the food to the character root at the local origin, turned -90 degrees about X.
 		food.transform.parent = SelbevelCollidersReference.Instance.transform;
 		food.transform.localPosition = Vector3.zero;
 		food.transform.localRotation = Quaternion.Euler(-90,0,0);
 		// Passes the chosen index to the animator's Food parameter before r is advanced.
 		SetAnimationInt("Food",r);

 		GameObject.Find("Basket Interactive Object").GetComponent<AnimatorController>().DoAnimation("Shake", "Cesta");

 		SoundManager.Instance.playSfx(basketSearchSound);

 		// Cycles 0, 1, 2, 0. This only affects the next choice in worlds where setFoodFromMission
 		// keeps r.
 		r++;
 		if(r>2){
 			r=0;
 		}
 	}

 	private void  PickFood(){
 		Debug.Log("Lanza la comida a la boca");
 		food.GetComponent<AnimatorController>().myAnimator.Play("Eat");
 		
 		// Instantiate adds "(Clone)" to the name, so the comparison uses each prefab name plus
 		// that suffix. Matching world 1 and world 2 foods share a reaction: apple or sausage,
 		// burger or jam, chili or taco.
 		if(food.name == applePrefab.name + "(Clone)" ||food.name == sausagePrefab.name + "(Clone)"){
 			SubscribeToEnd("Comer - Reaccion manzana",0.5f);
 			SoundManager.Instance.playSfx(AppleSound);
 		}else if(food.name == burgerPrefab.name + "(Clone)" || food.name == jamPrefab.name + "(Clone)"){
 			SubscribeToEnd("Comer - Reaccion hamburguesa",0.5f);
 			SoundManager.Instance.playSfx(BurgerSound);
 		}else if(food.name == chiliPrefab.name + "(Clone)" || food.name == tacoPrefab.name + "(Clone)"){
 			SubscribeToEnd("Comer - Reaccion chili",0.5f);
 			SoundManager.Instance.playSfx(ChiliSound);
 		}
 		
 	}

 	private void EatFood(){
 		// The food is only hidden, so FindFood can show or replace it later.
 		food.GetComponentInChildren<Renderer>().enabled = false;

 		// Reports the end of eating under the food object's name.
 		EventManager.TriggerOnAnimationEnded(new AnimationEventArgs(){animationName = food.name});

 	}

 	private void Burp(){

 		burp =  ParticleManager.Instance.LaunchParticle("Particle_Fire_Burp",new Vector3(0.02f,0.184f,-0.02f), SelbevelCollidersReference.Instance.head.transform, false);
		burp.transform.localRotation = Quaternion.Euler(-80f, 147f, -70f);
		// Unparented after placement, so the burp stays where it was launched while the head
		// moves.
		burp.transform.parent = null;
 	}

 	private void Burping(){
 		if(!SoundManager.Instance.SfxIsPlaying(BurpSound)){
			SoundManager.Instance.playSfx(BurpSound);
		}
 	}

 	private void FunnyFace(){
 		SoundManager.Instance.playSfx(FunnyFaceSound);
 	}

 	private void Jadear(){
 		SoundManager.Instance.playSfx(JadearSound);
 	}

 	private void Strech(){
 		SoundManager.Instance.playSfx(StrechingSound);
 	}


 	private void Sit(){
 		SoundManager.Instance.playSfx(SitSound);
 	}

 	private void LieDown(){
 		SoundManager.Instance.playSfx(SitSound);
 	}

 	private void Scared(){
 		SoundManager.Instance.playSfx(ScaredSounds[UnityEngine.Random.Range(0, ScaredSounds.Length)]);
 	}

 	private void Growl(){
 		SoundManager.Instance.playSfx(GrowlSound);
 	}

 	/// <summary>
 	/// Does nothing while any variant is still playing. Otherwise it plays a random clip from index
 	/// 1 up and swaps it into index 0, so it is skipped on the next pick. Example: [A,B,C] plays C
 	/// at index 2, which becomes [C,B,A], and the next pick is B or A.
 	/// </summary>
 	private void Tickles(){
 		//Escaneo si está sonando alguna de las variantes de neoneos
		foreach (AudioClip clip in ScratchStandingUpSound)
		{
			if(SoundManager.Instance.SfxIsPlaying(clip)){
				return;
			}
		}
		//Escogo un sonido aleatorio...
		int index = 0;
		// Reseeds Unity's shared random generator from a new Guid hash on each call.
		UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
		index = UnityEngine.Random.Range(1, ScratchStandingUpSound.Length);

		//Y lo reproduzco
		SoundManager.Instance.playSfx(ScratchStandingUpSound[index]);

		//Para corregir el bug de los sonidos repetidos, este algoritmo devuelve
		//el sonido utilizado a la posición que libera, para que vuelva a ser utilizado
		AudioClip dump = ScratchStandingUpSound[0];
		ScratchStandingUpSound[0] = ScratchStandingUpSound[index];
		ScratchStandingUpSound[index] = dump;
 	}

 	/// <summary>
 	/// Same pick-and-swap scheme as Tickles, applied to the head variant array.
 	/// </summary>
 	private void TicklesHead(){
 		//Escaneo si está sonando alguna de las variantes de neoneos
		foreach (AudioClip clip in ScratchStandingUpSoundHead)
		{
			if(SoundManager.Instance.SfxIsPlaying(clip)){
				return;
			}
		}
		//Escogo un sonido aleatorio...
		int index = 0;
		UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
		index = UnityEngine.Random.Range(1, ScratchStandingUpSoundHead.Length);

		//Y lo reproduzco
		SoundManager.Instance.playSfx(ScratchStandingUpSoundHead[index]);

		//Para corregir el bug de los sonidos repetidos, este algoritmo devuelve
		//el sonido utilizado a la posición que libera, para que vuelva a ser utilizado
		AudioClip dump = ScratchStandingUpSoundHead[0];
		ScratchStandingUpSoundHead[0] = ScratchStandingUpSoundHead[index];
		ScratchStandingUpSoundHead[index] = dump;
 	}

 	private void Scratch(){
 		if(!SoundManager.Instance.SfxIsPlaying(ScratchSound)){
			SoundManager.Instance.playSfx(ScratchSound);
		}
 	}

 	private void ScratchBackLeg(){
 		if(!SoundManager.Instance.SfxIsPlaying(ScratchBackLegSound)){
			SoundManager.Instance.playSfx(ScratchBackLegSound);
		}
 	}

 	/// <summary>
 	/// Stops every belly clip that is currently playing, then plays one picked at random from the
 	/// whole array.
 	/// </summary>
 	private void ScratchBelly(){
 		int index = 0;
 		int currentIndex = 0;

		for(currentIndex=0;currentIndex<ScratchBellySound.Length;currentIndex++){
			if(SoundManager.Instance.SfxIsPlaying(ScratchBellySound[currentIndex])){
				SoundManager.Instance.getPlayingSfxSource(ScratchBellySound[currentIndex]).Stop();
			}
		} 

		do{
		UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
		index = UnityEngine.Random.Range(0, ScratchBellySound.Length);
		}while(index == currentIndex); 

		SoundManager.Instance.playSfx(ScratchBellySound[index]);
 	}

 	private void LookRightPaw(){
 		SoundManager.Instance.playSfx(LookRightPawSound);
 	}

 	private void Pointing(){
		SoundManager.Instance.playSfx(pointingSound);
 	}

 	private void Burla(){
 		gapos = ParticleManager.Instance.LaunchParticle("Particle_Burla",new Vector3(0f,0f,0f), SelbevelCollidersReference.Instance.head.transform, false);

		gapos.transform.localRotation = Quaternion.Euler(-90, 0f, 0f);

 		SoundManager.Instance.playSfx(HandFartSound);
 	}

 	private void EatSnack(){
 		mijillas = ParticleManager.Instance.LaunchParticle("Particle_ComerSnack",new Vector3(0f,0f,0f), SelbevelCollidersReference.Instance.head.transform, false);
 		mijillas.transform.localRotation = Quaternion.identity;
 		SoundManager.Instance.playSfx(EatSnackSound);

 	}

 	private void StartSneeze(){
 		if(!SoundManager.Instance.SfxIsPlaying(SneezeSound)){
			SoundManager.Instance.playSfx(SneezeSound);
		}
 	}

 	private void Sneeze(){

 		babas = ParticleManager.Instance.LaunchParticle("Particle_Estornudo",new Vector3(0f,0f,0f), SelbevelCollidersReference.Instance.head.transform, false);
 		babas.transform.localRotation = Quaternion.Euler(-90, 0f, 0f);
 		EventManager.TriggerOnSneeze();

 	}

 	private void Howl(){
 		if(!SoundManager.Instance.SfxIsPlaying(HowlSound)){
			SoundManager.Instance.playSfx(HowlSound);
		}
 	}

 	private void Fart(){
 		pedo = ParticleManager.Instance.LaunchParticle("Particle_Pedo",new Vector3(0.093f,0,-0.019f), SelbevelCollidersReference.Instance.back.transform, false);
 		pedo.transform.localRotation = Quaternion.Euler(0f, 102, 0f);
 	}

 	private void StartSleeping(){
 		if(!SoundManager.Instance.SfxIsPlaying(SleepSound)){
			// StopSleeping ends this clip through its playing source. ResetAnimation also calls
			// StopSleeping.
			SoundManager.Instance.playSfx(SleepSound, 0.5f, true);
		}
		
 	}

 	private void Sleeping(){
 		zzz = ParticleManager.Instance.LaunchParticle("Particle_Z", new Vector3(-0.2f,-0.1f,	-0.1f), SelbevelCollidersReference.Instance.head.transform, false);
 		// Uses world rotation and then detaches, so the Z particle is left in place while the head
 		// moves.
 		zzz.transform.rotation = Quaternion.Euler(-90, 0, 0);
 		zzz.transform.parent = null;
 	}

 	private void StopSleeping(){
 		if(SoundManager.Instance.getPlayingSfxSource(SleepSound) != null){
			SoundManager.Instance.getPlayingSfxSource(SleepSound).Stop();
		}
 	}

	private void DriftDust(){
		dust = ParticleManager.Instance.LaunchParticle("Particle_Smoke_Run", Vector3.zero, transform, false);

		if(!SoundManager.Instance.SfxIsPlaying(DriftSound)){
			SoundManager.Instance.playSfx(DriftSound);
		}
	}

	private void DigDust(){
    
    // Chooses the dust particle by world index: world 1 has its own name and every other world
    // uses the other. The particle is then moved to the left hand's world position.
    dig = ParticleManager.Instance.LaunchParticle((GameManager.Instance.actualScene.worldIndex == 1) ? "Particle_Smoke_Run 2" : "Particle_Smoke_Run 3", Vector3.zero, transform, false);

		dig.transform.position = SelbevelCollidersReference.Instance.leftHand.position;
		dig.transform.rotation = Quaternion.Euler(-90,0,0);
		SoundManager.Instance.playSfx(DigSound);
    
    StartCoroutine( this.PlayWhatIsIt(whatIsIt[UnityEngine.Random.Range(0, whatIsIt.Length)]));
	}

  private IEnumerator PlayWhatIsIt(AudioClip sound){
    yield return new WaitForSeconds(.2f);
    if(sound != null){
      SoundManager.Instance.playSfx(sound);
    } else {
      Debug.LogError("SONIDO NULL");
    }
  }

	private void PickStones(){

 		// Creates each stone only the first time. Later calls reparent both stones to the hands,
 		// reset their local pose and reactivate them.
 		if(leftStone == null){
 			leftStone =  Instantiate(leftStonePrefab) as GameObject;
 		}
 		if(rightStone == null){
 			rightStone =  Instantiate(rightStonePrefab) as GameObject;
		}
		
		leftStone.transform.parent = SelbevelCollidersReference.Instance.leftHand;
		leftStone.transform.localPosition = Vector3.zero;
		leftStone.transform.localRotation = Quaternion.identity;

		rightStone.transform.parent = SelbevelCollidersReference.Instance.rightHand;
		rightStone.transform.localPosition = Vector3.zero;
		rightStone.transform.localRotation = Quaternion.identity;

		leftStone.SetActive(true);
		rightStone.SetActive(true);
	}

	private void DropStone1(){
		// Drops only the right stone. DropStones drops both.
		if(rightStone != null){
			rightStone.transform.parent = null;
			rightStone.SetActive(false);
		}
	}

	private void DropStones(){
		if(leftStone != null){
			leftStone.transform.parent = null;
			leftStone.SetActive(false);
		}
		
		if(rightStone != null){
			rightStone.transform.parent = null;
			rightStone.SetActive(false);
		}
	}

	private void StopRunningAway(){
		// Sends the agent to the nav mesh point under its own position, so it stops where it is.
		SelbevelCollidersReference.Instance.agent.SetDestination(SelbevelUtils.Instance.RayCastToNavMesh(SelbevelCollidersReference.Instance.transform.position), true);
	}

	private void JumpOne(){
		Debug.Log("JumpOne");
		SoundManager.Instance.playSfx(JumpSound);
	}

	private void ShakeHead(){
		SoundManager.Instance.playSfx(ShakeHeadSound);	
	}

	private void JumpTwo(){
		SoundManager.Instance.playSfx(JumpSound2);	
	}

	private void JumpThree(){
		SoundManager.Instance.playSfx(JumpSound);	
	}

	private void Crouch(){
		SoundManager.Instance.playSfx(CrouchSound);	
	}

	private void Land(){
		SoundManager.Instance.playSfx(LandSound);	
	}

	private void Angry(){
		SoundManager.Instance.playSfx(AngrySound);
	}
	
	private void EnterHighFive(){
		SoundManager.Instance.playSfx(WaitHighFiveSound);
	}

	private void HighFive(){
		// Creates the waiting particle once at the left hand and replays it on later calls.
		if(highFive == null){
			highFive = ParticleManager.Instance.LaunchParticle("Particle_Touch_Chocar5", new Vector3(-0.084f, -0.071f, 0.063f), new Vector3(0f,0f,0f), SelbevelCollidersReference.Instance.leftHand,false);
		}
		if(!highFive.isPlaying){
			highFive.Play();
		}

		// Sets the HighFive pose only while the pet level is in MovingAround and its controller is
		// in the touching state.
		if(PetLevelManager.Instance.CurrentGameStep == PetLevelManager.PetGameStep.MovingAround && PetLevelManager.Instance.movingAroundState.Controller.MovingAroundCurrentState == MovingAroundController.MovingAroundState.touching){
			PetLevelManager.Instance.movingAroundState.Controller.SetPose(Pose.HighFive);
		}

	}
	
	private void DoHighFive(){
		if(highFive != null){
			highFive.Stop();
		}
		// Stops the waiting effect and launches the success effect at the left hand collider.
		doHighFive = ParticleManager.Instance.LaunchParticle("Particle_Touch_Chocar5_Ok", new Vector3(-0.084f, -0.071f, 0.063f), new Vector3(0f,0f,0f), SelbevelCollidersReference.Instance.leftHandCollider.transform, false);
		Debug.Log("VECTOR POSICION DE LA MANO IZQUIERDA: " + SelbevelCollidersReference.Instance.leftHandCollider.transform.position);
		doHighFive.transform.parent = SelbevelCollidersReference.Instance.leftHandCollider.transform;
		// Snaps the particle to the collider origin, which replaces the launch offset, then
		// detaches it so it stays in the world.
		doHighFive.transform.localPosition = Vector3.zero; 
		doHighFive.transform.parent = null;
		SoundManager.Instance.playSfx(HighFiveSound);
	}

	private void NoHighFive(){
		if(highFive != null){
			highFive.Stop();
		}
		SoundManager.Instance.playSfx(NoHighFiveSound);
	}

	private void ResetAnimation(){
		if(highFive != null){
			highFive.Stop();
			// Clear removes particles that are already alive, which Stop alone leaves to finish.
			highFive.Clear();
		}


		if(doHighFive != null){
			doHighFive.Stop();
			doHighFive.Clear();
		}
		
		StopSleeping();
	}


	private void CrashStones(){
		SoundManager.Instance.playSfx(StoneSounds[UnityEngine.Random.Range(0, StoneSounds.Length)]);
	}

	private void Blow(){
		SoundManager.Instance.playSfx(BlowSound);	
	}

	private void CatchedSnack(){
		EventManager.TriggerOnSnackEaten(null);
	}

	private void OnTriggerEnter(Collider c){
		// Both checks use the same test, so each snack contact logs twice.
		if(SelbevelUtils.Instance.isSelbevelSnack(c)){
			Debug.Log("GALLETAZA TOCA A SELBEVEL");
		}
		if(SelbevelUtils.Instance.isSelbevelSnack(c)){
			Debug.Log("SELBEVEL COME");
			// The integer Range excludes its maximum, so rand is 1 or 2 and picks one of the two
			// snack animations.
			int rand = UnityEngine.Random.Range(1,3);

			if(rand == 1){
				DoAnimation("eatSnack1", "Galleta - Sonrisa");
			}else if(rand == 2){
				DoAnimation("eatSnack2", "Galleta - Lameton");
			}
			// Halts the Agent on this object and raises the attention event with no arguments.
			GetComponent<Agent>().StopMovement();
			EventManager.TriggerOnCallAtention(null);
		}
	}

	private void GiraPosicion() {
		if(!SoundManager.Instance.SfxIsPlaying(TurnSound)){
			SoundManager.Instance.playSfx(TurnSound);
		}
	}

	private void Bostezo() {
		if(!SoundManager.Instance.SfxIsPlaying(BostezoSound)){
			SoundManager.Instance.playSfx(BostezoSound);
		}
	}

	private void Asustado1()
	{
		SoundManager.Instance.playSfx(scared1Sounds[UnityEngine.Random.Range(0, scared1Sounds.Length)]);
	}
	
	private void Asustado2()
	{
		SoundManager.Instance.playSfx(scared2Sounds[UnityEngine.Random.Range(0, scared2Sounds.Length)]);
	}
	
	private void Asustado3()
	{
		SoundManager.Instance.playSfx(scared3Sounds[UnityEngine.Random.Range(0, scared3Sounds.Length)]);
	}

	/// <summary>
	/// Same pick-and-swap scheme as Tickles, applied to the sitting array.
	/// </summary>
	private void ScratchSitting(){
		//Escaneo si está sonando alguna de las variantes de neoneos
		foreach (AudioClip clip in ScratchSittingSound)
		{
		    if(SoundManager.Instance.SfxIsPlaying(clip)){
				return;
			}
		}
		//Escogo un sonido aleatorio...	
		int index = 0;
		UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
		index = UnityEngine.Random.Range(1, ScratchSittingSound.Length);
		
		//Y lo reproduzco	
		SoundManager.Instance.playSfx(ScratchSittingSound[index]);

		//Para corregir el bug de los sonidos repetidos, este algoritmo devuelve
		//el sonido utilizado a la posición que libera, para que vuelva a ser utilizado
		AudioClip dump = ScratchSittingSound[0];		
		ScratchSittingSound[0] = ScratchSittingSound[index];
		ScratchSittingSound[index] = dump;
	
	}
	
	/// <summary>
	/// Same pick-and-swap scheme as Tickles, applied to the sitting head array.
	/// </summary>
	private void ScratchSittingHead(){
		//Escaneo si está sonando alguna de las variantes de neoneos
		foreach (AudioClip clip in ScratchSittingSoundHead)
		{
		    if(SoundManager.Instance.SfxIsPlaying(clip)){
				return;
			}
		}
		//Escogo un sonido aleatorio...	
		int index = 0;
		UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
		index = UnityEngine.Random.Range(1, ScratchSittingSoundHead.Length);
		
		//Y lo reproduzco	
		SoundManager.Instance.playSfx(ScratchSittingSoundHead[index]);
		
		//Para corregir el bug de los sonidos repetidos, este algoritmo devuelve
		//el sonido utilizado a la posición que libera, para que vuelva a ser utilizado
		AudioClip dump = ScratchSittingSoundHead[0];		
		ScratchSittingSoundHead[0] = ScratchSittingSoundHead[index];
		ScratchSittingSoundHead[index] = dump;
			
	}
}
