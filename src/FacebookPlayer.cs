using LitJson;

/// <summary>
/// Facebook玩家基本信息
/// </summary>
public class FacebookPlayer
{
    /// <summary>
    /// Fields stay null or false until filled from a social profile.
    /// </summary>
    public string id = null;            //玩家ID
    public string name = null;          //玩家Name
    public string picUrl = null;        //玩家头像的url
    public bool isAppUser = false;      //玩家是否为本程序用户
    public byte[] picArray = null;      //玩家头像的字节数组形式
}
