using UnityEngine;

/// <summary>
/// Pigsy eats: standing idle, he eats the nearest creep within EatRange (it goes), playing "eat" for
/// EatTime seconds.
/// </summary>
public class Pigsy : Hero {
	private float eatTimeLeft = 0f;

	public override void Update() {
		base.Update();

		if (eatTimeLeft > 0f) {
			eatTimeLeft -= Time.deltaTime;
			if (eatTimeLeft <= 0f) {
				Animation = "idle";
			}
			return;
		}

		if (LogicState != "idle" || !props.HaveProp(UnitProperty.EatRange, false)) {
			return;
		}

		Vector3 pos = Position;
		Unit[] food = UnitManager.SearchUnit(pos, props.GetProp<float>(UnitProperty.EatRange, false), x => x is Creep && !x.NeedDestroy());
		if (food.Length == 0) {
			return;
		}
		System.Array.Sort(food, (a, b) => Vector3.Distance(pos, a.Position).CompareTo(Vector3.Distance(pos, b.Position)));
		food[0].props.SetProp<float>(UnitProperty.HP, 0f, false);
		eatTimeLeft = props.GetProp<float>(UnitProperty.EatTime, false);
		Animation = "eat";
	}
}
