using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Animates one reward chest in three separate steps: dropping in, opening with a coin label, and
/// flying to a destination. Each step runs as a coroutine that reports treasureIndex to the
/// callback passed for that step. The callback field is shared, so each call replaces the previous
/// one.
/// </summary>
public class WinTreasure : MonoBehaviour 
{
    public int treasureIndex;

    public Transform TF;
    public Animation animModel;
    public UISprite sprite_Light;

    public ParticleSystem ps_OpenShine;

    public Transform destination;

    public int rewardCoinsNum = 0;
    public GameObject gobj_Coins;
    public UILabel label_Coins;

    private intDelegate onFinished;

    private AnimationState mAnimStateIdle;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void ShowTreasure(intDelegate finishCallBack = null)
    {
        onFinished = finishCallBack;
        gameObject.SetActive(true);
        StartCoroutine(DoShowTreasure());
    }

    IEnumerator DoShowTreasure()
    {
        Transform tfModel = animModel.transform;

        tfModel.localPosition = new Vector3(0f, 1000f, 0f);
        // Idle is queued at speed 0.001 so the model holds close to its first frame while it waits
        // above the view at y 1000; the speed returns to 1 once the drop tween has had 0.5 s.
        mAnimStateIdle = animModel.CrossFadeQueued("idle", 0.1f, QueueMode.CompleteOthers);
        mAnimStateIdle.speed = 0.001f;
        yield return 1;

        TweenPosition tp = tfModel.GetComponent<TweenPosition>();
        tp.ResetToBeginning();
        tp.PlayForward();

        yield return new WaitForSeconds(0.5f);

        mAnimStateIdle.speed = 1f;
        if (onFinished != null)
            onFinished(treasureIndex);
    }

    public void OpenTreasure(intDelegate finishCallBack = null)
    {
        onFinished = finishCallBack;
        StartCoroutine(DoOpenTreasure());
    }

    IEnumerator DoOpenTreasure()
    {
        Transform tfModel = animModel.transform;

        // The death clip runs at four times normal speed and is frozen at speed 0 after about
        // 0.125 s plus a frame, which holds the chest open.
        AnimationState asDeath = animModel.CrossFadeQueued("death", 0.1f, QueueMode.CompleteOthers);
        asDeath.speed = 4f;

        yield return new WaitForSeconds(0.025f);
        ps_OpenShine.Play(true);
        yield return 1;

        // Show the coins number label
        gobj_Coins.SetActive(true);
        // The label shows rewardCoinsNum, so that value must be set before this step runs.
        label_Coins.text = rewardCoinsNum.ToString();
        TweenScale ts = gobj_Coins.GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.PlayForward();
        TweenPosition tp = gobj_Coins.GetComponent<TweenPosition>();
        tp.ResetToBeginning();
        tp.PlayForward();
        yield return new WaitForSeconds(0.1f);

        asDeath.speed = 0f;

        yield return new WaitForSeconds(0.5f);
        if (onFinished != null)
            onFinished(treasureIndex);
    }

    public void MoveTreasure(intDelegate finishCallBack = null)
    {
        onFinished = finishCallBack;
        StartCoroutine(DoMoveTreasure());
    }

    IEnumerator DoMoveTreasure()
    {
        Transform tfModel = animModel.transform;

        sprite_Light.enabled = false;
        TweenScale ts = tfModel.GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.PlayForward();

        Vector3 src = TF.position;
        Vector3 dir = destination.position - src;

        float time = 0.2f;
        float timeAcc = 0f;

        // Moves TF in a straight line from its start toward destination over 0.2 s, so at 0.1 s it
        // is halfway. The last frame can stop short, so the position is snapped to destination
        // after the loop.
        while (timeAcc < time)
        {
            TF.position = src + dir * timeAcc / time;
            timeAcc += Time.deltaTime;
            yield return 1;
        }

        TF.position = destination.position;
        yield return 1;

        // The model is pushed 50 units along local z on every move, so repeated moves add up.
        tfModel.localPosition += new Vector3(0f, 0f, 50f);

        if (onFinished != null)
            onFinished(treasureIndex);
    }

    public void ShowCoinsLabel(bool show)
    {
        gobj_Coins.SetActive(show);
    }
}
