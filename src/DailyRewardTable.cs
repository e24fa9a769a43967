using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The daily login reward: the rewards by day (columns: day, itemType, itemID, itemQty) and the
/// player's login dates, one per rewarded day, read from the saved DailyRewardTable.
/// </summary>
public class DailyRewardTable : TableBase
{
    public List<DateTime> dataTimeList = new List<DateTime>();

    public override void LoadTable()
    {
        tableName = "DailyRewardTable";
        TextAsset asset = Resources.Load(Const.TextTableConfigPath + tableName, typeof(TextAsset)) as TextAsset;
        UserDataUpdater.instance.JumpTableMD5Error(tableName, asset.text);
    }
}
