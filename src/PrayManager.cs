/*
 * Turns the prayer friends in prayPlayersDic into display data. SortPrayPlayersList rebuilds
 * prayPlayersList in display order. UpdatePrayData groups the players using a bomb by bomb type
 * into bombViewPlayersDic and starts a one-second countdown for each player with time left. It
 * then passes the groups to refreshBombView. The countdowns write remainTime back into the shared
 * player objects, so later refreshes read current values. Instance finds or creates the
 * "PrayManager" GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LitJson;
using UnityEngine;

public class PrayManager : MonoBehaviour
{
    public delegate void RefreshBombView(Dictionary<int, Dictionary<string, PrayPlayer>> bombViewPlayersDic);    //刷新祈福界面的代理
    /// <summary>
    /// Invoked unconditionally at the end of UpdatePrayData, so it must be assigned before that
    /// call or a NullReferenceException follows.
    /// </summary>
    public RefreshBombView refreshBombView;
    public Dictionary<int, PrayModel> prayDictory = new Dictionary<int, PrayModel>();                            //祈福管理类
    public Dictionary<string, PrayPlayer> prayPlayersDic = new Dictionary<string, PrayPlayer>();                 //所有祈福玩家
    public List<PrayPlayer> prayPlayersList = new List<PrayPlayer>();                                            //祈福玩家排序列表
    public List<BombView1> bombView1List = new List<BombView1>();                                                //需要更改炸弹图片的界面列表
    public Dictionary<int, Dictionary<string, PrayPlayer>> bombViewPlayersDic = new Dictionary<int, Dictionary<string, PrayPlayer>>();//祈福炸弹界面需要绘制的玩家
    /// <summary>
    /// Holds the ids whose countdown is still running. HashSet.Add returning false is what stops a
    /// second coroutine starting for the same player.
    /// </summary>
    private HashSet<string> countingDownIds = new HashSet<string>();

 
    /// <summary>
    /// Six passes list players in this order: ISUSERS/SELECT, NOTUSER/SELECT, ISUSERS/INVITE,
    /// NOTUSER/INVITE, ISUSERS/USE, NOTUSER/USE. For example, a NOTUSER with SELECT comes before an
    /// ISUSERS with INVITE. Players matching none of these pairs are left out, and within a group
    /// the order is the dictionary's enumeration order.
    /// </summary>
    public void SortPrayPlayersList()
    {
        // Rebuilt from scratch on each call, so players removed from the dictionary drop out.
        prayPlayersList.Clear();
        for (int i = 0; i < 6; i++)
        {
            foreach (PrayPlayer initPrayPlayer in prayPlayersDic.Values)
            {
                if (i == 0 && initPrayPlayer.friend_type == (int)PrayPlayerFriendType.ISUSERS && initPrayPlayer.use_status == (int)BombUseStatus.SELECT)
                {
                    prayPlayersList.Add(initPrayPlayer);
                }
                else if (i == 1 && initPrayPlayer.friend_type == (int)PrayPlayerFriendType.NOTUSER && initPrayPlayer.use_status == (int)BombUseStatus.SELECT)
                {
                    prayPlayersList.Add(initPrayPlayer);
                }

                else if (i == 2 && initPrayPlayer.friend_type == (int)PrayPlayerFriendType.ISUSERS && initPrayPlayer.use_status == (int)BombUseStatus.INVITE)
                {
                    prayPlayersList.Add(initPrayPlayer);
                }
                else if (i == 3 && initPrayPlayer.friend_type == (int)PrayPlayerFriendType.NOTUSER && initPrayPlayer.use_status == (int)BombUseStatus.INVITE)
                {
                    prayPlayersList.Add(initPrayPlayer);
                }

                else if (i == 4 && initPrayPlayer.friend_type == (int)PrayPlayerFriendType.ISUSERS && initPrayPlayer.use_status == (int)BombUseStatus.USE)
                {
                    prayPlayersList.Add(initPrayPlayer);
                }
                else if (i == 5 && initPrayPlayer.friend_type == (int)PrayPlayerFriendType.NOTUSER && initPrayPlayer.use_status == (int)BombUseStatus.USE)
                {
                    prayPlayersList.Add(initPrayPlayer);
                }

          
            }
        }

    }

    /// <summary>
    /// 根据所有祈福玩家数据装配炸弹界面数据，并刷新祈福界面
    /// </summary>
    public void UpdatePrayData()
    {
        // Fresh dictionaries are built on each call. They replace the previous groups only after
        // the whole loop has run.
        Dictionary<string, PrayPlayer> TempNormalPrayersDic = new Dictionary<string, PrayPlayer>();                     //为炸弹1准备数据
        Dictionary<string, PrayPlayer> TempAtkPrayersDic = new Dictionary<string, PrayPlayer>();                        //为炸弹2准备数据
        Dictionary<string, PrayPlayer> TempRangePrayersDic = new Dictionary<string, PrayPlayer>();                      //为炸弹3准备数据
        Dictionary<string, PrayPlayer> TempFreePrayersDic = new Dictionary<string, PrayPlayer>();                       //为炸弹4准备数据
        try
        {
            foreach (var partPrayPlayer in this.prayPlayersDic.Values)                                                                 //根据使用情况装配炸弹
            {
                // Type 0 and any status other than USE are kept out of the view groups, but such
                // players can still get a countdown below.
                if (partPrayPlayer.bomb_type == 0)                                                                                          //炸弹类型为0则不装配
                {
                }
                else if (partPrayPlayer.use_status != (int)BombUseStatus.USE)                                                                     //没有使用过的也不装配，因为炸弹界面只加载正在使用的朋友信息
                {
                }
                else if (partPrayPlayer.bomb_type == (int)BombType.NORMAL)
                {
                    // Add throws if two players share an id, which sends control to the catch
                    // below.
                    TempNormalPrayersDic.Add(partPrayPlayer.id, partPrayPlayer);
                }
                else if (partPrayPlayer.bomb_type == (int)BombType.ATK)
                {
                    TempAtkPrayersDic.Add(partPrayPlayer.id, partPrayPlayer);
                }
                else if (partPrayPlayer.bomb_type == (int)BombType.RANGE)
                {
                    TempRangePrayersDic.Add(partPrayPlayer.id, partPrayPlayer);
                }
                else if (partPrayPlayer.bomb_type == (int)BombType.FREE)
                {
                    TempFreePrayersDic.Add(partPrayPlayer.id, partPrayPlayer);
                }
                // Runs for every friend with time left, not just those placed above; a friend
                // already counting down keeps the one countdown.
                if (partPrayPlayer.remainTime > 0 && countingDownIds.Add(partPrayPlayer.id))
                    StartCoroutine(ComputingRemainTime(partPrayPlayer.id));
            }

            // Keys 1 to 4 hold NORMAL, ATK, RANGE and FREE in that order. If the loop threw, this
            // step is skipped and the callback receives the previous contents.
            bombViewPlayersDic.Clear();
            bombViewPlayersDic.Add(1, TempNormalPrayersDic);
            bombViewPlayersDic.Add(2, TempAtkPrayersDic);
            bombViewPlayersDic.Add(3, TempRangePrayersDic);
            bombViewPlayersDic.Add(4, TempFreePrayersDic);
        }
        catch (Exception e)
        {
        }

        refreshBombView(bombViewPlayersDic);
    }

    /// <summary>
    /// 通过协同程序实现1s递归计算祈福时间减小，然后刷新祈福界面时间
    /// </summary>
    /// <param name="tempPlayerID"></param>
    /// <returns></returns>
    IEnumerator ComputingRemainTime(string tempPlayerID)
    {
        // The end time is fixed once from the player's remainTime, and each tick measures the wall
        // clock against it, so stalled frames do not delay the count. For example, remainTime 30
        // sets the end 30 s ahead, and about 10 s later the player's remainTime reads 20.
        DateTime endTime = System.DateTime.Now.AddSeconds(prayPlayersDic[tempPlayerID].remainTime);                //开始倒计时 
        TimeSpan remainTime = endTime.Subtract(DateTime.Now);
        while (remainTime.TotalSeconds > 0)
        {
            remainTime = endTime.Subtract(DateTime.Now);
            // Switching a player back to SELECT ends the countdown early, leaving the last written
            // remainTime.
            if (prayPlayersDic[tempPlayerID].use_status == (int)BombUseStatus.SELECT)
            {
                break;
            }
            // Convert.ToInt32 rounds to the nearest integer with ties to even, so 19.6 s is stored
            // as 20.
            prayPlayersDic[tempPlayerID].remainTime = Convert.ToInt32(remainTime.TotalSeconds);                  //更新每朋友祈福后的时间
            yield return new WaitForSeconds(1);                                                                   //等待1000毫秒
        }
        // Frees the id so a later UpdatePrayData can start a new countdown for this player.
        countingDownIds.Remove(tempPlayerID);
    }

    /// <summary>
    /// Copies name, friend_type, bomb_type, use_status and remainTime. The target's id, picUrl, pic
    /// and flag stay as they were.
    /// </summary>
    private void CopyPrayPlayeToOther(PrayPlayer initPrayPlayer, PrayPlayer targetPrayPlayer)
    {
        targetPrayPlayer.name = initPrayPlayer.name;
        targetPrayPlayer.friend_type = initPrayPlayer.friend_type;
        targetPrayPlayer.bomb_type = initPrayPlayer.bomb_type;
        targetPrayPlayer.use_status = initPrayPlayer.use_status;
        targetPrayPlayer.remainTime = initPrayPlayer.remainTime;
    }

    private void Awake()
    {
        // A PrayManager placed in a scene registers itself here, so Instance returns it without
        // searching.
        instance = this;
    }

    #region 静态成员与方法
    private static PrayManager instance;
    public static PrayManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Searches for an object named "PrayManager" and creates one only when none
                // exists. The object is not kept across scene loads. After a scene change, Unity's
                // null comparison reports the destroyed instance as null and the lookup runs
                // again.
                GameObject go = GameObject.Find("PrayManager");
                if (go == null)
                {
                    go = new GameObject("PrayManager");
                    go.AddComponent<PrayManager>();
                }
                instance = go.GetComponent<PrayManager>();
            }
            return instance;
        }
    }

    #endregion
}
