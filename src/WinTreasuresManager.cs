using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the chest sequence show, open, move, hide, and sets taskDone when it ends.
/// </summary>
public class WinTreasuresManager : MonoBehaviour
{
    /// <summary>
    /// The list needs at least as many entries as the largest count asked for; layouts are only set
    /// for counts of 2 and 3.
    /// </summary>
    public List<WinTreasure> csTreasures;

    public UISprite sprite_BG;
    public UISprite sprite_Treasure;

    [HideInInspector]
    public bool taskDone = false;

    private int treasureCount;
    private int treasureShowCount = 0;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Debug shortcuts for showing one, two or three chests, in the editor only: each one
        // credits the chests' coins.
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.I))
            ShowTreasures(1);
        if (Input.GetKeyDown(KeyCode.O))
            ShowTreasures(2);
        if (Input.GetKeyDown(KeyCode.P))
            ShowTreasures(3);
#endif


    }

    public void ShowTreasures(int treasureCount)
    {
        taskDone = false;
        // The coroutine only starts on the next frame, so the coin amounts below are set before
        // any chest opens.
        StartCoroutine(DoShowTreasures(treasureCount));

        int coinsNum = 0;
        for (int i = 0; i < treasureCount; i++)
        {
            // Each chest holds 30 to 50 percent of the reward coin amount; for 1000 that is 300 to
            // 500, cast down. All coins are added at once, before the animation.
            csTreasures[i].rewardCoinsNum = (int)(RewardViewController.Instance.GetRewardCoinsNum() * Random.Range(0.3f, 0.5f));
            coinsNum += csTreasures[i].rewardCoinsNum;
        }
        TempleData.Instance.AddResource(StoreType.Coin, coinsNum, true);

        // The background fades in when no chests are showing yet; it fades out again, and the count
        // starts over, when the chests are hidden.
        if (treasureShowCount == 0)
            FadeBG(true);
        treasureShowCount++;
    }

    IEnumerator DoShowTreasures(int treasureCount)
    {
        this.treasureCount = treasureCount;
        for (int i = 0; i < csTreasures.Count; i++)
        {
            csTreasures[i].TF.GetChild(0).gameObject.SetActive(true);
        }

        if (treasureCount == 2)
        {
            csTreasures[0].TF.localPosition = new Vector3(-130f, 0f, 0f);
            csTreasures[1].TF.localPosition = new Vector3(130f, 0f, 0f);
        }
        else if (treasureCount == 3)
        {
            csTreasures[0].TF.localPosition = new Vector3(-260f, 0f, 0f);
            csTreasures[1].TF.localPosition = new Vector3(0f, 0f, 0f);
            csTreasures[2].TF.localPosition = new Vector3(260f, 0f, 0f);
        }
        yield return 1;

        for (int i = 0; i < treasureCount; i++)
        {
            csTreasures[i].ShowTreasure(OnTreasureShowed);
            yield return new WaitForSeconds(0.3f);
        }
    }

    IEnumerator DoOpenTreasures(int treasureCount)
    {
        for (int i = 0; i < treasureCount; i++)
        {
            csTreasures[i].OpenTreasure(OnTreasureOpenned);
            yield return new WaitForSeconds(0.3f);
        }
    }

    IEnumerator DoMoveTreasures(int treasureCount)
    {
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < treasureCount; i++)
        {
            csTreasures[i].ShowCoinsLabel(false);
            csTreasures[i].MoveTreasure(OnTreasureMoved);
        }
        yield return 1;
    }

    IEnumerator DoHideTreasures(int treasureCount)
    {
        sprite_Treasure.enabled = true;
        yield return 1;

        for (int i = 0; i < treasureCount; i++)
        {
            csTreasures[i].gameObject.SetActive(false);
        }

        FadeBG(false);
        treasureShowCount = 0;
        yield return new WaitForSeconds(0.3f);
        taskDone = true;
    }

    void OnTreasureShowed(int treasureIndex)
    {
        // Every step moves on when the last chest, index treasureCount - 1, reports, so each stage
        // starts after its last chest has finished.
        if (treasureIndex == treasureCount - 1)
            StartCoroutine(DoOpenTreasures(treasureCount));
    }

    void OnTreasureOpenned(int treasureIndex)
    {
        if (treasureIndex == treasureCount - 1)
            StartCoroutine(DoMoveTreasures(treasureCount));
        
    }

    void OnTreasureMoved(int treasureIndex)
    {
        if (treasureIndex == treasureCount - 1)
            StartCoroutine(DoHideTreasures(treasureCount));
    }

    public void FadeBG(bool fadeIn)
    {
        TweenAlpha ta = sprite_BG.GetComponent<TweenAlpha>();
        ta.ResetToBeginning();
        if (fadeIn)
            ta.PlayForward();
        else
            ta.PlayReverse();
    }
}
