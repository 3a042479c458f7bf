/*
 * Runs the tutorial's speech-bubble flow as one persistent scene object. Callers queue localized
 * messages with ShowMessages, which shows the character panel first if it is hidden. Each message
 * is then taken from the front of the pool by PrintMessage. Taps on the "ShaggyUI" object advance
 * the pool. Once it is empty, the same taps hide the panel or the hand, using the neighbouring
 * tutorial events. Illustrations are prefabs loaded from Resources and placed under the panel, and
 * they animate out before they are destroyed. MessageClosed fires when the panel finishes hiding,
 * or straight away when the next tutorial event is an unmask.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MessageManager : MonoBehaviour
{
    static bool applicationIsQuitting = false;
    
    private static MessageManager _instance;
    /// <summary>
    /// Lazily resolves the single instance. It looks first for any loaded MessageManager, then for
    /// an object tagged "MessageManager", and finally instantiates the "Prefabs/MessageManager"
    /// resource. While applicationIsQuitting is set it returns null, so callers must null-check it.
    /// The setter ignores assignments.
    /// </summary>
    public static MessageManager Instance
    {
        get
        {
            if (applicationIsQuitting) {
                return null;
            }
                
            if (!_instance)
            {
                _instance = (MessageManager)FindObjectOfType(typeof(MessageManager));
                
                if (!_instance)
                {
                    GameObject parent = GameObject.FindGameObjectWithTag("MessageManager");
                     
                    if (parent == null) {
                        parent = (GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefabs/MessageManager"));
                    }
                    _instance = parent.GetComponent<MessageManager>();
                }
            }
            return _instance;
        }
        
        set {}
    }
     
    /// <summary>
    /// The object survives scene loads, so the pool and the input subscription persist across
    /// scenes; Unsubscriber on destroy is what releases them.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);           
        
        shaggyController = gameObject.GetComponentInChildren<UIShaggyController>();
        messagesPool = new List<MessageClass>();
        isActive = false;        
        
        InputManager.Instance.UIPress += HandleUIPress;
    }
    
    #region Events
    public event Action MessageClosed;

    
    #endregion
    
    #region Shaggy Variables
    
    public GameObject Hand;
    
    private List<MessageClass> messagesPool;
    
    private UIShaggyController shaggyController;    
    private string currentMessageProgress;
    private MessageClass currentMessage;
    /// <summary>
    /// True once the current message is fully displayed and the next tap should advance or close;
    /// PrintMessage clears it and EndTypingCurrentMessage sets it again.
    /// </summary>
    private bool isWaitingForHide;  
    
    #endregion
 
    public GameObject panel;
    public bool isActive;
    public AudioClip MessageAudio;
    
    private GameObject currentIllustration;
    
    #region Events
    void OnDestroy()
    {
        Unsubscriber();
    }
    
    /// <summary>
    /// Each singleton is checked before use so that teardown order does not matter; this also
    /// cancels a pending delayed hide so it cannot fire on a destroyed object.
    /// </summary>
    private void Unsubscriber()
	{
        if (InputManager.Instance)
		{
            InputManager.Instance.UIPress -= HandleUIPress;
		}
        if(SelbevelUtils.Instance) {
            SelbevelUtils.Instance.CancelInvoke(this, HideMessageDelayer);
        }
	}
    
    private void HandleUIPress(UIInputEventArgs obj) {
        // Taps on any other UI element are ignored.
        if(!obj.sender.name.Contains("ShaggyUI")) return;
                
        StopAllCoroutines();       
        
        // The pool is empty and the last message is fully shown, so this tap closes. The tutorial
        // events around the current index decide how: an unmask next hides the hand and closes at
        // once, an unmask just before waits 0.6 s to hide and removes its illustration, and
        // otherwise the panel hides unless the current event is itself an unmask.
        if(messagesPool.Count == 0 &&  isWaitingForHide) {
            isWaitingForHide = false;
            if(TutorialManager.Instance.GetTutorialEvent(TutorialManager.Instance.CurrentTutorialEventIndex + 1).Type == TutorialEventType.Unmask) {
                Hand.SetActive(false);
                MessageClosed();
            } else if(TutorialManager.Instance.CurrentTutorialEventIndex - 1 > -1 && TutorialManager.Instance.GetTutorialEvent(TutorialManager.Instance.CurrentTutorialEventIndex - 1).Type == TutorialEventType.Unmask) {
                Hand.SetActive(true);
                SelbevelUtils.Instance.Invoke(this, HideMessageDelayer, 0.6f); 
                HideIllustration(TutorialManager.Instance.GetTutorialEvent(TutorialManager.Instance.CurrentTutorialEventIndex - 1).PrefabName);
            }
            else if(TutorialManager.Instance.GetTutorialEvent(TutorialManager.Instance.CurrentTutorialEventIndex).Type != TutorialEventType.Unmask) {
                Hand.SetActive(true);
                HideMessage();                
            } else {
                Hand.SetActive(true);
            }
            
        }
        else if(messagesPool.Count == 0 && !isWaitingForHide) {
            shaggyController.ShowMessage(currentMessage);
            isWaitingForHide = true;
            if(TutorialManager.Instance.GetTutorialEvent(TutorialManager.Instance.CurrentTutorialEventIndex + 1).Type == TutorialEventType.Unmask) {
                Hand.SetActive(false);
                MessageClosed();
            } else if(TutorialManager.Instance.GetTutorialEvent(TutorialManager.Instance.CurrentTutorialEventIndex - 1).Type == TutorialEventType.Unmask) {
                Hand.SetActive(true);
                HideMessage();
                HideIllustration(TutorialManager.Instance.GetTutorialEvent(TutorialManager.Instance.CurrentTutorialEventIndex - 1).PrefabName);
            }
            else if(TutorialManager.Instance.GetTutorialEvent(TutorialManager.Instance.CurrentTutorialEventIndex).Type != TutorialEventType.Unmask) {
                Hand.SetActive(true);
                HideMessage();                
            } else {
                Hand.SetActive(true);
            }
        }        
        else if(messagesPool.Count > 0 && isWaitingForHide) {
            Hand.SetActive(true);
            ShowNextMessageOfPool();
        }
        else if(messagesPool.Count > 0 && !isWaitingForHide) {
            Hand.SetActive(true);
            shaggyController.ShowMessage(currentMessage);
            isWaitingForHide = true;
            ShowNextMessageOfPool();
        }
        else {
            Hand.SetActive(true);
        }
    }
    
    private void HideMessageDelayer() {
        HideMessage();
    }
    
    /// <summary>
    /// A one-shot handler: it removes itself so later show animations do not print again. It then
    /// waits 0.1 s before printing, called by name through Invoke.
    /// </summary>
    private void HandleshaggyShowed()
    {
        shaggyController.shaggyShowed -= HandleshaggyShowed;
       
        Invoke("PrintMessage", .1f);
    }
    
    /// <summary>
    /// Runs when the hide animation ends. It resets the state so the next ShowMessages starts
    /// clean, and it notifies listeners only if any are subscribed.
    /// </summary>
    private void HandleshaggyHided()
    {
        isActive = false;
        isWaitingForHide = false;
        shaggyController.shaggyHided -= HandleshaggyHided;
        if(MessageClosed != null)
            MessageClosed();
    }
    #endregion
    
    #region "Illustration"
	public void ShowIllustration(string prefabName)
	{
        // Unity names instantiated copies "<name>(Clone)", so an illustration of this prefab
        // already on screen is not duplicated.
        if(GameObject.Find(prefabName + "(Clone)")) {
            return;
        }
        currentIllustration = (GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefabs/" +prefabName));
        
        // Reparenting keeps the world position, so the prefab's authored position and scale are
        // captured first and reapplied as local values, which places it relative to the panel.
        Vector3 pos = currentIllustration.transform.position;
        
        Vector3 scale = currentIllustration.transform.localScale;
        
        currentIllustration.transform.parent = panel.transform;    
        currentIllustration.transform.localPosition = pos;  
        
        currentIllustration.transform.localScale = scale;
    }
    
    public void ShowIllustration(string prefabName, string sprite)
    {
        if(GameObject.Find(prefabName + "(Clone)")) {
            return;
        }
        
        // Only the "Clue" prefab raises the clue-in event; DestroyIllustration raises the matching
        // clue-out.
        if(prefabName == "Clue") {
            EventManager.TriggerOnClueIn();
        }

        currentIllustration = (GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefabs/" +prefabName));
        
        // The prefab must have a SpriteRenderer; its sprite is replaced by "Sprites/<sprite>" from
        // Resources.
        currentIllustration.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/" +sprite);
        
        Vector3 pos = currentIllustration.transform.position;
        
        Vector3 scale = currentIllustration.transform.localScale;
        
        currentIllustration.transform.parent = panel.transform;    
        currentIllustration.transform.localPosition = pos;  
        
        currentIllustration.transform.localScale = scale;
    }
    
    public void HideIllustration(string prefabName)
    {
        if(currentIllustration == null) return;
        
        // The prefab needs an Animator with a "hide" trigger; destruction waits 0.66 s so the
        // animation can play.
        currentIllustration.GetComponent<Animator>().SetTrigger("hide");
        
        Invoke("DestroyIllustration", .66f);
    }
    
    private void DestroyIllustration()
    {
        // Clue-out fires only when the current tutorial event is an Illustration with a prefab
        // name. A later HideIllustration can overwrite currentIllustration before this runs, and
        // only the newest one is destroyed.
        if(TutorialManager.Instance.GetTutorialEvent(TutorialManager.Instance.CurrentTutorialEventIndex).Type == TutorialEventType.Illustration) {
            if(TutorialManager.Instance.GetTutorialEvent(TutorialManager.Instance.CurrentTutorialEventIndex).PrefabName != string.Empty) {
                EventManager.TriggerOnClueOut();
            }
        }
        
        if(currentIllustration != null)
            Destroy(currentIllustration);
        
        // Releases the sprite and prefab assets loaded through Resources once nothing references
        // them.
        Resources.UnloadUnusedAssets();
    }
    #endregion
   
    
    #region Messages  
    
    public void ShowMessages(List<MessageClass> messages, bool overwritterCurrentMessages = true) {

        List<MessageClass> messagesTranslated = GetLocalizedStrings(messages);        
        
        isActive = true;
        currentMessageProgress = string.Empty;               
        
        // Despite the name, a true flag appends to the pool rather than replacing it. With false,
        // nothing new is added, and whatever is already queued is shown.
        if(overwritterCurrentMessages) messagesPool.AddRange(messagesTranslated);        
        
        if(!shaggyController.isShowed) {            
            shaggyController.shaggyShowed += HandleshaggyShowed; 
            shaggyController.ShowShaggy();
        } else {
            PrintMessage();
        }      
    }
    
    /// <summary>
    /// Same as the other overload, but the illustration appears first and the panel follows 1.33 s
    /// later.
    /// </summary>
    public void ShowMessages(List<MessageClass> messages, string prefab, string illustration, bool overwritterCurrentMessages = true) {
        List<MessageClass> messagesTranslated = GetLocalizedStrings(messages);        
        
        isActive = true;
        currentMessageProgress = string.Empty;               
        
        if(overwritterCurrentMessages) messagesPool.AddRange(messagesTranslated); 
        
        ShowIllustration(prefab, illustration); 
        
        SelbevelUtils.Instance.Invoke(this, ShowMessagesAuxDelayer, 1.33f);               
    }
    
    private void ShowMessagesAuxDelayer() {
        if(!shaggyController.isShowed) {            
            shaggyController.shaggyShowed += HandleshaggyShowed; 
            shaggyController.ShowShaggy();
        } else {
            PrintMessage();
        }               
    }
    
    /// <summary>
    /// Builds new MessageClass objects with translated text and the same audio type, leaving the
    /// input list untouched.
    /// </summary>
    public List<MessageClass> GetLocalizedStrings(List<MessageClass> messages) {
        List<MessageClass> messagesTranslated = new List<MessageClass>();
        
        foreach(MessageClass mess in messages) {
            messagesTranslated.Add(new MessageClass(Localization.Get(mess.MessageText), mess.MessageAudio));
        }
        
        return messagesTranslated;
    }
    

    
    /// <summary>
    /// Starts the hide animation, and MessageClosed follows through HandleshaggyHided. The current
    /// Illustration event's picture is hidden along with it.
    /// </summary>
    public void HideMessage() {
        shaggyController.shaggyHided += HandleshaggyHided;
        shaggyController.HideShaggy();
        
        if(TutorialManager.Instance.GetTutorialEvent(TutorialManager.Instance.CurrentTutorialEventIndex).Type == TutorialEventType.Illustration) {
            if(TutorialManager.Instance.GetTutorialEvent(TutorialManager.Instance.CurrentTutorialEventIndex).PrefabName != string.Empty) {
                HideIllustration(TutorialManager.Instance.GetTutorialEvent(TutorialManager.Instance.CurrentTutorialEventIndex).PrefabName);
            }
        }
    }

    public void EndPrintCurrentMessage() {        
        EndTypingCurrentMessage();
        shaggyController.ShowMessage(currentMessage);
    }
    
    /// <summary>
    /// Takes messages in FIFO order; with an empty pool it does nothing. The message is shown in
    /// full at once, so isWaitingForHide ends up true.
    /// </summary>
    public void PrintMessage() {
        if(messagesPool.Count > 0) {            
            
            Debug.Log("-> Printing message");
            
            isWaitingForHide = false;
            currentMessage = messagesPool[0];
            
            currentMessageProgress = string.Empty;
                               
            messagesPool.RemoveAt(0);
            
            SoundManager.Instance.playSfx(MessageAudio);

            shaggyController.ShowMessage(currentMessage);
            EndTypingCurrentMessage();
        }
    }
    
    public void PlayEndTutorialSound() {
        SoundManager.Instance.playSfx(MessageAudio);
    }
    
    /// <summary>
    /// Pairs text[i] with audio[i]; audio must be at least as long as text or indexing throws.
    /// </summary>
    public List<MessageClass> GetMessageList(string[] text, MessageClass.MessageAudioType[] audio) {

        var items = new List<MessageClass>();
        for(int i = 0 ; i < text.Length ; i++) {           
            items.Add(new MessageClass(text[i], audio[i]));
        }
        
        return items;
    }
    
    #endregion    
    
    #region Privates
    
    private void ShowNextMessageOfPool() {
        if(messagesPool.Count > 0) {
            PrintMessage();
        }
    }
    
    private void EndTypingCurrentMessage() {
        isWaitingForHide = true;
        // Stopping by name affects only a "TypeLetters" coroutine started by name on this
        // component.
        StopCoroutine("TypeLetters");
    }
    
    #endregion
}
