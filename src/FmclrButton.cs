using System;
using Code.AMFMC_Code.FMC.FMC_Code.Core.Generic__FMC_;
using UnityEngine;

/// <summary>
/// A line-select key beside the FMC screen; a click is raised to every listener with the key.
/// </summary>
public class FmclrButton : MonoBehaviour, IFMCClickable
{
    public enum FmclrSide { L1, L2, L3, L4, L5, L6, R1, R2, R3, R4, R5, R6 }

    /// <summary>
    /// The six F-PLN lines, then the INIT page's FROM/TO field.
    /// </summary>
    public enum FmcFunc { FP1, FP2, FP3, FP4, FP5, FP6, FROM_TO }

    public static event Action<FmclrButton> OnFMCLRClicked;

    public FmclrSide fMclrSide;

    [SerializeField] private FMCScreenUIElement _reader;

    public FmclrSide GetFmclrid() => fMclrSide;

    public FMCScreenUIElement GetReader() => _reader;

    public void PerformClick()
    {
        Debug.Log($"Clicked FMC line-select key {fMclrSide}.");
        OnFMCLRClicked?.Invoke(this);
    }
}
