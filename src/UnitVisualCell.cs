/*
 * Unit visual row: id and the unit visual name.
 */
using UnityEngine;

public class UnitVisualCell
{
	public int id;
	
	public string unitVisualName;
}
