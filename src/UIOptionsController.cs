using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Options screen: effects and music toggles persisted in DataManager, language cycling and the
/// reset prompt. Touch input stays blocked from Start until the quit button.
/// </summary>
public class UIOptionsController : MonoBehaviour 
{

	public AudioClip BtnSound;
	public AudioClip switchOn;
	public AudioClip switchOff;
	
	// 0 = Mute sounds
	// 1 = Mute music
	// 2 = Language
	// 3 = Reset
	// 4 = Yes
	// 5 = No
	public List<UILocalize> localize;
	
	// Option 1 (Sound Effects)
	[Space(10)]
	public GameObject option1BtnGreen;
	public GameObject option1BtnRed;
	
	// Option 2 (Music)
	public GameObject option2BtnGreen;
	public GameObject option2BtnRed;
	
	// Option 3 (Language)
	public GameObject option3Btn1;
	public GameObject option3Btn2;
	
	// Option 4 (Reset)
	public GameObject option4BtnReset;
	
	[Space(10)]
	// OnOffLabel[0] = Sound FX (1)
	// OnOfflabel[1] = Music (2)
	public List<UILabel> OnOffLabels;
	public UILabel dialect;
	
	private Animator anim;
	
	private bool isShowing = false;
	private float volume;
	
	protected bool soundsMuted = false;
	protected bool musicMuted = false;

	protected string OnBtn;
	protected string OffBtn;
	
	string optionsFileName = "Missions_Environment_1";
	
	void Awake()
	{
		anim = gameObject.GetComponent<Animator>();
		volume = 1.0f;
		
		List<string> translations = new List<string>();
		translations.Add (Options.Option_MuteSounds.ToString());
		translations.Add (Options.Option_MuteMusic.ToString());
		translations.Add (Options.Option_Language.ToString());
		translations.Add (Options.Option_Reset.ToString());
		translations.Add (Options.Option_Yes.ToString());
		translations.Add (Options.Option_No.ToString());
		
		// localize must hold at most six labels, in the order listed above, since entry i takes
		// translation i.
		for (int i = 0; i < localize.Count; i++) 
		{
			localize[i].key = translations[i];
		}
		
		LanguageInit ();
		
		InputManager.Instance.UIClick += HandleUIClick;
	}
	
	void Start()
	{
		InputManager.Instance.EnableTouches(false);
		InitializeOptionsUI();
	}
	
	void OnDestroy()
	{
		Unsubscriber();
	}
	
	void Unsubscriber()
	{
		if(InputManager.Instance)
		{	
			InputManager.Instance.UIClick -= HandleUIClick;
		}
		
		if(SelbevelUtils.Instance)
		{
			SelbevelUtils.Instance.CancelInvoke(this, PopUpDelayer);
			SelbevelUtils.Instance.CancelInvoke(this, MuteSfxDelayer);
		}
	}
	
	void HandleUIClick (UIInputEventArgs obj)
	{
		
		// Option 1: SFX ON/OFF
		if(obj.sender == option1BtnGreen || obj.sender == option1BtnRed)
		{
			if (soundsMuted == false) 
			{
				SoundManager.Instance.playSfx(switchOff);
				// The mute waits for the switch-off clip's length so that clip is heard;
				// soundsMuted is set now so a second click takes the unmute branch.
				SelbevelUtils.Instance.Invoke(this, MuteSfxDelayer, switchOff.length);				
				soundsMuted = true;
				
				OnOffLabels[0].text = "OFF";
				OnOffLabels[0].transform.localRotation = Quaternion.Euler(new Vector3(OnOffLabels[0].transform.localRotation.x, OnOffLabels[0].transform.localRotation.y, -5.109497f));
	
				option1BtnGreen.SetActive(false);
				option1BtnRed.SetActive(true);
				
			}
			else 
			{
				SelbevelUtils.Instance.CancelInvoke(this, MuteSfxDelayer);
				// Unmuted before switchOn plays, so the switch-on sound is not muted.
				MuteSfx(false);				
				SoundManager.Instance.playSfx(switchOn);
				soundsMuted = false;
				
				OnOffLabels[0].text = "ON";
				OnOffLabels[0].transform.localRotation = Quaternion.Euler(new Vector3(OnOffLabels[0].transform.localRotation.x, OnOffLabels[0].transform.localRotation.y, 5.291458f));
				
				option1BtnGreen.SetActive(true);
				option1BtnRed.SetActive(false);
			}
		} 
		//Option 2: Music ON/OFF
		else if(obj.sender == option2BtnGreen || obj.sender == option2BtnRed)
		{
			if (musicMuted == false) 
			{
				SoundManager.Instance.playSfx(switchOff);
				MuteMusic(true);
				
				musicMuted = true;
				
				OnOffLabels[1].text = "OFF";
				OnOffLabels[1].transform.localRotation = Quaternion.Euler(new Vector3(OnOffLabels[0].transform.localRotation.x, OnOffLabels[0].transform.localRotation.y, -5.109497f));
				
				option2BtnGreen.SetActive(false);
				option2BtnRed.SetActive(true);
			}
			else 
			{
				MuteMusic(false);
				SoundManager.Instance.playSfx(switchOn);
				
				musicMuted = false;
				
				OnOffLabels[1].text = "ON";
				OnOffLabels[1].transform.localRotation = Quaternion.Euler(new Vector3(OnOffLabels[0].transform.localRotation.x, OnOffLabels[0].transform.localRotation.y, 5.291458f));
				
				option2BtnGreen.SetActive(true);
				option2BtnRed.SetActive(false);
			}
		}
		
		else if(obj.sender == option3Btn1)
		{
			SoundManager.Instance.playSfx(BtnSound);
			PreviousLanguage();
		}
		
		else if(obj.sender == option3Btn2)
		{
			SoundManager.Instance.playSfx(BtnSound);
			NextLanguage();
		}
		
		else if(obj.sender == option4BtnReset)
		{
			SoundManager.Instance.playSfx(BtnSound);
			
			// The options menu hides first and the reset prompt appears 0.4 s later; Unsubscriber
			// cancels it if this object is destroyed sooner.
			UIController.Instance.HideOptionsMenuNoMainUI();
			
			SelbevelUtils.Instance.Invoke(this, PopUpDelayer, 0.4f);
		}


		else if(obj.sender.name == "QuitOptionsBtn")
		{
			// Applies the mute now in case the delayed MuteSfxDelayer has not yet run.
			if(soundsMuted)
			{
				MuteSfx(true);
			}
			UIController.Instance.HideOptionsMenu();
			// Restores the touch input blocked in Start.
			InputManager.Instance.EnableTouches(true);
		}
	}
	
