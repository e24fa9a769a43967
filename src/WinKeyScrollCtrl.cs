using UnityEngine;

/// <summary>
/// Shows a key or scroll reward icon by starting its alpha, position, scale and rotation tweens or,
/// for an icon already held, by tinting it white and showing the got mark without animation.
/// </summary>
public class WinKeyScrollCtrl : MonoBehaviour
{
    public UISprite spriteIcon;
    public UISprite spriteGot;


    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.J))
            ShowIcon();
    }

    public void ShowIcon()
    {
        spriteIcon.GetComponent<TweenAlpha>().enabled = true;
        spriteIcon.GetComponent<TweenPosition>().enabled = true;
        spriteIcon.GetComponent<TweenScale>().enabled = true;
        spriteIcon.GetComponent<TweenRotation>().enabled = true;
    }

    public void ShowGotIcon()
    {
        spriteIcon.color = Color.white;
        spriteGot.enabled = true;
    }
}
