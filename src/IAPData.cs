/*
 * Holds a purchase item's id and count as plain public fields.
 */
using UnityEngine;

public class IAPData
{
	public int id;
	public int count;

	public IAPData ()
	{
	}
}
