/*
 * Holds one bomb's prayer state as public fields with no behavior. isChangePrayers starts true;
 * isFinished, lastStagePrograss and finishGems start false or zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class PrayModel
{
    public int bombID;
    public Bomb bomb;
    public DateTime startTime;
    public bool isChangePrayers = true;
    public Dictionary<string, FacebookPlayer> prayDic;
    public bool isFinished = false;
    public float lastStagePrograss = 0;
    public TimeSpan remainTime;
    public int costTotalTime;
    public float prograss;
    public int finishGems = 0;
}
