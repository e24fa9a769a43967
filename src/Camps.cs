/*
 * Maps camp names from a Camps asset loaded from Resources to integer values and tests whether two
 * camp values share any bit. The name-to-value dictionary is built lazily on the first lookup.
 * Lookups in either direction log an error and return 0 or an empty string when nothing matches.
 */
using System;
using System.Collections.Generic;


using UnityEngine;

/// <summary>
/// Define all camps;
/// </summary> 
public class Camps : ScriptableObject {
	public CampInfo[] content;
	
	/// <summary>
	/// Null until the first NameToValue or ValueToName call fills it through Init; shared by every
	/// later lookup.
	/// </summary>
	private static Dictionary<string, int> campValueDict;
	
	public static int NameToValue(string campName) {
		if (campValueDict == null) {
			Init();
		}
		
		if (campValueDict.ContainsKey(campName)) {
			return campValueDict[campName];
		}
		
		OutLog.Instance.LogError("Can't find camp with name " + campName);
		return 0;
	}
	
	public static string ValueToName(int campValue) {
		if (campValueDict == null) {
			Init();
		}

		// Linear scan: if several names share a value, the first one the dictionary enumerates is
		// returned.
		foreach(KeyValuePair<string, int> kv in campValueDict) {
			if (kv.Value == campValue) {
				return kv.Key;
			}
		}
		
		OutLog.Instance.LogError("Cannot find camp whit value " + campValue);
		return string.Empty;
	}
	
	/// <summary>
	/// Values are treated as bit masks, so 0b011 and 0b110 are compatible through their common bit
	/// 0b010, while 0b001 and 0b100 are not. An unknown name resolves to 0 and so is compatible
	/// with nothing.
	/// </summary>
	public static bool IsLayerCompatible(int mask1, int mask2) {
		return (mask1 & mask2) != 0;
	}

	public static bool IsLayerCompatible(string layer1, string layer2) {
		return IsLayerCompatible(NameToValue(layer1), NameToValue(layer2));
	}
	
	public static bool IsLayerCompatible(int mask, string layer) {
		return IsLayerCompatible(mask, NameToValue(layer));
	}
	
	public static bool IsLayerCompatible(string layer, int mask) {
		return IsLayerCompatible(mask, NameToValue(layer));
	}

	static void Init() {
		Camps campAsset = (Camps) Resources.Load("Camps");
		campValueDict = new Dictionary<string, int>();
		foreach (CampInfo camp in campAsset.content) {
			// On a duplicate name the first entry wins; later ones are only logged.
			if (!campValueDict.ContainsKey(camp.name)) {
				campValueDict.Add(camp.name, camp.value);
			} else {
				OutLog.Instance.LogError("Duplicated camp " + camp.name);
			}
		}
	}
}

[Serializable]
public class CampInfo {
	public string name;
	public int value;
}
