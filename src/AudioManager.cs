using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The sound settings (Resources/Data/AudioAdjustments: id, sound, volume, time), read once.
/// </summary>
public class AudioManager {
	public const string AdjustmentsPath = "Data/AudioAdjustments";
	private static AudioManager instance;
	private List<AudioAdjustment> adjustments = new List<AudioAdjustment>();

	public static AudioManager Instance {
		get {
			if (instance == null) {
				instance = new AudioManager();
				instance.Load();
			}
			return instance;
		}
	}

	private void Load() {
		TextAsset text = Resources.Load(AdjustmentsPath, typeof(TextAsset)) as TextAsset;
		if (text == null) {
			return;
		}
		using (StringReader reader = new StringReader(text.text)) {
			string line;
			while ((line = reader.ReadLine()) != null) {
				if (line.StartsWith("//") || line.Trim().Length == 0) {
					continue;
				}
				string[] vals = line.Split('\t');
				AudioAdjustment adjustment = new AudioAdjustment();
				adjustment.id = int.Parse(vals[0]);
				adjustment.sourceID = vals[1];
				adjustment.volume = float.Parse(vals[2]);
				adjustment.time = float.Parse(vals[3]);
				adjustments.Add(adjustment);
			}
		}
	}

	/// <summary>
	/// The setting of that id for that sound, or null.
	/// </summary>
	public AudioAdjustment getAudioAdjuments(string sourceID, int settingID) {
		return adjustments.Find(x => x.id == settingID && x.sourceID == sourceID);
	}
}
