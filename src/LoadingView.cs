using System.Collections;
using UnityEngine;

/// <summary>
/// The loading screen: loads a level by scene name or build index while its bar shows the
/// progress, then closes with the popups of the scene left behind.
/// </summary>
public class LoadingView : MonoBehaviour
{
    public UISlider progressBar;

    public void LoadLevelbyName(string levelName)
    {
        StartCoroutine(Loading(Application.LoadLevelAsync(levelName)));
    }

    public void LoadLevelbyID(int levelID)
    {
        StartCoroutine(Loading(Application.LoadLevelAsync(levelID)));
    }

    private IEnumerator Loading(AsyncOperation async)
    {
        do
        {
            progressBar.value = async.progress;
            yield return null;
        }
        while (!async.isDone);
        progressBar.value = 1;
        // The loading view sits on the popup stack, which outlives the level.
        PopupLayer.Instance.CloseAllModelViews();
    }
}
