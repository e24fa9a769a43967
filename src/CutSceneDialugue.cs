using UnityEngine;

/// <summary>
/// One panel of a cutscene: the sprites it draws from the cutscene atlas.
/// </summary>
public class CutSceneDialugue : MonoBehaviour
{
    public UISprite[] cutSceneSprites;
}
