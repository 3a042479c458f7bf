/*
 * Shows the credits panel and opens the terms and privacy pages. Awake subscribes to InputManager
 * clicks, turns touches off and loads the PanelCredits prefab from Resources under this object;
 * OnDestroy undoes the subscription and turns touches back on. A handled click closes the UI, or
 * makes sure an HTML page exists on disk and shows it in an Android web view.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class CreditsUIController : MonoBehaviour
{
    public	UIButton ButtonClose;
    public	GameObject ButtonTerms;
    public	GameObject ButtonPrivacy;
    public	string PanelCredits;
    public	string PanelTerms;
    public	string PanelPrivacy;
    private	GameObject InstancedObject;
    
    //##############################################################################
    private void Awake(){
        InputManager.Instance.UIClick += HandleUIClick;
        InputManager.Instance.EnableTouches(false);
        StartCoroutine(LoadPanel());
    }
    private void OnDestroy()
    {
        // Skipped when there is no InputManager instance, so touches are re-enabled only while one
        // exists.
        if(InputManager.Instance != null){
                InputManager.Instance.UIClick -= HandleUIClick;
                InputManager.Instance.EnableTouches(true);
        }
    }
    void HandleUIClick (UIInputEventArgs obj)
    {	
        // This runs for every click, including unmatched senders, so a click before LoadPanel
        // finishes cancels the load and no panel is instantiated.
        StopAllCoroutines();
        
        if (obj.sender == ButtonClose.gameObject)
        {
        	Cerrar();
        }
        else if(obj.sender == ButtonTerms) {
            ManageButtonTerms();
            
        } else if(obj.sender == ButtonPrivacy) {
            ManageButtonPrivacyPolicy();
            
        } else{
            return;
        }
        
        // After a handled click, colliders are switched off except where SetColliders skips them.
        SetColliders(false);
	}
    //##############################################################################
    IEnumerator LoadPanel(){
        string panel = PanelCredits;
        if(InstancedObject){
            Destroy(InstancedObject);
        }

        ResourceRequest request = Resources.LoadAsync("Credits/"+panel);
        yield return request;
        
        var panelObject = request.asset as GameObject;
        InstancedObject = Instantiate(panelObject) as GameObject;
        // The panel is parented here and then reset to zero local position and unit local scale,
        // so it sits at this object's origin at its own size.
        InstancedObject.transform.parent = transform;
        InstancedObject.transform.localPosition = Vector3.zero;
        InstancedObject.transform.localScale = Vector3.one;
    }

    //##############################################################################
    void ManageButtonTerms() {
        string fileName = "terms";
        string filePath = CheckIfTextFileExists(fileName);
		
		EtceteraAndroid.showCustomWebView ("file://"+filePath,true,false);
        
    }
    
	
	void ManageButtonPrivacyPolicy() {
	    string fileName = "policy";
        string filePath = CheckIfTextFileExists(fileName);
        
        EtceteraAndroid.showCustomWebView ("file://"+filePath,true,false);
    }
    
    /// <summary>
    /// Derives the page path from the DataStore path by replacing every .json with .html. If no
    /// file is there, it writes the bytes of Resources Data/Info/&lt;filename&gt; to that path, so
    /// only the first call copies and later calls reuse the file.
    /// </summary>
    string CheckIfTextFileExists(string filename) {
    	
        string filepath = DataStore<TextAsset>.GetPath(filename);
        filepath = filepath.Replace(".json", ".html");
        
        FileInfo file = new FileInfo(filepath);
		     		                         
        if (!file.Exists) {
			
			Debug.Log("Data/Info/" + filename);
            TextAsset data = (TextAsset)Resources.Load("Data/Info/" + filename);
            File.WriteAllBytes(filepath, data.bytes);
            
		}
		return filepath;
    }
	
		
	string FullPath(string fileName)
	{
		string filepath = DataStore<TextAsset>.GetPath(fileName);
        filepath = filepath.Replace(".json", ".html");

		FileInfo file = new FileInfo(filepath);
		return file.FullName;
	}
	
	
	//##############################################################################
    void Cerrar(){

        UIController.Instance.HideCreditsUI();
    }
    
    
    //##############################################################################
    
    void ActivateButton(GameObject button, bool enable){
        foreach (UIButton b in button.GetComponents<UIButton>()){
            b.isEnabled = enable;
        }
    }

    void ActivateButton(UIButton button, bool enable){
        button.isEnabled = enable;
    }

    /// <summary>
    /// Leaves a collider alone when its object has a UIButton whose isEnabled differs from active.
    /// With active false, an enabled button keeps its collider on, while a disabled button or a
    /// non-button collider is turned off.
    /// </summary>
    void SetColliders(bool active){
        foreach (Collider c in GetComponentsInChildren<Collider>()){
            if (c.gameObject.GetComponent<UIButton>() && c.gameObject.GetComponent<UIButton>().isEnabled!=active) {
                continue;
            }
            c.enabled = active;
        }
    }
    
    
    public void OnDiferentUICloseDeactivateBackground(){
        // Environment scenes use the UIController background; other scenes look up the HOGUI Root
        // object by name and use its darkBackground.
        if(Singleton<GameManager>.Instance.actualScene.isEnviroment){
            UIController.Instance.background.gameObject.GetComponent<DarkBackgroundController>().DeactivateBackground();
        }else{
            GameObject.Find("HOGUI Root").GetComponent<HOGControllerUI>().darkBackground.GetComponent<DarkBackgroundController>().DeactivateBackground();
        }
    }

}
