/*
 * Shows a queue of splash textures one at a time while the next scene loads in the background,
 * then lets that scene activate. Animator events drive the cycle: AnimationInEnded starts an idle
 * wait, AnimationOutStart fires the out trigger, and AnimationOutEnded drops the shown texture and
 * fires in for the next one. The last texture waits until loading is ready, and its
 * startLoadNextScene flag releases LoadGame. The object survives the load and destroys itself once
 * the queue is empty.
 */
using UnityEngine;
using System;
using System.Collections;

public class LaunchSplash : MonoBehaviour
{
	public Texture[] textures;
	public Texture[] texturesPad;
	public float TiempoEntreSplash = 1.0f;
	public bool TapParaSaltar = false;
    public UITexture splashRenderer;
    public UITexture splashRendererIPad;
	Animator myAnimator;
	bool startLoadNextScene = false;
	private AsyncOperation async;
	void Awake()
	{
		myAnimator = gameObject.GetComponent<Animator>();
		DontDestroyOnLoad(gameObject);
        SingletonAnalyticsManager.Instance.StartSession();
		float aspectRatio = (float)Screen.width/(float)Screen.height;
		// An exact 4/3 ratio, such as 1024x768, swaps in splashRendererIPad and texturesPad; any
		// other ratio destroys the iPad renderer instead.
		if (aspectRatio == 4/3f)
		{
            Debug.Log("Is Ipad");
            splashRenderer.gameObject.SetActive(false);
            Destroy(splashRenderer.gameObject);
            splashRenderer = splashRendererIPad;
            textures = null;
			textures = texturesPad;
            splashRenderer.gameObject.SetActive(true);
		}
		else
		{
			splashRendererIPad.gameObject.SetActive(false);
			Destroy(splashRendererIPad.gameObject);
			texturesPad = null;
		}
	}

	void Start()
	{
		StartCoroutine(LoadGame(LevelToLoad()));
		splashRenderer.mainTexture = textures[0];
	}

	void AnimationInEnded()
	{
		StartCoroutine(AnimationIdle());
	}

	void AnimationOutStart()
	{
		if(textures.Length == 1)
		{
			startLoadNextScene = true;
			// With allowSceneActivation false, an async load halts at 0.9 progress, so 0.9 means
			// ready; until then this retries every 0.05 seconds.
			if (async.progress >= 0.9f)
			{
				myAnimator.SetTrigger("out");
			}
			else
			{
				Invoke("AnimationOutStart", 0.05f);
			}
		}
		else
		{
			myAnimator.SetTrigger("out");
		}
	}

	void AnimationOutEnded()
	{
		for(int i = 1; i < textures.Length; i++)
		{
			textures[i-1] = textures[i];
		}
		Array.Resize(ref textures, textures.Length - 1);
		if(textures.Length > 0) 
		{
			splashRenderer.mainTexture = textures[0];
			myAnimator.SetTrigger("in");
		}
		else
		{
			Destroy(gameObject);
		}
	}

	IEnumerator AnimationIdle()
	{
		Invoke("AnimationOutStart", textures.Length == 1 ? 0.2f : TiempoEntreSplash);
		while(IsInvoking("AnimationOutStart"))
		{
			yield return null;
			if(TapParaSaltar && Input.GetMouseButtonDown(0))
			{
				CancelInvoke("AnimationOutStart");
				AnimationOutStart();
			}
		}
	}

	IEnumerator LoadGame(string levelName)
	{
		async = Application.LoadLevelAsync(levelName);
		async.allowSceneActivation = false;

		while (!startLoadNextScene)
		{
			yield return null;
		}
		async.allowSceneActivation = true;
		yield return async;
	}

	string LevelToLoad ()
	{
		switch(DataManager.Instance.GetData("LastWorld", 1))
		{
		default:
		case 1:
			return "Selbevel_Doo_Enviroment_3";
		case 2:
			return "Selbevel_Doo_WildWest";
		}
	}
}
