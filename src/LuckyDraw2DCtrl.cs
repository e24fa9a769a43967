/*
 * Passes box visibility and owned-key refreshes on to both the silver and the golden box
 * controller.
 */
using UnityEngine;

public class LuckyDraw2DCtrl : MonoBehaviour
{
    [SerializeField]
    private LuckyDrawController csDrawMain;
    [SerializeField]
    private LuckyDrawBoxCtrl csSilverBoxCtrl;
    [SerializeField]
    private LuckyDrawBoxCtrl csGoldenBoxCtrl;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void ShowBoxes(bool show)
    {
        this.csSilverBoxCtrl.ShowBox(show);
        this.csGoldenBoxCtrl.ShowBox(show);
    }

    /// <summary>
    /// Each box ignores ids other than its own costID, so one id refreshes only the matching box.
    /// </summary>
    public void UpdateKeyOwn(int costID)
    {
        this.csSilverBoxCtrl.UpdateKeyOwn(costID);
        this.csGoldenBoxCtrl.UpdateKeyOwn(costID);
    }

    public void ShowRewards()
    {
    }
}
