using UnityEngine;

/// <summary>
/// Scene singleton for the CLR key, which turns deletion mode on, or off when it is on.
/// </summary>
public class FMCDeletionSystem : MonoBehaviour, IFMCClickable
{
    public static FMCDeletionSystem Instance;

    private bool _awaitingDeletion = false;

    private void Awake()
    {
        Instance = this;
    }

    public void PerformClick()
    {
        SetAwaitingDeletion(!GetAwaitingDeletion());
    }

    public static bool GetAwaitingDeletion() => Instance._awaitingDeletion;

    public static void SetAwaitingDeletion(bool awaitingDeletion)
    {
        Instance._awaitingDeletion = awaitingDeletion;
        Debug.Log($"FMC deletion mode: {awaitingDeletion}.");
    }
}
