/*
 * Sends a message to NGUIDebug only while the static useDebug_NGUI switch, off by default, is set.
 */
using UnityEngine;

public class MKDebug
{
	public static bool useDebug_NGUI = false;

	public static void LogNGUI (string s)
	{
		if (useDebug_NGUI) {
			NGUIDebug.Log (s);
		}
	}
}
