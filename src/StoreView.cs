using UnityEngine;

/// <summary>
/// The currency store: one page per StoreType (storePages in enum order), one shown at a time.
/// </summary>
public class StoreView : MonoBehaviour
{
    public GameObject[] storePages;

    public void ChangeToStore(StoreType type)
    {
        for (int i = 0; i < this.storePages.Length; i++)
        {
            this.storePages[i].SetActive(i == (int) type);
        }
    }
}
