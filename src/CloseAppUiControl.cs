using UnityEngine;

public class CloseAppUiControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
		void Update(){
	}

		public void OnCloseBtClict()
		{
		CloseAppControl.Instance.closeAppControlBool = true;
		Application.Quit ();
		}
		public void OnCancelBtClick( GameObject gameObj)
		{
		// Re-arm Escape before destroying the prompt, or no later press would open another.
		CloseAppControl.Instance.closeAppControlBool = true;
		Destroy (gameObj);
		}
}