	void PopUpDelayer()
	{
		UIController.Instance.ShowConfirmResetUI();
	}
	
	void MuteSfxDelayer()
	{
		MuteSfx(true);
	}
	
	/// <summary>
	/// Rebuilds both toggles from persisted MuteSfx and MuteMusic, each false when never saved.
	/// Also rerun after every language change.
	/// </summary>
	void InitializeOptionsUI()
	{

		//Restore state of SFX volume
		soundsMuted = Singleton<DataManager>.Instance.GetData<bool>("MuteSfx", false);
		
		//Set the sprites for the labels 
		if (soundsMuted == true) 
		{
			// Muting again also stops any effect still playing.
			MuteSfx (true);
			
			OnOffLabels[0].text = "OFF";
			OnOffLabels[0].transform.localRotation = Quaternion.Euler(new Vector3(OnOffLabels[0].transform.localRotation.x, OnOffLabels[0].transform.localRotation.y, -5.109497f));	
			option1BtnGreen.SetActive(false);
			option1BtnRed.SetActive(true);
		}
		else 
		{	
			OnOffLabels[0].text = "ON";
			OnOffLabels[0].transform.localRotation = Quaternion.Euler(new Vector3(OnOffLabels[0].transform.localRotation.x, OnOffLabels[0].transform.localRotation.y, 5.291458f));
			option1BtnGreen.SetActive(true);
			option1BtnRed.SetActive(false);
		}
		
		//Restore state of Music volume
		musicMuted = Singleton<DataManager>.Instance.GetData<bool>("MuteMusic", false);

		//Set the sprites for the labels 
		if (musicMuted == true) 
		{
			MuteMusic (true);
			OnOffLabels[1].text = "OFF";
			OnOffLabels[1].transform.localRotation = Quaternion.Euler(new Vector3(OnOffLabels[0].transform.localRotation.x, OnOffLabels[0].transform.localRotation.y, -5.109497f));	
			option2BtnGreen.SetActive(false);
			option2BtnRed.SetActive(true);
			
		} else {
			OnOffLabels[1].text = "ON";
			OnOffLabels[1].transform.localRotation = Quaternion.Euler(new Vector3(OnOffLabels[0].transform.localRotation.x, OnOffLabels[0].transform.localRotation.y, 5.291458f));	
			option2BtnGreen.SetActive(true);
			option2BtnRed.SetActive(false);
		}
		
	}
	
	
	void LanguageInit()
	{
		// "NULL" marks no saved language, and the device language is used. A saved name outside
		// the six handled falls back to English.
		if(Singleton<DataManager>.Instance.GetData<string>("Language", "NULL") == "NULL")
		{
			Singleton<GameManager>.Instance.SetLanguage(Application.systemLanguage);
		}
		else
		{
			string language = Singleton<DataManager>.Instance.GetData<string>("Language", "NULL");
		
			SystemLanguage sys;
		
			switch (language) 
			{
				case "English":
					sys = SystemLanguage.English;
					break;
				case "French":
					sys = SystemLanguage.French;
					break;
				case "Italian":
					sys = SystemLanguage.Italian;
					break;
				case "German":
					sys = SystemLanguage.German;
					break;
				case "Spanish":
					sys = SystemLanguage.Spanish;
					break;
				case "Chinese":
					sys = SystemLanguage.Chinese;
					break;
				default:
					sys = SystemLanguage.English;
					break;
			}
			
			ChangeLanguage(sys);
		}
	}
	
	void ChangeLanguage(SystemLanguage lang)
	{
		Singleton<GameManager>.Instance.SetLanguage(lang);
	}
	
