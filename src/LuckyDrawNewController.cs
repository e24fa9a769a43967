/*
 * Toggles two "new" marker objects for a key color based on how many keys are owned.
 */
using UnityEngine;

public class LuckyDrawNewController : MonoBehaviour
{
    public GameObject silver_new1;
    public GameObject silver_new2;
    public GameObject gold_new1;
    public GameObject gold_new2;

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Id 0x7d1 drives the silver pair and any other id the gold pair; one key or more shows the
    /// first marker, nine or more the second, e.g. 5 shows only the first, 0 hides both, 12 shows
    /// both.
    /// </summary>
    public void DrawNewController(int drawname, int drawnum)
    {
        if (drawname == 0x7d1)
        {
            if (drawnum >= 1)
            {
                this.silver_new1.SetActive(true);
            }
            else
            {
                this.silver_new1.SetActive(false);
            }
            if (drawnum >= 9)
            {
                this.silver_new2.SetActive(true);
            }
            else
            {
                this.silver_new2.SetActive(false);
            }
        }
        else
        {
            if (drawnum >= 1)
            {
                this.gold_new1.SetActive(true);
            }
            else
            {
                this.gold_new1.SetActive(false);
            }
            if (drawnum >= 9)
            {
                this.gold_new2.SetActive(true);
            }
            else
            {
                this.gold_new2.SetActive(false);
            }
        }
    }
}
