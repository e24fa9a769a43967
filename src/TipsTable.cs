/*
 * Loads tip texts from the TipsTable text asset and returns a random one. Tips are stored under
 * keys 0, 1, 2 and so on in read order, which lets GetRandomTips pick a key straight from
 * Random.Range over the count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TipsTable : TableBase
{
    private Dictionary<int, Tip> alltableDic = new Dictionary<int, Tip>();

    public string GetRandomTips()
    {
        Debug.LogWarning("TipsTable count:" + alltableDic.Count);

        // The int overload of Random.Range excludes the upper bound, so with 5 tips randId is 0 to
        // 4, always an existing key; with no tips the lookup of key 0 throws KeyNotFoundException.
        int randId = Random.Range(0, alltableDic.Count);

        return alltableDic[randId].tipContent;
    }

	public override void LoadTable ()
    {
        // The dictionary is not cleared, so a second LoadTable call restarts at key 0 and every
        // Add throws; each tip line is then logged and the old tips stay.
        tableName = "TipsTable";

        string realPath = Const.TextTableConfigPath + tableName;
        TextAsset textAsset = (TextAsset)Resources.Load(realPath, typeof(TextAsset));
        string gText = textAsset.text;

        UserDataUpdater.instance.JumpTableMD5Error(tableName, gText);

        using (StringReader sr = new StringReader(gText))
        {
            string line;
            bool isFirstLine = true;
			int count = 0;
            while ((line = sr.ReadLine()) != null)
            {
                Tip monster = new Tip();
				
                try
                {
                    string[] param = line.Split(new string[] { "\t" }, System.StringSplitOptions.None);
					

                    if (isFirstLine)
                    {
                        isFirstLine = false;
                        continue;
                    }

                    // The id is the count of tips read so far, so ids stay contiguous past a bad
                    // line. Column 0 is ignored and the content comes from column 1.
                    monster.tipID = count;
                    monster.tipContent = param[1];
                    

                    alltableDic.Add(monster.tipID, monster);
                    count++;
                }
                catch
                {
                    // The logged id is the key this line would have taken.
                    OutLog.Instance.LogError(tableName + " has exception Id" + monster.tipID);
                }
            }
        }
    }
}
