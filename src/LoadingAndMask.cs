using UnityEngine;
using System.Collections;

/// <summary>
/// A loading mask over the screen. If it is still up after duration seconds, it gives way to
/// simpleDialog, which tells the player that nothing came.
/// </summary>
public class LoadingAndMask : MonoBehaviour
{
    public float duration = 30;
    public GameObject loading;
    public GameObject simpleDialog;

    void Start()
    {
        simpleDialog.SetActive(false);
        StartCoroutine(WaitForTimeOut());
    }

    IEnumerator WaitForTimeOut()
    {
        yield return new WaitForSeconds(duration);
        loading.SetActive(false);
        simpleDialog.SetActive(true);
    }
}
