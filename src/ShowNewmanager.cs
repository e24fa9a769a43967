using UnityEngine;

/// <summary>
/// Keeps a "new" mark (shownews) for one kind of news, named by newsType.
/// </summary>
public class ShowNewmanager : MonoBehaviour
{
    public string newsType;
    public ShowNews shownews;

    public string ShowNewMag()
    {
        return newsType;
    }
}
