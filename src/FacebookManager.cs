/*
 * Keeps the Facebook friend list and the player's Facebook flag.
 * InitFacebookPlayerListUseJsonString replaces faceBookPlayerDic with players parsed from a JSON
 * reply, keyed by uid. IsFBUser stores a boolean in PlayerPrefs as 0 or 1, and userPlayer holds
 * the player's own record. Instance creates the manager lazily, and ToNULL drops it so the next
 * access starts with an empty dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;


/// <summary>
/// Facebook管理类
/// </summary>
public class FacebookManager
{
    private bool isInitFacebookPlayer = false;                                      //表示是否初始化过玩家信息
    public Dictionary<string, FacebookPlayer> faceBookPlayerDic = new Dictionary<string, FacebookPlayer>();     //所有Facebook玩家信息
    /// <summary>
    /// Backed by the PlayerPrefs key "IsFBUser", so the value outlives this object and survives
    /// ToNULL. Any stored value above 0 reads as true.
    /// </summary>
    public bool IsFBUser                                                              //表示玩家是否为Facebook用户，保存值大于0为是，未保存或为0为否
    {
        get
        {
            if (!PlayerPrefs.HasKey("IsFBUser"))                                    //未保存时默认为否
            {
                return false;
            }
            int isFBUser = PlayerPrefs.GetInt("IsFBUser");
            return isFBUser > 0 ? true : false;
        }
        set                                                                            //设置IsFBUser数据，传入true则设置为1，传入false则设置为0
        {
            if (value == true) PlayerPrefs.SetInt("IsFBUser", 1);
            else PlayerPrefs.SetInt("IsFBUser", 0);
        }

    }
    public FacebookPlayer userPlayer = new FacebookPlayer();                        //用户的facebook信息

        
    /// <summary>
    /// 使用json格式化好的字符串，设置所有Facebook数据，调用该方法时会直接清除faceBookPlayerDic变量，使用新获得的数据重新初始化faceBookPlayerDic变量
    /// </summary>
    /// <param name="JsonString"></param>
    public void InitFacebookPlayerListUseJsonString(string JsonString)
    {
        // Only the exact empty string returns early; a null argument gets past this check.
        if (JsonString == string.Empty)
            return;
        NGUIDebug.Log("InitFacebookPlayerListUseJsonString ---------------------");
        // The dictionary is cleared before parsing. If the JSON fails to parse or a field is
        // missing, it is left empty or partly filled and does not keep the old list.
        faceBookPlayerDic.Clear();
        JsonData js = JsonMapper.ToObject(JsonString);
        // Expected shape is an object whose "data" member is an array of objects, each with string
        // fields uid, name and pic.
        JsonData jsonArrayData = js["data"];

        for (int i = 0; i < jsonArrayData.Count; i++)
        {
            JsonData partJsonObjData = jsonArrayData[i];
            string id, name, pic;
            FacebookPlayer playerInfoBuffer = new FacebookPlayer();
            id = (string)partJsonObjData["uid"];
            name = (string)partJsonObjData["name"];
            pic = (string)partJsonObjData["pic"];
            NGUIDebug.Log("\nid:" + id + "name:" + name + "pic:" + pic + "\n");
            playerInfoBuffer.id = id;
            playerInfoBuffer.name = name;
            // Every player read from this list is marked as an app user.
            playerInfoBuffer.isAppUser = true;
            playerInfoBuffer.picUrl = pic;
            // Dictionary.Add throws on a repeated uid, which ends the loop with the earlier
            // entries already stored.
            faceBookPlayerDic.Add(playerInfoBuffer.id, playerInfoBuffer);
        }
    }

    /// <summary>
    /// 完成Facebook登录后调用
    /// </summary>
    /// <param name="result"></param>
    void LoginCallback(FBResult result)
    {
        if (result.Error != null)
        {

        }
    }

    #region 静态成员与方法

    private static FacebookManager instance;                //全局操作Facebook对象
    public static FacebookManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new FacebookManager();
            }

            return instance;
        }
    }

    /// <summary>
    /// 将实例置为空值，以便重新创建
    /// </summary>
    public static void ToNULL()
    {
        instance = null;
    }
    #endregion
}
