/*
 * Builds the FMC cockpit without a running engine. The constructor creates each script object,
 * sets its private serialized fields by reflection, and adds it to one list. It then sends Awake
 * and then Start to every script in list order, so each singleton's Instance is set before any
 * Start subscribes to events. Frame sends Update to the same list, and Destroy sends OnDestroy.
 * FMCInputManager is added before FMCInitializerSystem, so its handler for line-select clicks is
 * subscribed first and runs first.
 */
using System.Collections.Generic;
using System.Reflection;
using Code.AMFMC_Code.AM320.General;
using Code.AMFMC_Code.FMC.FMC_Code.Core.Generic__FMC_;
using TMPro;
using UnityEngine;

/// <summary>
/// The cockpit scene, doing Unity's part: it builds the scripts' objects, fills their serialized
/// fields, and sends Awake, Start, Update each frame and OnDestroy.
/// </summary>
public class CockpitScene
{
    /// <summary>
    /// Index i is given data channel (FmcFunc)i: 0 to 5 are FP1 to FP6 and 6 is FROM_TO. The
    /// renderer receives this same array before its elements exist, so the elements set in the loop
    /// below are the ones it reads.
    /// </summary>
    public readonly FMCScreenUIElement[] Readers = new FMCScreenUIElement[7];
    /// <summary>
    /// Holds one key per reader side, plus R2, which has no reader.
    /// </summary>
    public readonly Dictionary<FmclrButton.FmclrSide, FmclrButton> Keys = new Dictionary<FmclrButton.FmclrSide, FmclrButton>();
    public readonly FMCRoutingSystem Routing = new FMCRoutingSystem();
    public readonly Camera ViewCamera = new Camera();
    /// <summary>
    /// Holds one transform per view field, in the order of anchorFields.
    /// </summary>
    public readonly Transform[] Anchors = new Transform[10];
    public readonly AircraftViews Views = new AircraftViews();
    public readonly TextMeshProUGUI Sheet = new TextMeshProUGUI();

    /// <summary>
    /// Scripts receive every message in the order of this list.
    /// </summary>
    private readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();

    public CockpitScene()
    {
        var flightData = new GlobalFlightData();
        Fill(flightData, "FPSheetUIText", Sheet);
        var renderer = new FMCScreenRenderer();
        Fill(renderer, "_buttonUIReaders", Readers);
        _behaviours.AddRange(new MonoBehaviour[] { flightData, new FMCController(), renderer });

        for (int i = 0; i < Readers.Length; i++)
        {
            // L1-L6 show the six F-PLN lines, R1 the INIT page's FROM/TO.
            var side = i < 6 ? (FmclrButton.FmclrSide)i : FmclrButton.FmclrSide.R1;
            Readers[i] = new FMCScreenUIElement { ButtonLRSide = side };
            // For i = 6 the cast gives FROM_TO, which pairs the R1 line with the FROM/TO channel.
            Fill(Readers[i], "_dataChannel", (FmclrButton.FmcFunc)i);
            Keys[side] = new FmclrButton { fMclrSide = side };
            Fill(Keys[side], "_reader", Readers[i]);
            _behaviours.AddRange(new MonoBehaviour[] { Readers[i], Keys[side] });
        }
        // R2 is the INIT REQUEST key. Its _reader stays unset, and it is added to the script list
        // below rather than in the loop.
        Keys[FmclrButton.FmclrSide.R2] = new FmclrButton { fMclrSide = FmclrButton.FmclrSide.R2 };

        string[] anchorFields = { "_cockpitViewTrans", "_FcuCameraTrans", "_FmcCameraTrans", "_EngineLeftViewTransform", "_EngineRightViewTransform", "_WingForwardLeftCameraPos", "_WingAftLeftCameraPos", "_externalLookAt1", "_landingGearFwd", "_landingGearAft" };
        for (int i = 0; i < Anchors.Length; i++)
        {
            // For i = 0 the position is (1, 0, -9) and the angles are (10, 20, 0). For i = 9 they
            // are (10, 0, 9) and (10, 200, 0).
            Anchors[i] = new Transform { position = new Vector3(i + 1, i % 3, 2 * i - 9), localEulerAngles = new Vector3(10f, 20f * (i + 1), 0f) };
            Fill(Views, anchorFields[i], Anchors[i]);
        }
        Fill(Views, "_cam", ViewCamera);

        _behaviours.AddRange(new MonoBehaviour[] { Keys[FmclrButton.FmclrSide.R2], new FMCInputManager(), new FMCDeletionSystem(), new FMCInitializerSystem(), Routing, Views, Sheet });
        Send("Awake");
        Send("Start");
    }

    /// <summary>
    /// Sets a serialized field, as Unity does from the scene.
    /// </summary>
    private static void Fill(object target, string field, object value)
    {
        // Only non-public instance fields declared on the object's own type are searched. An
        // unknown name gives a null FieldInfo, and then the call throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    private void Send(string message)
    {
        foreach (var behaviour in _behaviours)
        {
            // Only non-public instance methods are found. A script without the method is skipped
            // through the null-conditional call.
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }
    }

    /// <summary>
    /// One frame of 1/60 s with the given keys gone down in it.
    /// </summary>
    public void Frame(params KeyCode[] keys)
    {
        Input.SetKeysDown(keys);
        Time.deltaTime = 1f / 60f;
        Send("Update");
        // Keys are cleared after Update, so each key counts as down for exactly one frame.
        Input.SetKeysDown();
    }

    public void Destroy()
    {
        Send("OnDestroy");
    }
}
