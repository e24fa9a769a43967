using UnityEngine;

/// <summary>
/// The ally tower dialog over the map popup: Play starts the level chosen on the map through the
/// popup's own loading.
/// </summary>
public class SelectAllyDlg : MonoBehaviour
{
    public GameObject obj_PlayButton;

    void Start()
    {
        UIEventListener.Get(obj_PlayButton).onClick += OnPlayClick;
    }

    void OnPlayClick(GameObject go)
    {
        ((WorldMapPopUp)FindObjectOfType(typeof(WorldMapPopUp))).SendMessage("LoadLevel", WorldMapPopUp.selectLevel);
    }
}
