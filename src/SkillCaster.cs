using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A unit's skills: the command skills (CommandSkills: the move and the point skills) and the special
/// skills (SpecialSkills: a tower's one per level), each a Skill unit made from its template.
/// </summary>
public class SkillCaster {
	public List<Skill> commandSkills = new List<Skill>();
	public List<Skill> specialSkills = new List<Skill>();
	private Unit owner;

	public SkillCaster(Unit owner) {
		this.owner = owner;
		AddSkills(UnitProperty.CommandSkills, commandSkills);
		AddSkills(UnitProperty.SpecialSkills, specialSkills);
	}

	private void AddSkills(UnitProperty prop, List<Skill> skills) {
		if (!owner.props.HaveProp(prop, false)) {
			return;
		}
		foreach (int skillID in owner.props.GetProp<int[]>(prop, false)) {
			Skill skill = UnitManager.CreateUnit(skillID) as Skill;
			if (skill != null) {
				skill.Owner = owner;
				skills.Add(skill);
			}
		}
	}

	/// <summary>
	/// The command skill that moves its caster, or null.
	/// </summary>
	public Skill GetMoveCmd() {
		return commandSkills.Find(x => x.IsMove);
	}

	/// <summary>
	/// Casts the skill at the point; false when the caster cannot pay its cost.
	/// </summary>
	public bool UseCmd(Skill skill, Vector3 point) {
		return skill.Cast(owner, point);
	}
}
