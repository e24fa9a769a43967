using UnityEngine;

public class PigsyVisual : UnitVisual {
	private BaoziController baoziCtrl;

	// Use this for initialization
	private void Start () {
		base.Start();
		// Runs after base.Start so the shared setup is done before the controller is looked up.
		baoziCtrl = GetComponent<IsoRenderer>().RenderObj.GetComponent<BaoziController>();
	}
	
	// Update is called once per frame
	private void Update () {
		base.Update();

		if (isoAnim.IsPlaying("eat")) {
			// Index 0 shows the first baozi while eating; -1 matches no index and hides them all.
			baoziCtrl.Show(0);
		} else {
			baoziCtrl.Show(-1);
		}
	}
}
