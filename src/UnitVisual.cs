using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manage units animation, move decals and buff visuals.
/// </summary>
public class UnitVisual : MonoBehaviour {
	public int typeID;
	public Unit unit = null;
	public IsoAnimation isoAnim = null;
	public List<MoveVisualInfo> moveModifiers;
	private IsoRenderer isoRenderer = null;
	private Dictionary<int, IsoRenderer> buffVfxDict = new Dictionary<int, IsoRenderer>();
	private List<Color> buffColorStack = new List<Color>();
	private string lastPlayedAnim = string.Empty; // Last Animation to be played;

	// Use this for initialization
	protected void Start () {
		isoAnim = GetComponent<IsoAnimation>();

		// Each decal prefab is cloned so every unit owns its own instance; an entry with a null
		// decal or zero mask is left with no decal, so neither Update nor OnDestroy touches the
		// shared prefab.
		foreach (MoveVisualInfo modifier in moveModifiers) {
			if (modifier.decalRender == null) {
				OutLog.Instance.LogError("Unit visual " + typeID + " have null decal object");
				continue;
			} 

			// A zero mask can never match a position, so cloning its decal would be wasted.
			if (modifier.showMask == 0) {
				OutLog.Instance.LogError("Unit visual " + typeID + " decal layer's show mask is 0. The decal will never show up");
				modifier.decalRender = null;
				continue;
			}

			GameObject go = (GameObject)Instantiate(modifier.decalRender.gameObject);
			modifier.decalRender = go.GetComponent<IsoRenderer>();
		}

		// Register to Buff event.
		unit.buffResolver.BuffAddedEvt += OnBuffAdded;
		unit.buffResolver.BuffRemovedEvt += OnBuffRemoved;

		isoRenderer = GetComponent<IsoRenderer>();
		if (isoRenderer == null) {
			OutLog.Instance.LogError("There's no iso render for this UnitVisual!");
		}

		// White is the base entry of the colour stack and is never removed, so Update can always
		// read the top.
		buffColorStack.Add(Color.white);
	}

	protected void Update () {
		if (unit == null) {
			return;
		}

		// update 3d slash unit visual unit
		Vector3 v3p = unit.Position;
		// The visual follows the logic unit every frame; the unit, not the transform, holds the
		// position.
		transform.position = v3p;
		transform.rotation = Quaternion.Euler(unit.Rotation);
		// Scale is copied only when the unit carries a Scale property, otherwise the prefab's
		// scale stays.
		if (unit.props.HaveProp(UnitProperty.Scale, false)) {
			transform.localScale = unit.Scale;
		}
		
		Vector2 v2 = new Vector2(v3p.x, v3p.z);
		bool decalShowed = false;
		
		// Change show decal and animation in every move VisualInfo
		foreach(MoveVisualInfo modifier in moveModifiers)
		{
			if (modifier.decalRender == null) {
				continue;
			}
			// Only the first modifier whose mask fits the current position shows its decal, so
			// list order sets priority.
			modifier.decalRender.enabled = (!decalShowed && PathFind.IsPositionValide(v2, modifier.showMask));
			
			// 显示碰撞框贴图
			if (modifier.decalRender.enabled) {
				// The decal is placed flat on the ground plane at the unit's x and z, turned by
				// the unit's yaw only.
				modifier.decalRender.transform.position = new Vector3(v3p.x, 0, v3p.z);
				modifier.decalRender.transform.up = Vector3.up;
				modifier.decalRender.transform.Rotate(new Vector3(0, unit.Rotation.y,0));
				decalShowed = true;
			}
		}
		
		string playingAnim;
		if (isoAnim != null && unit.props.HaveProp(UnitProperty.Animation, false)) {
			playingAnim = unit.Animation;

			if (unit.Animation == "walk") {
				// A walking unit takes the animation of the first modifier whose mask fits here,
				// the same pick as the decal.
				playingAnim = GetMoveAnim(v2);
			}

			// without this condition, we may call Play() everyframe to continually restart the animation.
			if (!isoAnim.IsPlaying(playingAnim) && lastPlayedAnim != playingAnim) {  
				isoAnim.Play(playingAnim, false);
			}
		}
		
		// The newest buff colour wins; with no colour buffs the white base entry is used.
		Color color = buffColorStack[buffColorStack.Count - 1];
		if (isoRenderer != null && isoRenderer.CurColor != color) {
			isoRenderer.CurColor = color;
		}
	}
	
	/// <summary>
	/// Falls back to the plain "walk" animation when no modifier mask fits the position.
	/// </summary>
	private string GetMoveAnim(Vector2 pos)
	{
		foreach(MoveVisualInfo mvInfo in moveModifiers)
		{
			if(PathFind.IsPositionValide(pos, mvInfo.showMask))
			{
				return mvInfo.animName;
			}
		}
		
		return "walk";
	}
	
	private void OnBuffAdded(BuffData buffData)
	{
		if (buffData.BuffVfx != string.Empty)
		{
			// The effect starts one unit above the unit's position and is parented to the visual
			// so it follows it.
			IsoRenderer renderer = VFXPlayer.Play(buffData.BuffVfx, unit.Position + Vector3.up, Quaternion.Euler(unit.Rotation), false);
			renderer.transform.parent = transform;
			// Adding the same buff ID twice throws here, because Dictionary.Add rejects duplicate
			// keys.
			buffVfxDict.Add(buffData.ID, renderer);
			
			BuffColor tempBuffColor = renderer.RenderObj.GetComponent<BuffColor>();
			if (tempBuffColor != null)
			{
				buffColorStack.Add(tempBuffColor.Color);
			}
		}
	}
	
	/// <summary>
	/// Removing a buff ID that was never shown is ignored.
	/// </summary>
	private void OnBuffRemoved(BuffData buffData)
	{
		if (buffVfxDict.ContainsKey(buffData.ID))
		{
			IsoRenderer renderer = buffVfxDict[buffData.ID];
			
			if (renderer != null && renderer.RenderObj != null)
			{
				renderer.RenderObj.GetComponent<ParticleAutoDestroy>().StopLooping();
				
				BuffColor tempBuffColor = renderer.RenderObj.GetComponent<BuffColor>();
				if (tempBuffColor != null)
				{
					// The last matching colour is removed, so two buffs with the same colour each
					// take off one entry.
					buffColorStack.RemoveAt(buffColorStack.FindLastIndex(x => {return x == tempBuffColor.Color;} ));
				}
			}
			
			buffVfxDict.Remove(buffData.ID);	
		}
	}
	
	/// <summary>
	/// Cloned decals are not children of this object, so they must be destroyed by hand.
	/// </summary>
	private void OnDestroy()
	{
		foreach(MoveVisualInfo info in moveModifiers)
		{
			if (info.decalRender != null) {
				Destroy(info.decalRender.gameObject);
			}
		}
	}
}
