/*
 * Holds one draw option's id and shows its key icon and price.
 */
using UnityEngine;

public class LuckyDrawButton : MonoBehaviour
{
    public int drawID;
    [SerializeField]
    private LuckyDrawBoxCtrl csDrawBox;
    [SerializeField]
    private UILabel label_costNum;
    [SerializeField]
    private UISprite sprite_costItem;

    public void SetButton(int costNum, string costSprite)
    {
        this.sprite_costItem.spriteName = costSprite;
        this.label_costNum.text = costNum.ToString();
    }
}