	/// <summary>
	/// Cycles English, French, Italian, German, Spanish, Chinese, then back to English; an unknown
	/// or unsaved language goes to English.
	/// </summary>
	void NextLanguage()
	{
		
		string language = Singleton<DataManager>.Instance.GetData<string>("Language", "NULL");
		
		SystemLanguage sys;
		
		switch (language) 
		{
			case "English":
				sys = SystemLanguage.French;
				break;
			case "French":
				sys = SystemLanguage.Italian;
				break;
			case "Italian":
				sys = SystemLanguage.German;
				break;
			case "German":
				sys = SystemLanguage.Spanish;
				break;
			case "Spanish":
				sys = SystemLanguage.Chinese;
				break;
			case "Chinese":
				sys = SystemLanguage.English;
				break;
			default:
				sys = SystemLanguage.English;
				break;
		}
		
		ChangeLanguage(sys);
		InitializeOptionsUI();
						
	}
	
	/// <summary>
	/// Same ring walked backwards; e.g. English goes to Chinese. An unknown language goes to
	/// English.
	/// </summary>
	void PreviousLanguage()
	{
		
		
		string language = Singleton<DataManager>.Instance.GetData<string>("Language", "NULL");
		
		SystemLanguage sys;
		
		switch (language) 
		{
			case "English":
				sys = SystemLanguage.Chinese;
				break;
			case "French":
				sys = SystemLanguage.English;
				break;
			case "Italian":
				sys = SystemLanguage.French;
				break;
			case "German":
				sys = SystemLanguage.Italian;
				break;
			case "Spanish":
				sys = SystemLanguage.German;
				break;
			case "Chinese":
				sys = SystemLanguage.Spanish;
				break;
			default:
				sys = SystemLanguage.English;
				break;
		}
		
		ChangeLanguage(sys);
		InitializeOptionsUI();
	}
	
	
	// Cuando el botÃ³n "1" es presionado se llama a la funciÃ³n
	public void MuteSfx(bool A)
	{
		// SE PONE EN MUTE EL SOUNDMANAGER Y SE GUARDA EN EL DATAMANAGER
		SoundManager.Instance.muteSfx = A;
		// Persisted so InitializeOptionsUI restores it next time.
		Singleton<DataManager>.Instance.SetData<bool>("MuteSfx", A);
		soundsMuted = A;
		
		if(A == true)
		{
			// Si el resultado de mi test es verdadero, quiere decir que se mutearon los sonidos
			// Por lo tanto se debe dejar de reproducir todos los sonidos inmediatamente, con excepciÃ³n
			// del sonido de mutear los sonidos.
			SoundManager.Instance.TriggerOnMutedSfx();
			
			// Tomo una referencia de la mÃºsica actual que se estÃ¡ reproduciendo
			AudioClip currentMusic = SoundManager.Instance.GetCurrentMusic();
			
			// Se recuperan los AudioSources del gameobject
			AudioSource[] sources = SoundManager.Instance.gameObject.GetComponents<AudioSource>();
			foreach(AudioSource source in sources)
			{
				// Si el audiosource estÃ¡ reproduciendo la mÃºsica actual, no se debe detener
				// de lo contrario, se detiene. De esta forma, los efectos de sonido se detienen lo
				// antes posible, y la mÃºsica es respetada.
				if(source.clip != currentMusic && source.isPlaying == true)
				{
					source.Stop();
				}
			}
		}
		else
		{
			// Si el resultado de mi test es falso, quiere decir que se desmutearon los sonidos
			// Por lo tanto debo reproducir el sonido de desmutear.
			SoundManager.Instance.TriggerOnUnmutedSfx();
		}
		
	}
	
	
	
	// Cuando el botÃ³n "2" es presionado se llama a la funciÃ³n
	public void MuteMusic(bool A)
	{
		// SE PONE EN MUTE EL SOUNDMANAGER Y SE GUARDA EN EL DATAMANAGER
		SoundManager.Instance.muteMusic = A;
		// Persisted so InitializeOptionsUI restores it next time.
		Singleton<DataManager>.Instance.SetData<bool>("MuteMusic", A);
		musicMuted = A;

		
		if(A == true)
		{
			SoundManager.Instance.stopMusic();
		}
		else
		{
			SoundManager.Instance.resumeMusic();
		}
	}
	
	
	public void ResetTimeScale()
	{
		// Restores normal game speed.
		Time.timeScale = 1.0f;
	}
	
	
	/// <summary>
	/// Environment scenes use UIController's background; other scenes need an object named "HOGUI
	/// Root" with HOGControllerUI, or the lookup throws.
	/// </summary>
	public void OnDiferentUICloseDeactivateBackground()
	{
		if(Singleton<GameManager>.Instance.actualScene.isEnviroment)
		{
			UIController.Instance.background.GetComponent<DarkBackgroundController>().DeactivateBackground();
		}
		else
		{
			GameObject.Find("HOGUI Root").GetComponent<HOGControllerUI>().darkBackground.GetComponent<DarkBackgroundController>().DeactivateBackground();
		}
	}


	
	
}
