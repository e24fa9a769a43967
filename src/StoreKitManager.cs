/*
 * A lazily created StoreKitManager singleton that persists across scene loads. Instance finds or
 * builds the named GameObject, and PrintLog confirms it is reachable.
 */
using UnityEngine;

public class StoreKitManager : MonoBehaviour
{
	private static StoreKitManager instance;

	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		instance = this;
	}

	public void PrintLog()
	{
		OutLog.Instance.Log("StoreKitManager ok");
	}

	public static StoreKitManager Instance
	{
		get
		{
			
			if(null == instance)
			{
				GameObject obj = GameObject.Find("StoreKitManager");
				if(null == obj)
				{
					obj = new GameObject("StoreKitManager");
					obj.name = "StoreKitManager";
					GameObject.DontDestroyOnLoad(obj);
					obj.AddComponent<StoreKitManager>();
				}
				// If an object is found by name but has no StoreKitManager component, instance
				// stays null.
				instance = obj.GetComponent<StoreKitManager>();
			}
			
			return instance;
		}
		
	}
}
