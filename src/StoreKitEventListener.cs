/*
 * Keeps one StoreKitEventListener that survives scene loads and logs the outcomes of transaction
 * restores. The Instance getter finds or creates it on demand.
 */
using UnityEngine;

public class StoreKitEventListener : MonoBehaviour
{
	private static StoreKitEventListener instance;

	private void restoreTransactionsFailed(string error)
	{
		OutLog.Instance.Log("restoreTransactionsFailed: " + error);
	}

	private void restoreTransactionsFinished()
	{
		OutLog.Instance.Log("restoreTransactionsFinished");
	}

	public void PrintLog()
	{
		OutLog.Instance.Log("StoreKitEventListener ok");
	}

	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		instance = this;
	}

	public static StoreKitEventListener Instance
	{
		get
		{			
			// With no instance registered, the getter reuses a scene object of this name or
			// creates one. AddComponent runs Awake, which also records the instance.
			if(null == instance)
			{
				GameObject obj = GameObject.Find("StoreKitEventListener");
				if(null == obj)
				{
					obj = new GameObject("StoreKitEventListener");
					obj.name = "StoreKitEventListener";
					GameObject.DontDestroyOnLoad(obj);
					obj.AddComponent<StoreKitEventListener>();
				}
				instance = obj.GetComponent<StoreKitEventListener>();
			}

			return instance;
		} 
	}

}
