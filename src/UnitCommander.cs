/*
 * Turns screen taps into unit selection and commands. A tap on a unit selects it. A tap elsewhere
 * sends either the pending point-targeted skill or the selected unit's move command to that spot.
 * Selection and the pending skill are static, so other code can read or clear them. A selection
 * marker, and for towers a range marker, follow the selected unit each frame, and
 * OnWaitPointCmdExecute reports whether a pending skill was actually used.
 */
using UnityEngine;

/// <summary>
/// Handle what happened when player click on screen:
///  * if click on a Unit, select that Unit then draw the range.
///  * if click on the land, try to use the move command skill of selected Unit.
/// </summary>
public class UnitCommander : MonoBehaviour {
	public delegate void onWaitPointDelegate(bool sure);
	/// <summary>
	/// Invoked with true when the pending point skill was cast, and with false when the selected
	/// unit's state prevented it.
	/// </summary>
	public static onWaitPointDelegate OnWaitPointCmdExecute;

	public Transform PickedDecal;
	public Transform RangeDecal;
	public static Unit Selection = null;
	/// <summary>
	/// Skill awaiting a target point; while it is set, tapping another unit does not change the
	/// selection.
	/// </summary>
	public static Skill WaitPointCmd = null;
	public LayerMask pickLayers = new LayerMask();
	public string pickVfxName = string.Empty;
	public string pickInvalidName = string.Empty;
	public static bool skiiActive = false;

	public static void CancelSelection() {
		Selection = null;
		WaitPointCmd = null;
	}
	
	private void Start () {
		// Replaces the prefab references with scene instances, so these fields must hold prefabs
		// before Start runs.
		PickedDecal = (Transform) Instantiate(PickedDecal);
		RangeDecal = (Transform) Instantiate(RangeDecal);
		
		Selection = null;
	}
	
	private void Update () {
		if (GameManager.Instance.isPreLoading) {
			return;
		}
		
		UpdateSelectionUI();
		UpdateRangeUI();
		
		if (Selection != null && Selection.NeedDestroy()) {
			CancelSelection();
		}
		
		if (!TouchInput.Tapped) {
			return;
		}
		
		if (InGameUIManager.IsPosOnUI(TouchInput.TapPosition)) {
			return;
		}
		
		Vector3 tapPos = TouchInput.TapPosition;
		Ray ray = Camera.main.ScreenPointToRay(tapPos);
		RaycastHit rayHitInfo;
		Unit clickedUnit = null;
		// A hit on the unit that is already selected, or any hit while a point skill is pending,
		// falls through to the targeting code below.
		if (Physics.Raycast(ray, out rayHitInfo, 10000f, pickLayers.value)) {
			clickedUnit = UnitManager.FindUnitOfCollider(rayHitInfo.collider);
			if (clickedUnit != Selection && WaitPointCmd == null) {
				CancelSelection();
				// clickedUnit is null when the collider belongs to no registered visual, which
				// leaves nothing selected.
				Selection = clickedUnit;
				if (Selection != null && Selection.ID == 25) {
					skiiActive = true;
				} else {
					skiiActive = false;
				}
				// clicked on Unit, so not to do the move command.
				return;
			}
		}
		 
		if (Selection != null && Selection.NeedDestroy()) {
			Selection = null;
		}

		// Any Unit is selected.
		if (Selection != null) {
		    // get mouse position and convert it to iso position
		    Vector3 v3 = ray.origin - this.transform.position;
			v3 = IsoUtility.VecIsoTo3D(v3);
			
			Vector3 isoPos;
			if (WaitPointCmd != null) {
				// A NavMask of 0 means the unit has no navigation restriction; otherwise the
				// tapped ground point must be valid for its mask.
				if (Selection.NavMask == 0 || PathFind.IsPositionValide(new Vector2(v3.x, v3.z), Selection.NavMask)) { 
					if (Selection.LogicState != "swing" && Selection.LogicState != "stunned" && Selection.LogicState != "frozen") {
						Unit hitUnit = null;
						// When the tap lands on a unit, the target is pulled to 2.4 units from
						// that unit toward the tap. With the unit at (0,0,0) and the tap at
						// (1,0,0), the aim point is (101,0,0) and MoveTowards stops at (2.4,0,0).
						// Scaling by 100 keeps the aim point beyond 2.4 even for taps close to the
						// unit.
						if (Physics.Raycast(ray, out rayHitInfo, 10000f, pickLayers.value) && (hitUnit = UnitManager.FindUnitOfCollider(rayHitInfo.collider)) != null) {
							isoPos = hitUnit.Position;
							
							Vector3 outPosVec3 = Vector3.zero;
							Vector3 extendVec3 = (v3 - isoPos) * 100;
							outPosVec3 = Vector3.MoveTowards(isoPos, v3 + extendVec3, 2.4f);
							
							Selection.skillCaster.UseCmd(WaitPointCmd, outPosVec3);
						} else {
							Selection.skillCaster.UseCmd(WaitPointCmd, v3);
						}
						
						OnWaitPointCmdExecute(true);
					} else {
						OnWaitPointCmdExecute(false);
					}
					
					// Cleared after the attempt even when the unit's state blocked the cast; only
					// an invalid ground point keeps the skill pending.
					WaitPointCmd = null;
					
					VFXPlayer.Play(pickVfxName, v3, Quaternion.identity, true);
				} else  {
					VFXPlayer.Play(pickInvalidName, v3, Quaternion.identity, true);
				}

				return;
			}
			
			Skill moveCmd = Selection.skillCaster.GetMoveCmd();
			// A unit with no move command cannot be directed, so it is deselected.
			if (moveCmd == null) {
				CancelSelection();

				return;
			}

			if (Selection.NavMask == 0 || PathFind.IsPositionValide(new Vector2(v3.x, v3.z), Selection.NavMask)) {
				Selection.skillCaster.UseCmd(moveCmd, v3);
				VFXPlayer.Play(pickVfxName, v3, Quaternion.identity, true);
			}  else {
				VFXPlayer.Play(pickInvalidName, v3, Quaternion.identity, true);
			}
		}		
	}

	private void UpdateSelectionUI() {
        if (Selection == null) {
			PickedDecal.gameObject.SetActive(false);
			return;        
        }  
		
		PickedDecal.gameObject.SetActive(true);
		PickedDecal.position = Selection.Position;
		PickedDecal.up = Vector3.up;
	}
	
	private void UpdateRangeUI() {
		if (Selection == null || !(Selection is Tower)) {
			RangeDecal.gameObject.SetActive(false);
			return;
		}
		
		RangeDecal.gameObject.SetActive(true);
		RangeDecal.position = Selection.Position;
		RangeDecal.up = Vector3.up;
		Tower tower = Selection as Tower;
		// The tower's special skill for its current level names the unit type it spawns, and that
		// type's Range sets the decal's x and y scale; for example, range 3 gives a scale of (3,
		// 3, 1).
		Skill towerSkill = tower.skillCaster.specialSkills[tower.level];
		Props unitProps = UnitManager.GetOrigProps(towerSkill.props.GetProp<int>(UnitProperty.SpawnUnit, false));
		float range = unitProps.GetProp<float>(UnitProperty.Range, false);
		RangeDecal.localScale = new Vector3(range, range, 1);
	}
}
