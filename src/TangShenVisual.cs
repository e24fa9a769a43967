/*
 * Each frame, after the base visual update, shows the lotus matching the unit's MP cast to int.
 */
using UnityEngine;

public class TangShenVisual : UnitVisual {
	private LutosController lutosCtrl;

	private void Start () {
		base.Start();
		lutosCtrl = GetComponent<IsoRenderer>().RenderObj.GetComponent<LutosController>();
	}
	
	private void Update () {
		base.Update();
		lutosCtrl.Show((int)unit.MP);
	}
}
