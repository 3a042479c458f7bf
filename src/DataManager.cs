using UnityEngine;
using System.Collections.Generic;

public class DataManager : Singleton<DataManager> {
	

	[SerializeField]
	private Dictionary<string,object> storedata;
	
	public DataManager(){

	}

	// Get Data from Data Storage
	public T GetData<T> (string key, T defaultValue) {

		object returnValue;
		if (!storedata.TryGetValue(key, out returnValue))
		{
			returnValue = defaultValue;
		}
		object ret = null;	
		try {
			// If the stored value can't be cast to T, it is converted to T. For example, a
			// stored long 5 read as int gives 5.
			ret = (T)returnValue;
		}catch(System.Exception ex) {

			ret =  System.Convert.ChangeType(returnValue, typeof(T));
		}
		return (T)ret;
		
	}
	//Get Data from Data storage
	public T GetData<T> (string key) {
		
		object returnValue;
		if (!storedata.TryGetValue(key, out returnValue))
		{
			returnValue=null;
		}
		return (T)returnValue;
		
	}
	//Set Data in Data Storage
	public bool SetData<T> (string key,T value){
		bool exist = ExistKey (key);
		if (exist) {
			storedata[key] =value;
		}else{
			// Every set is saved at once. The return value tells whether the key already existed.
			storedata.Add(key,value);
		}
		SaveData ();

		
		return exist;
	}

	//Check if key exist
	public bool ExistKey (string key)
	{
		
		return storedata.ContainsKey (key);
	}
	//Check if value exist		
	public bool ExistValue<T> (T value)
	{		
		return storedata.ContainsValue (value);
	}
	//reset data
	public void ResetData ()
	{
		// Replaces all stored data with the bundled file and persists it.
		LoadInternalData ();
		SaveData ();
	}

	private void LoadData ()
	{
		storedata =DataStore<Dictionary<string,object>>.Retrieve("InternalData");
		// Nothing saved yet, so seed from Resources/Data/InternalData.
		if (storedata == null)
			LoadInternalData ();
		
	}

	private void LoadInternalData ()
	{
		TextAsset fileAsset = (TextAsset)Resources.Load ("Data/InternalData");
		storedata = DataStore<Dictionary<string,object>>.RetrieveDirecltyFormTextFile (fileAsset.ToString());
	}

	
	private void SaveData ()
	{
		DataStore<Dictionary<string,object>>.Update(storedata, "InternalData");
	}

    void Awake()
    {
        // Loaded in Awake so the store is ready before other scripts' Start.
        LoadData();
    }

}
