using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The level's driver: loads the unit templates, the unit visuals and the unit sounds, hands them to
/// UnitManager, sets up the ally towers, creates the heroes chosen on the map and ticks the units
/// each frame unless paused.
/// </summary>
public class GameManager : MonoBehaviour {
	public const string UnitTemplatesPath = "Data/UnitTemplates";
	public const string UnitVisualPath = "UnitVisuals/";
	public const string UnitSoundsTable = "UnitSounds";

	private static GameManager instance;
	public static GameManager Instance {
		get {
			if (instance == null) {
				instance = (GameManager) UnityEngine.Object.FindObjectOfType(typeof(GameManager));
				if (instance == null) {
					OutLog.Instance.LogError("Cannot find GameManager in current level.");
				}
			}
			return instance;
		}
	}

	public bool Paused = false;
	/// <summary>
	/// True until the data is loaded and the heroes are made.
	/// </summary>
	public bool isPreLoading = true;

	private void Awake() {
		instance = this;
		isPreLoading = true;
	}

	private void Start() {
		UnitManager.InitData(LoadTemplates(), LoadVisuals(), LoadSounds());
		AllyTowerConfiger.InitTowers();
		CreateHeroes();
		isPreLoading = false;
	}

	private void Update() {
		if (Paused || isPreLoading) {
			return;
		}
		UnitManager.Update();
	}

	private void OnDestroy() {
		UnitManager.ClearLevel();
	}

	/// <summary>
	/// Wukong, Pigsy and Sha as WorldMapManager's flags say; TangSeng is always there.
	/// </summary>
	private void CreateHeroes() {
		if (WorldMapManager.Instance.IsWuKongSelect) {
			UnitManager.CreateUnit(10100);
		}
		if (WorldMapManager.Instance.IsZhuSelect) {
			UnitManager.CreateUnit(10200);
		}
		if (WorldMapManager.Instance.IsShaSelect) {
			UnitManager.CreateUnit(10300);
		}
		UnitManager.CreateUnit(10500);
	}

	/// <summary>
	/// JSON: { "typeID": { "Property": value } }. A value is a number, a string, a list of
	/// numbers (int[]) or { "x", "y", "z" } (Vector3).
	/// </summary>
	private static Dictionary<int, Props> LoadTemplates() {
		Dictionary<int, Props> propsDict = new Dictionary<int, Props>();
		TextAsset text = (TextAsset)Resources.Load(UnitTemplatesPath, typeof(TextAsset));
		JsonData root = JsonMapper.ToObject(text.text);
		foreach (string typeID in root.Keys) {
			Props props = new Props();
			JsonData template = root[typeID];
			foreach (string name in template.Keys) {
				UnitProperty prop = (UnitProperty)Enum.Parse(typeof(UnitProperty), name);
				props.SetProp<object>(prop, ToValue(template[name]), false);
			}
			propsDict[int.Parse(typeID)] = props;
		}
		return propsDict;
	}

	private static object ToValue(JsonData value) {
		if (value.IsInt) {
			return (int)value;
		}
		if (value.IsDouble) {
			return (float)(double)value;
		}
		if (value.IsString) {
			return (string)value;
		}
		if (value.IsArray) {
			int[] ints = new int[value.Count];
			for (int i = 0; i < ints.Length; ++i) {
				ints[i] = (int)value[i];
			}
			return ints;
		}
		return new Vector3(ToFloat(value["x"]), ToFloat(value["y"]), ToFloat(value["z"]));
	}

	private static float ToFloat(JsonData value) {
		return value.IsInt ? (int)value : (float)(double)value;
	}

	/// <summary>
	/// The prefab of each row of the UnitVisualList table, by visual ID.
	/// </summary>
	private static Dictionary<int, GameObject> LoadVisuals() {
		Dictionary<int, GameObject> visualDict = new Dictionary<int, GameObject>();
		UnitVisualListTable table = Configurations.Instance.GetTabelByTabelType(ConfigType.UnitVisualListTable) as UnitVisualListTable;
		foreach (UnitVisualCell cell in table.GetAllData()) {
			GameObject prefab = Resources.Load(UnitVisualPath + cell.unitVisualName, typeof(GameObject)) as GameObject;
			if (prefab == null || prefab.GetComponent<UnitVisual>() == null) {
				OutLog.Instance.LogError("Cannot find the unit visual " + cell.unitVisualName);
				continue;
			}
			visualDict[cell.id] = prefab;
		}
		return visualDict;
	}

	/// <summary>
	/// The UnitSounds table's rows: sound ID of the unit, then one sound per UnitAudioType, then one
	/// setting ID per type.
	/// </summary>
	private static Dictionary<int, string[]> LoadSounds() {
		Dictionary<int, string[]> sfxDict = new Dictionary<int, string[]>();
		new TableBase { tableName = UnitSoundsTable }.ReadRows(vals => {
			string[] row = new string[vals.Length - 1];
			Array.Copy(vals, 1, row, 0, row.Length);
			sfxDict[int.Parse(vals[0])] = row;
		});
		return sfxDict;
	}
}
