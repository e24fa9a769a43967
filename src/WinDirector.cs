using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the victory screen as one timed sequence. StartPlay fills in the score labels, shows key
/// or scroll icons the player already holds, and starts the DoPlay coroutine. DoPlay brings in the
/// figure, scroll, banner and flags, then plays the effects, key, lotuses, scroll, chest sequence,
/// any queued ally dialogs and the rate prompt, and last reveals the continue object. Other code
/// queues the ally dialogs by calling the NeedShow methods before DoPlay reaches them.
/// </summary>
public class WinDirector : MonoBehaviour
{
    private int mStep = 0;
    public LevelUnlock_RateUs csLevelUnlockRateUs;
    private int rewardNum;

    [SerializeField]
    private GameObject gobj_MonkeyKing;
    [SerializeField]
    private GameObject gobj_VictoryScroll;
    [SerializeField]
    private GameObject gobj_VictoryBanner;
    [SerializeField]
    private GameObject gobj_BannerFlagL;
    [SerializeField]
    private GameObject gobj_BannerFlagR;
    [SerializeField]
    private UISprite sprite_BGMask;

    [SerializeField]
    private ParticleSystem ps_WinFX;

    [SerializeField]
    private UILabel label_CurrentScore;
    [SerializeField]
    private UILabel label_BestScore;

    [SerializeField]
    private GameObject shareButton;

    public FeedBackItemCtrl[] rewardItems;

    [SerializeField]
    private WinLotusesCtrl csLotusesCtrl;
    [SerializeField]
    private WinKeyScrollCtrl csKeyCtrl;
    [SerializeField]
    private WinKeyScrollCtrl csScrollCtrl;
    [SerializeField]
    private WinTreasuresManager csTreasuresManager;

    [SerializeField]
    private ParticleSystem ps_KeySpark;
    [SerializeField]
    private ParticleSystem ps_ScrollSpark;

    public UIAllyToSoulStone_Manager csWinAllyToSoulStoneMgr;
    public UIAllyUnlocked_Manager csWinAllyUnlockedMgr;

    public Tutorial_WinUIAdjust csTutoWinUIAdjust;

    /// <summary>
    /// These flags are set by the NeedShow methods and cleared once the matching dialog opens, so
    /// each request opens its dialog at most once.
    /// </summary>
    private bool mNeedShowSoulDialog = false;
    private bool mNeedShowAllyUnlocked = false;

    public GameObject continueObj;


