/*
 * Loads the CollisionLayers asset from Resources once and exposes its layers by name, by byte
 * value, and as arrays of layer infos and names. Init fills the dictionary and both arrays
 * together, so whichever accessor runs first populates all three. Unknown names give 0 and unknown
 * values give an empty string, each with a logged error.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class CollisionLayers : ScriptableObject {
	public CollisionLayer[] content;
	
	private static Dictionary<string, CollisionLayer> layersDict;
	/// <summary>
	/// Holds the asset's layers in asset order with duplicate names dropped; layerNames stays
	/// index-aligned with it.
	/// </summary>
	private static CollisionLayer[] layerInfos;
	private static string[] layerNames;
	
	public static byte NameToValue(string layerName) {
		if (layersDict == null) {
			Init();
		}
		
		if (layersDict.ContainsKey(layerName)) {
			return layersDict[layerName].value;
		}
		
		OutLog.Instance.LogError("Can't find layer with name " + layerName);
		return 0;
	}
	
	public static string ValueToName(byte layerValue) {
		if (layersDict == null) {
			Init();
		}

		foreach(CollisionLayer layer in layersDict.Values) {
			if (layer.value == layerValue) {
				return layer.name;
			}
		}
		
		OutLog.Instance.LogError("Cannot find layer whit value " + layerValue);
		return string.Empty;
	}
	
	public static CollisionLayer[] LayerInfos {
		get { 
			if (layerInfos == null) {
				Init();
			}
			return layerInfos; 
		}
	}
	
	public static string[] LayerNames {
		get {
			if (layerNames == null) {
				Init();
			}
			return layerNames;
		}
	}

	private static void Init() {
		CollisionLayers layerAsset = (CollisionLayers) Resources.Load("CollisionLayers");
		layersDict = new Dictionary<string, CollisionLayer>();
		List<CollisionLayer> layerList = new List<CollisionLayer>();
		List<string> layerNameList = new List<string>();
		// A repeated name keeps its first layer, and the duplicate is left out of the dictionary
		// and both arrays alike, so the arrays stay aligned.
		foreach (CollisionLayer layer in layerAsset.content) {
			if (!layersDict.ContainsKey(layer.name)) {
				layersDict.Add(layer.name, layer);
				layerList.Add(layer);
				layerNameList.Add(layer.name);
			} else {
				OutLog.Instance.LogError("Duplicated layer " + layer.name);
			}
		}
		layerInfos = layerList.ToArray();
		layerNames = layerNameList.ToArray();
	}
}

[Serializable]
public class CollisionLayer {
	public string name;
	public Color color;
	public byte value;
}
