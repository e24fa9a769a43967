/*
 * Holds a UI name and flag plus a GameObject hidden from the Inspector.
 */
using UnityEngine;

public class Tutorial_StepData : MonoBehaviour 
{
	public string uiName;
	public int uiFlag;
	
	[HideInInspector] public GameObject targetGO;
}
