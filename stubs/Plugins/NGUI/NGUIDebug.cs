// Stand-in for NGUI: replaces NGUIDebug, NGUI's on-screen log. Here it prints with Debug.Log.
using UnityEngine;

public class NGUIDebug : MonoBehaviour
{
	/// <summary>Prints the values joined by ", ".</summary>
	public static void Log(params object[] objs)
	{
		string text = "";
		if (objs != null)
		{
			for (int i = 0; i < objs.Length; ++i)
				text += (i == 0 ? "" : ", ") + (objs[i] == null ? "null" : objs[i].ToString());
		}
		Debug.Log(text);
	}
}
