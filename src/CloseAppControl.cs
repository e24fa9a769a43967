/*
 * Watches for the Escape key and opens one quit-confirmation prompt under a persistent object that
 * survives scene loads. The Instance getter returns the cached object, otherwise finds it by name
 * or creates it. closeAppControlBool is cleared when the prompt opens, so further Escape presses
 * do nothing until other code sets it back to true.
 */
using UnityEngine;

public class CloseAppControl : MonoBehaviour {
	public bool closeAppControlBool;
	private static CloseAppControl instance;
    
    public static CloseAppControl Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Find("CloseAppControl");
                if (go == null)
                {
                    go = new GameObject("CloseAppControl");
                    go.name = "CloseAppControl";
                    DontDestroyOnLoad(go);
                    go.AddComponent<CloseAppControl>();

                }
                instance = go.GetComponent<CloseAppControl>();
            }
            return instance;
        }
    }
	// Use this for initialization
	void Awake () {
		closeAppControlBool = true;
		DontDestroyOnLoad (gameObject);
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
			if(Input.GetKeyDown(KeyCode.Escape) && (closeAppControlBool == true))
			{
				// Loads the prefab named IsCloseApp from Resources. Parenting the prompt to this
				// persistent object keeps it alive across scene loads.
				var m_new = Instantiate(Resources.Load("IsCloseApp")) as GameObject;
				m_new.transform.parent =  gameObject.transform;

				closeAppControlBool = false;
			}
	
	}
}
