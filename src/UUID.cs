using System;
using UnityEngine;

/// <summary>
/// The install id: made once, kept in PlayerPrefs, and part of every row signature.
/// </summary>
public class UUID
{
    private const string UUIDKey = "InstallUUID";

    public static string getUUID()
    {
        if (!PlayerPrefs.HasKey(UUIDKey))
            PlayerPrefs.SetString(UUIDKey, Guid.NewGuid().ToString("N"));
        return PlayerPrefs.GetString(UUIDKey);
    }
}
