using System;
using System.Collections.Generic;

/// <summary>
/// A unit's properties by name. There is one store: the flag each call takes changes nothing.
/// </summary>
public class Props {
	private Dictionary<UnitProperty, object> store = new Dictionary<UnitProperty, object>();

	public Props() {
	}

	/// <summary>
	/// A copy whose arrays are copied too, so changing it leaves the template alone.
	/// </summary>
	public Props(Props other) {
		foreach (KeyValuePair<UnitProperty, object> pair in other.store) {
			Array array = pair.Value as Array;
			store[pair.Key] = array != null ? array.Clone() : pair.Value;
		}
	}

	public bool HaveProp(UnitProperty prop, bool flag) {
		return store.ContainsKey(prop);
	}

	/// <summary>
	/// A missing property gives the type's default; a number stored as another number type is
	/// converted (a Range written 3 reads as 3f).
	/// </summary>
	public T GetProp<T>(UnitProperty prop, bool flag) {
		object value;
		if (!store.TryGetValue(prop, out value)) {
			return default(T);
		}
		if (value is T) {
			return (T)value;
		}
		return (T)Convert.ChangeType(value, typeof(T));
	}

	public void SetProp<T>(UnitProperty prop, T value, bool flag) {
		store[prop] = value;
	}

	public void RemoveProp(UnitProperty prop, bool flag) {
		store.Remove(prop);
	}
}
