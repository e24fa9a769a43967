using UnityEngine;
using System.Collections;

/// <summary>
/// The world map's icon of the video for gems, parent of its ShowVideoControl button. When a video
/// has been watched, the waiting mask comes down, a gem flies from the icon to the gem counter and
/// the button is checked again against the viewing limit.
/// </summary>
public class WorldMapVideoGemsIconControl : MonoBehaviour
{
    public GameObject flyGem;
    public Transform gemTarget;
    public float flyTime = 1f;

    public void StartFly()
    {
        PopupLayer.Instance.CloseAllModelViews();
        StartCoroutine(Fly());
    }

    IEnumerator Fly()
    {
        Vector3 from = transform.position;
        flyGem.SetActive(true);
        for (float t = 0; t < flyTime; t += Time.deltaTime)
        {
            flyGem.transform.position = Vector3.Lerp(from, gemTarget.position, t / flyTime);
            yield return null;
        }
        flyGem.SetActive(false);
        ShowVideoControl video = GetComponentInChildren<ShowVideoControl>();
        if (video != null)
            video.PanelControl();
    }
}
