using UnityEngine;

/// <summary>
/// The "new" mark on a button: RefreshNewPoint shows it again when something new came.
/// </summary>
public class ShowNews : MonoBehaviour
{
    public GameObject newPoint;

    public void RefreshNewPoint()
    {
        newPoint.SetActive(true);
    }
}
