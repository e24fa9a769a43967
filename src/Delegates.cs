/*
 * UnityEngine is imported so that Object and AssetBundle name the Unity types.
 */
using UnityEngine;

/// <summary>Callback types shared by the whole game.</summary>
public delegate void voidDelegate();
public delegate void intDelegate(int value);
public delegate void floatDelegate(float value);
public delegate void boolDelegate(bool value);
/// <summary>
/// Object here is UnityEngine.Object, unlike the C# object in objectStringDelegate.
/// </summary>
public delegate void objectDelegate(Object obj);
public delegate void objectStringDelegate(object obj, string str);
public delegate void assetBundleDelegate(AssetBundle assetBundle);
