using UnityEngine;

/// <summary>
/// Drives the FMC's animations through their states.
/// </summary>
public class FMCAnimationController : MonoBehaviour
{
    public enum FMCAnimationState
    {
    }
}
