/// <summary>
/// How a moving unit looks where its position fits showMask: the decal under it and its walk animation.
/// </summary>
[System.Serializable]
public class MoveVisualInfo {
	public IsoRenderer decalRender;
	public int showMask;
	public string animName;
}
