using UnityEngine;

/// <summary>
/// One pray seat: empty, or holding a praying player whose nickname it shows.
/// </summary>
public class PraySit : MonoBehaviour
{
    public UILabel nameLabel;

    private string prayerUUID;

    public void SitDown(string uuid, string nickname)
    {
        prayerUUID = uuid;
        nameLabel.text = nickname;
    }

    public void NoBoadyHere()
    {
        prayerUUID = null;
        nameLabel.text = "";
    }

    public bool IsHasPrayer()
    {
        return prayerUUID != null;
    }

    public string GetPrayerUUID()
    {
        return prayerUUID;
    }
}
