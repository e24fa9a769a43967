using UnityEngine;

/// <summary>
/// A skill of a unit, itself a unit with no position. A move skill (MoveSpeed) walks its caster to the
/// point; any other skill costs SkillCost of the caster's MP and spawns its SpawnUnit at the point.
/// </summary>
public class Skill : Unit {
	public Unit Owner;

	public bool IsMove {
		get { return props.HaveProp(UnitProperty.MoveSpeed, false); }
	}

	/// <summary>
	/// False, and nothing spent, when the caster has too little MP.
	/// </summary>
	public bool Cast(Unit caster, Vector3 point) {
		if (IsMove) {
			caster.MoveTo(point, props.GetProp<float>(UnitProperty.MoveSpeed, false));
			return true;
		}

		float cost = props.GetProp<float>(UnitProperty.SkillCost, false);
		if (cost > 0f) {
			if (caster.MP < cost) {
				return false;
			}
			caster.MP -= cost;
		}

		if (props.HaveProp(UnitProperty.SpawnUnit, false)) {
			Unit spawned = UnitManager.CreateUnit(props.GetProp<int>(UnitProperty.SpawnUnit, false));
			if (spawned != null) {
				spawned.Position = point;
			}
		}
		return true;
	}

	/// <summary>
	/// A skill goes with its owner.
	/// </summary>
	public override bool NeedDestroy() {
		return Owner != null && Owner.NeedDestroy();
	}
}
