using System.Collections.Generic;

/// <summary>
/// The buffs on one unit. A buff comes from the template of its ID (BuffVfx, Duration, LogicState),
/// lasts its Duration, and raises BuffAddedEvt and BuffRemovedEvt.
/// </summary>
public class BuffResolver {
	public delegate void BuffEvent(BuffData buffData);
	public event BuffEvent BuffAddedEvt;
	public event BuffEvent BuffRemovedEvt;

	private List<BuffData> buffs = new List<BuffData>();

	/// <summary>
	/// A buff already on the unit only starts its time again.
	/// </summary>
	public void AddBuff(int buffID, int instigator) {
		Props template = UnitManager.GetOrigProps(buffID);
		if (template == null) {
			return;
		}
		BuffData buff = buffs.Find(x => x.ID == buffID);
		if (buff != null) {
			buff.TimeLeft = template.GetProp<float>(UnitProperty.Duration, false);
			return;
		}
		buff = new BuffData();
		buff.ID = buffID;
		buff.Instigator = instigator;
		buff.TimeLeft = template.GetProp<float>(UnitProperty.Duration, false);
		if (template.HaveProp(UnitProperty.BuffVfx, false)) {
			buff.BuffVfx = template.GetProp<string>(UnitProperty.BuffVfx, false);
		}
		if (template.HaveProp(UnitProperty.LogicState, false)) {
			buff.LogicState = template.GetProp<string>(UnitProperty.LogicState, false);
		}
		buffs.Add(buff);
		if (BuffAddedEvt != null) {
			BuffAddedEvt(buff);
		}
	}

	/// <summary>
	/// The state of the newest buff that sets one, or null.
	/// </summary>
	public string LogicState {
		get {
			BuffData buff = buffs.FindLast(x => x.LogicState != string.Empty);
			return buff != null ? buff.LogicState : null;
		}
	}

	public void Update(float deltaTime) {
		foreach (BuffData buff in buffs.ToArray()) {
			buff.TimeLeft -= deltaTime;
			if (buff.TimeLeft > 0f) {
				continue;
			}
			buffs.Remove(buff);
			if (BuffRemovedEvt != null) {
				BuffRemovedEvt(buff);
			}
		}
	}
}
