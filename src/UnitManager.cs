/*
 * Keeps the static registry of live units for a level. CreateUnit builds a unit from its type's
 * property template, assigns an ID, attaches a visual prefab instance and registers the unit.
 * Update ticks every unit, then removes the ones flagged for destruction together with their
 * visuals. InitData must be called first with the type templates, visual prefabs and sound table,
 * because creation, prop and audio lookups read them. Lookups find units by ID, type, collider or
 * distance, and SpawnEvent and DestroyEvent let other code follow the unit list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnitManager {
	/// <summary>
	/// Sound rows keyed by unit sound ID; GetUnitAudio reads them by column.
	/// </summary>
	private static Dictionary<int, string[]> unitSoundTable = new Dictionary<int, string[]>();
    /// <summary>
    /// m_Units keeps creation order for updates and searches, and m_UnitsDict indexes the same
    /// units by ID; CreateUnit and Update change both together.
    /// </summary>
    private static List<Unit> m_Units = new List<Unit>();
    private static Dictionary<int, Unit> m_UnitsDict = new Dictionary<int, Unit>();
	private static List<UnitVisual> m_VisualUnits = new List<UnitVisual>();
	public static GameObject defaultPrefab;

    private static Dictionary<int, Props> m_PropsDict= new Dictionary<int, Props>();
	private static Dictionary<int, GameObject> m_UnitVisualPrebDict= new Dictionary<int, GameObject>();

	public delegate bool UnitDetector(Unit unit);
	public delegate void UnitSpawnCallback(Unit unit);
	public delegate void UnitDestroyCallback(Unit unit);

	public static event UnitSpawnCallback SpawnEvent;
	public static event UnitDestroyCallback DestroyEvent;

	/// <summary>
	/// Last ID handed out. IDs start at 1 and keep growing across levels, because ClearLevel does
	/// not reset this counter.
	/// </summary>
	private static int currentUsedID = 0;

    public static void ApplyBuffTo(int buffID, int unitID, int instigator)
    {
        // An unknown ID (a unit already gone) gets no buff.
        Unit target = GetUnit(unitID);
        if (target != null) {
            target.buffResolver.AddBuff(buffID, instigator);
        }
    }

    public static Unit GetUnit(int unitID) {
        if (m_UnitsDict.ContainsKey(unitID)) {
            return m_UnitsDict[unitID];
        }

        return null;
    }
	
	public static Unit GetUnitByTypeID(int typeID) {
		// Copies the registered units into an array and returns the first one with the type ID, or
		// null when none has it.
		Unit[] unitArray = new Unit[m_UnitsDict.Values.Count];
		m_UnitsDict.Values.CopyTo(unitArray, 0);
		
		return Array.Find<Unit>(unitArray, x => {return x.TypeID == typeID;} );
	}
	
    public static Props GetOrigProps(int typeID) {
        if (!m_PropsDict.ContainsKey(typeID)) {
            OutLog.Instance.LogError("Cannot find Unit type " + typeID);
            return null;
        }
		
        return m_PropsDict[typeID];
    }
	// hero audio configuration
	public static AudioAdjustment GetUnitAudio(int unitSfxID,UnitAudioType type)
	{
		// A row holds one sound ID per UnitAudioType name, followed by the matching audio setting
		// IDs in the same order. With four names and a type of index 1, the sound ID is at [1] and
		// its setting ID is at [5].
		string [] soundConfig;
		if (unitSoundTable.TryGetValue(unitSfxID,out soundConfig))
		{
			string[] tempArr = System.Enum.GetNames(typeof(UnitAudioType));
			int len = ((int)type);
			string soundID = soundConfig[len];
			// An empty sound ID means this unit has no sound for that audio type.
			if (string.Empty == soundID)
			{
				return null;
			}
			// int.Parse throws if the setting column is not a number.
			int audioSettingID = int.Parse(soundConfig[tempArr.Length + len]);
			AudioAdjustment p = new AudioAdjustment ();
			p.sourceID = soundID;
			AudioAdjustment adjustment = AudioManager.Instance.getAudioAdjuments (soundID,audioSettingID);
			// Without a stored adjustment, a default AudioAdjustment carrying only the source ID
			// is returned.
			if (null != adjustment)
			{
				p = adjustment;
			}      
			return p;
		}
		return null;
	}

    public static Unit CreateUnit(int typeID) {
		int curLevel = WorldMapController.selectLevelConfig.levelID;

        if (!m_PropsDict.ContainsKey(typeID)) {
            OutLog.Instance.LogError("Cannot find Unit type " + typeID);
            return null;
        }
        Props props = m_PropsDict[typeID];
		string script = props.GetProp<string>(UnitProperty.Script, false);
		Unit retUnit = null;
		// The type's Script property picks the concrete class. A value not listed here leaves
		// retUnit null, which is logged and yields no unit.
		switch(script) {
			case "AggresiveUnit":
				retUnit = new AggresiveUnit();
				break;
			case "Skill":
				retUnit = new Skill();
				break;
			case "Tower":
				retUnit = new Tower();
				(retUnit as Tower).towerId = typeID;
				break;
			case "Creep":
				retUnit = new Creep();
				(retUnit as Creep).monsterId = typeID;
				break;
			case "Projectile":
				retUnit = new Projectile();
				break;
			case "Hero":
				retUnit = new Hero();
				break;
			case "Wukong":
				retUnit = new Wukong();
				break;
			case "Lotus":
				retUnit = new Lotus();
				break;
			case "Trap":
				retUnit = new Trap();
				break;
			case "DirectionProj":
				retUnit = new DirectionProj();
				break;
			case "Spirit":
				retUnit = new Spirit();
				break;
			case "Pigsy":
				retUnit = new Pigsy();
				break;
			case "FallingProj":
				retUnit = new FallingProj();
				break;
			case "TangSeng":
				retUnit = new TangSeng();
				break;
		}

		if (retUnit == null) {
			OutLog.Instance.LogError("Don't have script for " + script);
			return null;
		}

		// Each unit gets a new Props instance built from the type template, rather than the
		// template itself.
		retUnit.props = new Props(props);
		// Pre-increment makes the first ID 1.
		retUnit.ID = ++currentUsedID;
		retUnit.typeID = typeID;
		// Props, ID and type ID are all set before Init runs, so they are available to it.
		retUnit.Init();
		if (retUnit.props.HaveProp(UnitProperty.VisualID, false)) {
			int visualID = retUnit.props.GetProp<int>(UnitProperty.VisualID, false);
			
			// A VisualID with no prefab is logged. The unit is still registered, but it has no
			// visual and so cannot be found by collider.
			if (!m_UnitVisualPrebDict.ContainsKey(visualID)) {
				OutLog.Instance.LogError("Cannot find the Unit Visual object for Unit " + typeID);
			}	
			else
			{
				// For these four type IDs, the visual ID is offset by the star count from the hero
				// equipment table minus one. A base visual of 500 with 3 stars becomes 502, and 1
				// star keeps 500.
				if(typeID==10100)
				{
					int heroEquipmentID = 201;
					HeroEquipmentTable configInfo = Configurations.Instance.GetTabelByTabelType(ConfigType.HeroEquipmentTable) as HeroEquipmentTable;
					int starOfHero = configInfo.allTableDic[heroEquipmentID].star;
					visualID = visualID + starOfHero - 1;
				}
				else if(typeID==10200)
				{
					int heroEquipmentID = 202;
					HeroEquipmentTable configInfo = Configurations.Instance.GetTabelByTabelType(ConfigType.HeroEquipmentTable) as HeroEquipmentTable;
					int starOfHero = configInfo.allTableDic[heroEquipmentID].star;
					visualID = visualID + starOfHero - 1;
				}
				else if(typeID==10300)
				{
					int heroEquipmentID = 203;
					HeroEquipmentTable configInfo = Configurations.Instance.GetTabelByTabelType(ConfigType.HeroEquipmentTable) as HeroEquipmentTable;
					int starOfHero = configInfo.allTableDic[heroEquipmentID].star;
					visualID = visualID + starOfHero - 1;
				}
				else if(typeID==10500)
				{
					int heroEquipmentID = 204;
					HeroEquipmentTable configInfo = Configurations.Instance.GetTabelByTabelType(ConfigType.HeroEquipmentTable) as HeroEquipmentTable;
					int starOfHero = configInfo.allTableDic[heroEquipmentID].star;
					visualID = visualID + starOfHero - 1;
				}
				
				GameObject go = (GameObject)MonoBehaviour.Instantiate(m_UnitVisualPrebDict[visualID]);
				UnitVisual visual = go.GetComponent<UnitVisual>();
				visual.unit = retUnit;
				m_VisualUnits.Add(visual);
				retUnit.gobj_Unit = go;
			}
		}
		
        // Registration happens after Init and visual setup, and SpawnEvent fires last, so
        // listeners receive a fully built unit.
        m_Units.Add(retUnit);
        m_UnitsDict.Add(retUnit.ID, retUnit);
        
        if (SpawnEvent != null) {
            SpawnEvent(retUnit);
        }
		
		return retUnit;
    }

    /// <summary>
    /// A radius of 0 or less disables the distance check. Units without a Position prop are always
    /// skipped, and an empty array is returned when nothing matches.
    /// </summary>
    public static Unit[] SearchUnit(Vector3 center, float radius, UnitDetector unitDetectorCallback = null) {
        List<Unit> retUnits = new List<Unit>();
        foreach(Unit unit in m_Units) {
            if(!unit.props.HaveProp(UnitProperty.Position, false)) {
                continue;
            }
            if (radius > 0f && Vector3.Distance(center, unit.props.GetProp<Vector3>(UnitProperty.Position, false)) > radius) {
                continue;
            }
            if (unitDetectorCallback != null && !unitDetectorCallback(unit)) {
                continue;
            }
            
            retUnits.Add(unit);
        }
	
		return retUnits.ToArray();
    }
	
	// find units in a collection by radius
	public static List<Unit> SearchUnitInCollection(List<Unit> units, Vector3 center, float radius) {
        List<Unit> retUnits = new List<Unit>();
        foreach(Unit unit in units) {
            if(!unit.props.HaveProp(UnitProperty.Position, false)) {
                continue;
            }
            if (radius > 0f && Vector3.Distance(center, unit.props.GetProp<Vector3>(UnitProperty.Position, false)) > radius) {
                continue;
            }
            
            retUnits.Add(unit);
        }

        // Unlike SearchUnit, no match returns null rather than an empty list, so callers must
        // check for null.
        if (retUnits.Count == 0) {
            return null;
        }
		
		return retUnits;
    }
	
	public static Unit FindUnitOfCollider(Collider col) {
		// Linear scan comparing the collider of each visual's render object; units without a
		// visual are never found.
		foreach (UnitVisual unitVisual in m_VisualUnits) {
			IsoRenderer ir = unitVisual.GetComponent<IsoRenderer>();
			if (ir.RenderObj.collider == col) {
				return unitVisual.unit;
			}
		}
		return null;
	}
	
	public static UnitVisual GetVisualOfUnit(Unit unit) {
		return m_VisualUnits.Find(x => {return x.unit == unit;});
	}
	
    public static bool IsInited {
        // True once InitData has supplied a non-empty props dictionary.
        get { return m_PropsDict.Count > 0; }
    }

	public static Transform GetModelPrefabeOfUnit(int typeId) {
		if (!m_PropsDict.ContainsKey(typeId)) {
			return null;
		}
		
		Props props = m_PropsDict[typeId];
		if (!props.HaveProp(UnitProperty.VisualID, false)) {
			return null;
		}
		
		int visualID = props.GetProp<int>(UnitProperty.VisualID, false);
		return GetModelPrefabeOfVisual(visualID);
	}

	public static Transform GetModelPrefabeOfVisual(int visualID) {
		if (!m_UnitVisualPrebDict.ContainsKey(visualID)) {
			// Visual IDs with no prefab fall back to defaultPrefab's render prefab, so
			// defaultPrefab must be set before this is called.
			return defaultPrefab.GetComponent<IsoRenderer>().RenderPrefab;
		}
		
		IsoRenderer ir = m_UnitVisualPrebDict[visualID].GetComponent<IsoRenderer>();
		return ir.RenderPrefab;
	}
	
    public static void InitData(Dictionary<int, Props> propsDict, Dictionary<int, GameObject> visualPrefDict, Dictionary<int, string[]> unitSfxDict) {
        // The given dictionaries are stored by reference, so later changes the caller makes to
        // them are seen here.
        m_PropsDict = propsDict;
        m_UnitVisualPrebDict = visualPrefDict;
		unitSoundTable = unitSfxDict;
    }
	
	public static int getUnitCountByType(int tid)
	{
		int count=0;
		foreach(Unit unit in m_Units)
		{
			if(unit.TypeID==tid)
			{
				count++;
			}
		}
		
		return count;
	}
	
    public static void Update() {
		// Count is read on each iteration, so units created during another unit's Update are also
		// updated in this pass.
		for (int i = 0; i < m_Units.Count; ++i) {
            Unit unit = m_Units[i];
            unit.Update();
        }

		// Removal is a separate pass after all updates, so a unit flagged this frame is still
		// updated before it goes. i only advances when the unit stays, because RemoveAt shifts the
		// next unit into slot i.
		for (int i = 0; i < m_Units.Count; ) {
			Unit unit = m_Units[i];
            if (!unit.NeedDestroy()) {
                ++i;
                continue;
            }
			
            m_Units.RemoveAt(i);
            m_UnitsDict.Remove(unit.ID);
			UnitVisual unitVisual = m_VisualUnits.Find(x => {return x.unit == unit;});
			if (unitVisual != null) {
				GameObject.Destroy(unitVisual.gameObject);
				m_VisualUnits.Remove(unitVisual);
			}
			
			// DestroyEvent fires after the unit has left both collections and destruction of its
			// visual has been requested.
			if (DestroyEvent != null) {
                DestroyEvent(unit);
            } else {
				OutLog.Instance.LogError("There's no delegate for DestroyEvent!");
			}
        }
    }

    public static void ClearLevel() {
        // Only empties the collections: visual GameObjects are not destroyed, DestroyEvent is not
        // raised and the ID counter keeps counting.
        m_Units.Clear();
        m_UnitsDict.Clear();
        m_VisualUnits.Clear();
    }
}
