using System.Collections;
using UnityEngine;

/// <summary>
/// Unrolls a scroll by playing its scale tween from the start, then runs the callback.
/// </summary>
public class InGame_UIScrollShow : MonoBehaviour
{
    public void Play(voidDelegate callback)
    {
        StartCoroutine(DoPlay(callback));
    }

    IEnumerator DoPlay(voidDelegate callback)
    {
        TweenScale ts = GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.PlayForward();
        while (ts.enabled)
            yield return 1;

        if (callback != null)
            callback();
    }
}
