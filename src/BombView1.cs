using UnityEngine;

/// <summary>
/// A pray screen view whose bomb picture PrayManager keeps a list of.
/// </summary>
public class BombView1 : MonoBehaviour
{
}