    // Use this for initialization
    void Start()
    {
        // Puts the animated parts in their starting pose: the figure high above the view, the
        // banner and flags at zero scale, the mask fully transparent, and both ally dialogs
        // hidden.
        gobj_MonkeyKing.transform.localPosition = new Vector3(0f, 900f, 0f);
        gobj_VictoryBanner.transform.localScale = Vector3.zero;
        gobj_BannerFlagL.transform.localScale = Vector3.zero;
        gobj_BannerFlagR.transform.localScale = Vector3.zero;
        sprite_BGMask.color = new Color(0f, 0f, 0f, 0f);
        csWinAllyToSoulStoneMgr.ShowDialog(false);
        csWinAllyUnlockedMgr.ShowDialog(false);
        mNeedShowSoulDialog = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region Win View Entrance
    /// <summary>
    /// Start the win module
    /// </summary>
    public void StartPlay(int score, int bestScore, int lotusNum, int getKeyFlag, int getScrollFlag, bool canShare)
    {
        // The tutorial scene gets its layout adjustment before anything is shown.
        if (Application.loadedLevelName == "Level_tuto")
        {
            csTutoWinUIAdjust.ExcuteAdjustUI();
        }
        transform.localPosition = new Vector3(0f, 0f, 0f);

        label_CurrentScore.text = score.ToString();
        label_BestScore.text = bestScore.ToString();

        InitPlay();
        mStep = 1;

        // A flag of 2 shows the icon as already collected at once, a flag of 1 animates it later
        // in DoPlay, and other values show nothing.
        if (getKeyFlag == 2)
            csKeyCtrl.ShowGotIcon();
        if (getScrollFlag == 2)
            csScrollCtrl.ShowGotIcon();

        shareButton.SetActive(canShare);

        // The coroutine runs up to its first wait inside this call, so continueObj is hidden and
        // the mask fade starts straight away.
        StartCoroutine(DoPlay(score, bestScore, lotusNum, getKeyFlag, getScrollFlag, canShare));
    }
    #endregion

    #region Story Start
    private void InitPlay()
    {
    }
    #endregion

    #region Start
    IEnumerator DoPlay(int score, int bestScore, int lotusNum, int getKeyFlag, int getScrollFlag, bool canShare)
    {
        continueObj.SetActive(false);
        TweenAlpha ta = sprite_BGMask.GetComponent<TweenAlpha>();
        ta.enabled = true;
        // When there are chests to show, the key and scroll icons are moved to x 0 and x 100,
        // keeping their y and z.
        if (ChestController.Instance.chestNum > 0)
        {
            Vector3 scrollPos = csKeyCtrl.transform.localPosition;
            scrollPos.x = 0f;
            csKeyCtrl.transform.localPosition = scrollPos;
            scrollPos = csScrollCtrl.transform.localPosition;
            scrollPos.x = 100f;
            csScrollCtrl.transform.localPosition = scrollPos;
        }
        yield return new WaitForSeconds(0.5f);

        // The figure fades in first; the loop below yields one frame at a time until the fade
        // ends, and only then does the drop-in tween start.
        UIFadeAnimation fadeAnim = gobj_MonkeyKing.GetComponent<UIFadeAnimation>();
        fadeAnim.PlayAnim(true, false);
        while (fadeAnim.IsInFade()) yield return 1;

        TweenPosition tp = gobj_MonkeyKing.GetComponent<TweenPosition>();
        tp.enabled = true;

        InGame_UIScrollShow uiScrollShow = gobj_VictoryScroll.GetComponent<InGame_UIScrollShow>();
        uiScrollShow.Play(null);
        yield return new WaitForSeconds(0.3f);

        TweenScale ts = gobj_VictoryBanner.GetComponent<TweenScale>();
        ts.enabled = true;
        yield return new WaitForSeconds(0.7f);

        ts = gobj_BannerFlagL.GetComponent<TweenScale>();
        ts.enabled = true;
        tp = gobj_BannerFlagL.GetComponent<TweenPosition>();
        tp.enabled = true;
        ta = gobj_BannerFlagL.GetComponent<TweenAlpha>();
        ta.enabled = true;

        ts = gobj_BannerFlagR.GetComponent<TweenScale>();
        ts.enabled = true;
        tp = gobj_BannerFlagR.GetComponent<TweenPosition>();
        tp.enabled = true;
        ta = gobj_BannerFlagR.GetComponent<TweenAlpha>();
        ta.enabled = true;
        yield return new WaitForSeconds(0.5f);

        PlayWinFX();

        // For a newly won key, the icon tweens in, the spark plays 0.8 s later, and then the
        // sequence pauses for 0.3 s.
        if (getKeyFlag == 1)
        {
            csKeyCtrl.ShowIcon();
            yield return new WaitForSeconds(0.8f);
            ps_KeySpark.Play(true);
            yield return new WaitForSeconds(0.3f);
        }

        csLotusesCtrl.ShowLotuses(lotusNum, null);
        // The wait allows 0.3 s per lotus, a little more than the 0.25 s spacing WinLotusesCtrl
        // uses; for 3 lotuses it is 0.9 s. The callback is null, so this timed wait is the only
        // sync.
        yield return new WaitForSeconds(0.3f * lotusNum);

        if (getScrollFlag == 1)
        {
            csScrollCtrl.ShowIcon();
            yield return new WaitForSeconds(0.8f);
            ps_ScrollSpark.Play(true);
        }

        // Polls taskDone every frame; WinTreasuresManager sets it once its last chest is hidden,
        // and the rest of the sequence waits until then.
        if (ChestController.Instance.chestNum > 0)
        {
            csTreasuresManager.ShowTreasures(ChestController.Instance.chestNum);
            while (!csTreasuresManager.taskDone)
                yield return 1;
        }

        // The unlocked dialog is opened before the soul-stone dialog, both in the same frame,
        // without waiting for either to close.
        if (mNeedShowAllyUnlocked)
        {
            csWinAllyUnlockedMgr.ShowDialog(true);
            mNeedShowAllyUnlocked = false;
        }

        if (mNeedShowSoulDialog)
        {
            csWinAllyToSoulStoneMgr.ShowDialog(true);
            mNeedShowSoulDialog = false;
        }

        // Outside the tutorial, the rate prompt gets the next level id from the world map's
        // selected level config.
        if (Application.loadedLevelName != "Level_tuto")
        {
            csLevelUnlockRateUs.OnLevelUnlocked(WorldMapController.selectLevelConfig.nextLevelID);
        }

        // Shown only after the whole sequence has run.
        continueObj.SetActive(true);
    }
    #endregion

    public void OnStepComplete()
    {
        mStep++;
    }

    public void NeedShowAllyToSoulStoneDialog()
    {
        mNeedShowSoulDialog = true;
    }

    public void NeedShowAllyUnlockedDialog()
    {
        mNeedShowAllyUnlocked = true;
    }

    /// <summary>
    /// Deactivates the whole icon object, not just its sprite.
    /// </summary>
    public void HideScroll()
    {
        csScrollCtrl.gameObject.SetActive(false);
    }

    public void HideKey()
    {
        csKeyCtrl.gameObject.SetActive(false);
    }

    private void PlayWinFX()
    {
        ps_WinFX.Play();
    }
}
