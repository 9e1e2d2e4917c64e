/*
 * Lets a component report its FMC animation state and react when the animation proceeds to a
 * state.
 */
using UnityEngine;

public interface IRequireFMCAnimationState
{
    FMCAnimationController.FMCAnimationState GetFMCAnimationState();
    void OnProceedToFMCAnimationListener(FMCAnimationController.FMCAnimationState state);
}
