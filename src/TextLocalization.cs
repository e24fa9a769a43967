/*
 * Looks up key with Localization.Get and fills its {0}-style placeholders from elements.
 */
using UnityEngine;

public class TextLocalization {
	public TextLocalization()
	{

	}
    
	public static string GetText( string key, params object[] elements)
	{
		return string.Format( Localization.Get(key), elements);
	}
}
