using System;
using UnityEngine;

/// <summary>
/// Scene singleton that turns a line-select key click with text in the scratchpad into an input,
/// raised with the current input flow.
/// </summary>
public class FMCInputManager : MonoBehaviour
{
    public enum InputFlow { NONE, WAYPOINT }

    public static FMCInputManager Instance;

    public static event Action<string, FmclrButton.FmclrSide, InputFlow> OnFMCLRInput;

    private InputFlow _inputFlow = InputFlow.NONE;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        FmclrButton.OnFMCLRClicked += OnFMCLRClickedListener;
    }

    private void OnDestroy()
    {
        FmclrButton.OnFMCLRClicked -= OnFMCLRClickedListener;
    }

    public static InputFlow GetInputFlow() => Instance._inputFlow;

    public static void SetInputFlow(InputFlow flow)
    {
        Instance._inputFlow = flow;
    }

    private void OnFMCLRClickedListener(FmclrButton clickedLr)
    {
        var keypadText = FMCScreenRenderer.Instance.GetKeypadText();
        if (!string.IsNullOrEmpty(keypadText))
        {
            Debug.Log($"FMC input ({keypadText}) on {clickedLr.GetFmclrid()}.");
            OnFMCLRInput?.Invoke(keypadText, clickedLr.GetFmclrid(), GetInputFlow());
        }
    }
}
