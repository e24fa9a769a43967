/*
 * Plays the 3D part of a draw. StartShake runs a coroutine that plays the shake sound and
 * particles, flashes a background, then shows and shakes the QianTong for the color. It waits for
 * the shake and a fade to finish, then calls the main controller's OnShakeComplete. Clear3D resets
 * the fade and hides both QianTong objects.
 */
using System.Collections;
using UnityEngine;

public class LuckyDraw3DCtrl : MonoBehaviour
{
    public voidDelegate onShakeEnd;
    public voidDelegate onMoveDownEnd;
    [SerializeField]
    private LuckyDrawQianTongCtrl csQianTongCtrl;
    [SerializeField]
    private LuckyDrawController csDrawMain;
    [SerializeField]
    private ParticleSystem psQianTongEffect;
    [SerializeField]
    private GameObject shineQianTongBG;

    private void Start()
    {
    }

    /// <summary>
    /// Each yield return 1 waits one frame, so IsShaking and IsInFade are checked once per frame;
    /// the first yield gives the shake a frame to start.
    /// </summary>
    private IEnumerator PlayShakeAnim(LuckyDrawColor color)
    {
        this.csDrawMain.PlayAudio(0);
        // Stop then Play restarts the effect from the beginning even if an earlier draw left it
        // running.
        this.psQianTongEffect.Stop();
        this.psQianTongEffect.Play();
        // Runs as a separate coroutine, so the shake doesn't wait out the 1.2 second flash.
        base.StartCoroutine(this.DoQianTongShineShow());
        this.ShowQianTong(color, true);
        this.csQianTongCtrl.Shake(color);
        yield return 1;
        while (this.csQianTongCtrl.IsShaking(color))
        {
            yield return 1;
        }
        // OnShakeComplete is reached only after this fade with show false has finished.
        this.csQianTongCtrl.csFadeAnim.PlayAnim(false, false);
        while (this.csQianTongCtrl.csFadeAnim.IsInFade())
        {
            yield return 1;
        }
        this.csDrawMain.OnShakeComplete();
    }

    private IEnumerator DoQianTongShineShow()
    {
        this.shineQianTongBG.SetActive(true);
        yield return new WaitForSeconds(1.2f);
        this.shineQianTongBG.SetActive(false);
    }

    public void StartShake(LuckyDrawColor color)
    {
        base.StartCoroutine(this.PlayShakeAnim(color));
    }

    public void ShowQianTong(LuckyDrawColor color, bool show)
    {
        this.csQianTongCtrl.ShowQianTong(color, show);
    }

    /// <summary>
    /// OnCloseReward and OnDrawAgainRequest call this before the next draw.
    /// </summary>
    public void Clear3D()
    {
        this.csQianTongCtrl.csFadeAnim.PlayAnim(true, true);
        this.csQianTongCtrl.ShowQianTong(LuckyDrawColor.Gold, false);
        this.csQianTongCtrl.ShowQianTong(LuckyDrawColor.Silver, false);
    }
}
