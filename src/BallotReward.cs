using UnityEngine;

/// <summary>
/// The reward spot of the gem ballot screen (BallotViewController.reward); the drawn rewards show
/// in the Reward1/Reward5 popups instead.
/// </summary>
public class BallotReward : MonoBehaviour
{
}
