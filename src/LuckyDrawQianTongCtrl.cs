using UnityEngine;

/// <summary>
/// The key draw's two pots of sticks (qiantong), one per key colour: shows one and shakes it for
/// shakeTime seconds. csFadeAnim fades the pots away after a shake.
/// </summary>
public class LuckyDrawQianTongCtrl : MonoBehaviour
{
    public UIFadeAnimation csFadeAnim;
    [SerializeField]
    private Animation anim_GoldQianTong;
    [SerializeField]
    private Animation anim_SilverQianTong;
    [SerializeField]
    private float shakeTime = 1.5f;
    private float goldShakeEnd;
    private float silverShakeEnd;

    public void Shake(LuckyDrawColor color)
    {
        this.GetQianTong(color).Play("Shake");
        if (color == LuckyDrawColor.Gold)
        {
            this.goldShakeEnd = Time.time + this.shakeTime;
        }
        else
        {
            this.silverShakeEnd = Time.time + this.shakeTime;
        }
    }

    public bool IsShaking(LuckyDrawColor color)
    {
        return Time.time < ((color == LuckyDrawColor.Gold) ? this.goldShakeEnd : this.silverShakeEnd);
    }

    public void ShowQianTong(LuckyDrawColor color, bool show)
    {
        this.GetQianTong(color).gameObject.SetActive(show);
    }

    private Animation GetQianTong(LuckyDrawColor color)
    {
        return (color == LuckyDrawColor.Gold) ? this.anim_GoldQianTong : this.anim_SilverQianTong;
    }
}
