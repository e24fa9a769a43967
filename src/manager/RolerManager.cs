/*
 * Holds the current account's login identity: a UUID access token, the Facebook id, a login
 * platform code, and the Game Center id read from Social.localUser. Instance creates the component
 * on a new GameObject kept across scenes, so values survive scene changes but are held only in
 * memory. accessToken stays empty until Init runs.
 */
using UnityEngine;

namespace manager
{
    /// <summary>
    /// 角色管理类
    /// 一般游戏角色信息存储的除了这个类还有个内存数据管理类
    /// 这里专门存储角色登录账户标识，角色数据查询游戏内存管理TempleData类，两个地方分别存储不同的数据
    /// 这里是游戏的登录账户的id和账户登录方式，没有角色数据是因为考虑到将来账户id和角色的id可能不使用相同的数据类型，所以分开创建
    /// </summary>
    public class RolerManager : MonoBehaviour
    {

        private static RolerManager __instance;
        private string _accessToken = string.Empty;
        public static RolerManager Instance
        {
            get
            {
                if (__instance == null)
                {
                    GameObject go = new GameObject("RolerManager");
                    __instance = go.AddComponent<RolerManager>();
                    GameObject.DontDestroyOnLoad(go);
                }
                return __instance;
            }
        }

        /// <summary>
        /// 初始化账户的唯一标示
        /// </summary>
        public void Init()
        {
            // Each call generates a new token and replaces the old one, so calling Init again
            // changes the account identifier.
            _accessToken = UUID.getUUID();
        }

        /// <summary>
        /// 每个账户的唯一标示
        /// </summary>
        public string accessToken
        {
            get
            {
                return _accessToken;
            }
        }

        /// <summary>
        /// Kept only in memory; nothing here stores it.
        /// </summary>
        private string _facebookID;

        /// <summary>
        /// 设置角色的facebook Id数据
        /// </summary>
        public string FacebookID
        {
            set
            {
                _facebookID = value;
            }
            get
            {
                return _facebookID;
            }
        }

        /// <summary>
        /// 角色的gameCenterId数据
        /// </summary>
        public string GameCenterID
        {
            get
            {
                // Not cached; each read goes to Social.localUser, so the result follows the
                // current authentication state.
                return Social.localUser.id;
            }
        }

        private int _loginPlatformType;

        /// <summary>
        /// 设置或获取当前游戏账户登录的平台
        /// </summary>
        public int loginPlatformType
        {

            get
            {
                return _loginPlatformType;
            }
            set
            {
                _loginPlatformType = value;

            }
        }

        /// <summary>
        /// 检测切换账户当前数据
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool checkLoginPlatform(RolerLoginPlatformType type)
        {
            int curType = 0;
            return curType > 0;
        }

    }
}
