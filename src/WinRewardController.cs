using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds one reward item per RewardItem from a template under a grid, then reveals the items in
/// order, 0.2 s apart, before calling the finish callback given to ShowRewards. SetRewards must run
/// first; the items it adds stay in the list, so a second call adds to the earlier ones.
/// </summary>
public class WinRewardController : MonoBehaviour 
{
    [SerializeField]
    private GameObject rewardItem_Source;
    [SerializeField]
    private UIGrid rewardGrid;

    private List<GameObject> goRewardList = new List<GameObject>();

    private voidDelegate onFinish;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetRewards(List<RewardItem> items)
    {
        Transform rewardGridTF = rewardGrid.transform;
        for (int i = 0; i < items.Count; i++)
        {
            GameObject goReward = Instantiate(rewardItem_Source) as GameObject;
            // The names run reward_10001, reward_10002 and so on, in item order.
            goReward.name = "reward_" + (i + 10001).ToString();
            Transform reawardTF = goReward.transform;
            goReward.SetActive(true);
            reawardTF.parent = rewardGridTF;
            reawardTF.localScale = Vector3.one;

            FeedBackItemCtrl csReward = goReward.GetComponent<FeedBackItemCtrl>();
            csReward.SetItem(items[i]);

            goRewardList.Add(goReward);
        }

        // The grid is laid out while the clones are active, then they are hidden so that
        // ShowRewards reveals them in place.
        rewardGrid.Reposition();

        foreach (GameObject reward in goRewardList)
            reward.SetActive(false);
    }

    public void ShowRewards(voidDelegate finishCallBack)
    {
        onFinish = finishCallBack;
        StartCoroutine(DoShowRewards(goRewardList));
    }

    IEnumerator DoShowRewards(List<GameObject> rewards)
    {
        foreach (GameObject reward in rewards)
        {
            reward.SetActive(true);
            yield return new WaitForSeconds(0.2f);
        }

        if (onFinish != null)
            onFinish();
    }
}
