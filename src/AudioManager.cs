using System.Collections.Generic;

/// <summary>
/// The sound settings (the AudioAdjustments table: id, sound, volume, time), read once.
/// </summary>
public class AudioManager {
	public const string AdjustmentsTable = "AudioAdjustments";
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
		new TableBase { tableName = AdjustmentsTable }.ReadRows(vals => {
			AudioAdjustment adjustment = new AudioAdjustment();
			adjustment.id = int.Parse(vals[0]);
			adjustment.sourceID = vals[1];
			adjustment.volume = float.Parse(vals[2], System.Globalization.CultureInfo.InvariantCulture);
			adjustment.time = float.Parse(vals[3], System.Globalization.CultureInfo.InvariantCulture);
			adjustments.Add(adjustment);
		});
	}

	/// <summary>
	/// The setting of that id for that sound, or null.
	/// </summary>
	public AudioAdjustment getAudioAdjuments(string sourceID, int settingID) {
		return adjustments.Find(x => x.id == settingID && x.sourceID == sourceID);
	}
}
