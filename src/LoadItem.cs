/*
 * Bundles a load name and a parameter with a ParseAssert handler, which takes a WWW download and
 * that parameter.
 */
using UnityEngine;

public delegate void ParseAssert(WWW w, object param);

public struct LoadItem
{
	public string loadName;
    public object parseParams;
	public ParseAssert parseHandle;

    public LoadItem(string n,object p,ParseAssert par)
    {
        loadName = n;
        parseParams = p;
        parseHandle = par;
    }
}
