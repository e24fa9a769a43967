/*
 * Marks the first launch on a device. When the PlayerPrefs key held in Install is absent,
 * LaunchGame creates a GameObject that survives scene loads and then stores the key, so later
 * launches skip this block.
 */
using UnityEngine;

public class AdxAnalyticsManager : MonoBehaviour
{
    private AdxAnalyticsManager() { }
    public static readonly AdxAnalyticsManager Instance = new AdxAnalyticsManager();
    private string Install = "InstallForAdx";

    public void LaunchGame()
    {
        if ( !PlayerPrefs.HasKey( Install ) )
        {
            // create a new global object to use as a first run flag
		    var firstRunObject = new GameObject( "FirstRunInstalled" );

            // Without this call the marker object would be destroyed on the next scene load.
            DontDestroyOnLoad( firstRunObject );

          
            PlayerPrefs.SetInt( Install , 2 );
        }
    }

    public void Tutorial_complete()
    {
    }

    public void Purchase(string dollar, string CurrencyCode)
    {
    }

}
