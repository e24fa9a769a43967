/*
 * Two serializable records: an equipment entry keyed by eid, and a fragment that carries its own
 * id and an eid.
 */
using UnityEngine;
using System;

[Serializable]
public class EquipMentTableCell  {
	
	public int eid;
	
	public string EquipName;
	
	public string SpriteName;
	
	public string AtlasName;
}
[Serializable]
public class Fragment
{
	public int fragmentid;
	
	public int eid;

    public string FragmentName;

    public string SpriteName;

    public string AtlasName;
}
