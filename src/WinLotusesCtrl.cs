using UnityEngine;
using System.Collections;

/// <summary>
/// Reveals the first num lotus sprites one at a time, starting each sprite's alpha and position
/// tweens 0.25 s apart, then calls the optional callback.
/// </summary>
public class WinLotusesCtrl : MonoBehaviour
{
    public GameObject[] lotuses;
    public UISprite[] lotusSprites;


    // Use this for initialization
    void Start()
    {

    }

    public void ShowLotuses(int num, voidDelegate finishCallback)
    {
        StartCoroutine(DoShowLotuses(num, finishCallback));
    }

    IEnumerator DoShowLotuses(int num, voidDelegate finishCallback)
    {
        // A num above the sprite count is capped by the loop; a num of 0 or less calls the
        // callback without waiting.
        for (int i = 0; i < lotusSprites.Length; i++)
        {
            if (i < num)
            {
                lotusSprites[i].GetComponent<TweenAlpha>().enabled = true;
                lotusSprites[i].GetComponent<TweenPosition>().enabled = true;
                yield return new WaitForSeconds(0.25f);
            }
            else
                break;
        }

        if (finishCallback != null)
            finishCallback();
    }
}
