using UnityEngine;

/// <summary>
/// A logic unit of a level, made by UnitManager.CreateUnit from its template's props: heroes,
/// towers, creeps, skills, projectiles. Its visual (if any) follows its Position each frame.
/// </summary>
public class Unit {
	public Props props;
	public int ID;
	public int typeID;
	public GameObject gobj_Unit;
	public BuffResolver buffResolver;
	public SkillCaster skillCaster;

	/// <summary>
	/// The unit's own state: "idle", or "walk" while a move command is carried out.
	/// </summary>
	protected string state = "idle";
	private Vector3 moveTarget;
	private float moveSpeed;
	private float lifeLeft;

	public int TypeID {
		get { return typeID; }
	}

	public Vector3 Position {
		get { return props.GetProp<Vector3>(UnitProperty.Position, false); }
		set { props.SetProp<Vector3>(UnitProperty.Position, value, false); }
	}

	/// <summary>
	/// Euler angles; y is the facing.
	/// </summary>
	public Vector3 Rotation {
		get { return props.GetProp<Vector3>(UnitProperty.Rotation, false); }
		set { props.SetProp<Vector3>(UnitProperty.Rotation, value, false); }
	}

	public Vector3 Scale {
		get { return props.GetProp<Vector3>(UnitProperty.Scale, false); }
	}

	public string Animation {
		get { return props.GetProp<string>(UnitProperty.Animation, false); }
		set { props.SetProp<string>(UnitProperty.Animation, value, false); }
	}

	public float MP {
		get { return props.GetProp<float>(UnitProperty.MP, false); }
		set { props.SetProp<float>(UnitProperty.MP, value, false); }
	}

	/// <summary>
	/// The nav layers the unit may stand on (PathFind); 0 is anywhere.
	/// </summary>
	public int NavMask {
		get { return props.GetProp<int>(UnitProperty.NavMask, false); }
	}

	/// <summary>
	/// The state of its newest buff that sets one ("stunned", "frozen"), else its own.
	/// </summary>
	public string LogicState {
		get { return buffResolver.LogicState ?? state; }
	}

	public virtual void Init() {
		buffResolver = new BuffResolver();
		skillCaster = new SkillCaster(this);
		lifeLeft = props.GetProp<float>(UnitProperty.LifeTime, false);
	}

	/// <summary>
	/// Walks toward the point at the speed (units a second), turning to face it.
	/// </summary>
	public void MoveTo(Vector3 point, float speed) {
		moveTarget = point;
		moveSpeed = speed;
		state = "walk";
		Animation = "walk";
	}

	public virtual void Update() {
		float deltaTime = Time.deltaTime;
		buffResolver.Update(deltaTime);

		if (props.HaveProp(UnitProperty.MPRegen, false)) {
			float mp = MP + props.GetProp<float>(UnitProperty.MPRegen, false) * deltaTime;
			MP = props.HaveProp(UnitProperty.MaxMP, false) ? Mathf.Min(mp, props.GetProp<float>(UnitProperty.MaxMP, false)) : mp;
		}

		if (props.HaveProp(UnitProperty.LifeTime, false)) {
			lifeLeft -= deltaTime;
		}

		// A stunned or frozen unit stands still until its buff ends.
		if (state == "walk" && LogicState == "walk") {
			Vector3 offset = moveTarget - Position;
			if (offset.sqrMagnitude > 0f) {
				Rotation = new Vector3(0, Mathf.Atan2(offset.x, offset.z) * Mathf.Rad2Deg, 0);
			}
			Position = Vector3.MoveTowards(Position, moveTarget, moveSpeed * deltaTime);
			if (Position == moveTarget) {
				state = "idle";
				Animation = "idle";
			}
		}
	}

	/// <summary>
	/// True once its HP is gone or its LifeTime is over.
	/// </summary>
	public virtual bool NeedDestroy() {
		if (props.HaveProp(UnitProperty.HP, false) && props.GetProp<float>(UnitProperty.HP, false) <= 0f) {
			return true;
		}
		return props.HaveProp(UnitProperty.LifeTime, false) && lifeLeft <= 0f;
	}
}
