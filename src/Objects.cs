/*
 * Caches scene UI controls and objects in static fields, each looked up by GameObject name when
 * the class is first used, so other scripts read these fields instead of searching the scene. All
 * fields are filled in that one initialization, so each named object must exist and be active at
 * that moment. GameObject.Find skips inactive objects, and GetComponent on its null result throws.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Not a MonoBehaviour and never attached to a GameObject; it holds only static references.
/// </summary>
public class Objects
{
    // オブジェクト
    public static GameObject Canvas = GameObject.Find("Canvas");
    // オプションUI
    public static Toggle ModeKONAMI = GameObject.Find("ToggleKONAMI").GetComponent<Toggle>();
    public static Toggle ModeGITALLER = GameObject.Find("ToggleGITALLER").GetComponent<Toggle>();
    /// <summary>
    /// LogView only locks and unlocks these mode and resolution toggles.
    /// </summary>
    public static Toggle Mode720p = GameObject.Find("Toggle720p").GetComponent<Toggle>();
    public static Toggle Mode1080p = GameObject.Find("Toggle1080p").GetComponent<Toggle>();
    public static Dropdown HsDropdown = GameObject.Find("HsDropdown").GetComponent<Dropdown>();
    /// <summary>
    /// Paired with HsFree: RestoreObjectInteractable enables this field only while HsFree is on,
    /// and the dropdown only while it is off.
    /// </summary>
    public static InputField HsInputField = GameObject.Find("HsInputField").GetComponent<InputField>();
    public static Toggle HsFree = GameObject.Find("ToggleFreeHS").GetComponent<Toggle>();
    public static Toggle Reverse = GameObject.Find("ToggleReverse").GetComponent<Toggle>();
    public static Toggle Lefty = GameObject.Find("ToggleLeft").GetComponent<Toggle>();
    public static Slider LineWidthSlider = GameObject.Find("LBoldSlider").GetComponent<Slider>();
    /// <summary>
    /// These value labels sit beside the sliders but are not locked together with them in LogView.
    /// </summary>
    public static Text TextLineWidthValue = GameObject.Find("TextLaserWidthValue").GetComponent<Text>();
    public static Slider NotesThickSlider = GameObject.Find("NotesThickSlider").GetComponent<Slider>();
    public static Text TextNotesThickValue = GameObject.Find("TextNotesThickValue").GetComponent<Text>();
    public static Toggle Simple = GameObject.Find("ToggleSimple").GetComponent<Toggle>();
    public static Button ButtonCounterReset = GameObject.Find("ButtonCounterReset").GetComponent<Button>();
    /// <summary>
    /// PickingMeter rewrites this every frame with the count of picks from the last second.
    /// </summary>
    public static Text TextPickPerSec = GameObject.Find("TextPickPerSec").GetComponent<Text>();
    /// <summary>
    /// One counter label per colour, matching the six SquareCounterBg objects below.
    /// </summary>
    public static Text TextCounterR = GameObject.Find("TextCounterR").GetComponent<Text>();
    public static Text TextCounterG = GameObject.Find("TextCounterG").GetComponent<Text>();
    public static Text TextCounterB = GameObject.Find("TextCounterB").GetComponent<Text>();
    public static Text TextCounterY = GameObject.Find("TextCounterY").GetComponent<Text>();
    public static Text TextCounterP = GameObject.Find("TextCounterP").GetComponent<Text>();
    public static Text TextCounterO = GameObject.Find("TextCounterO").GetComponent<Text>();
    public static Slider TransparencySlider = GameObject.Find("SliderTransparency").GetComponent<Slider>();
    public static Text TextTransparencyValue = GameObject.Find("TextTransparencyValue").GetComponent<Text>();
    public static Slider ProcessIntervalSlider = GameObject.Find("SliderProcessInterval").GetComponent<Slider>();
    public static Text TextProcessIntervalValue = GameObject.Find("TextProcessIntervalValue").GetComponent<Text>();
    public static Text TextMessage = GameObject.Find("TextMessage").GetComponent<Text>();
    public static GameObject BgForTransparency = GameObject.Find("BgForTransparency");
    public static GameObject BgForTransparency2 = GameObject.Find("BgForTransparency2");
    /// <summary>
    /// LogView switches this button's Text child between "LogView" and "CloseView".
    /// </summary>
    public static Button ButtonLogView = GameObject.Find("ButtonLogView").GetComponent<Button>();
    public static Toggle Record = GameObject.Find("ToggleRecord").GetComponent<Toggle>();
    /// <summary>
    /// Shows elapsed / total time while the log view is open, and is cleared when it closes.
    /// </summary>
    public static Text TextLogTime = GameObject.Find("TextLogTime").GetComponent<Text>();
    public static Text TextReplay = GameObject.Find("TextReplay").GetComponent<Text>();
    public static Button ButtonReplay = GameObject.Find("ButtonReplay").GetComponent<Button>();
    public static InputField IgnoreTimeInputField = GameObject.Find("IgnoreTime").GetComponent<InputField>();
    /// <summary>
    /// Same object as ButtonReplay, kept as a GameObject so LogView can hide and show it with
    /// SetActive. The cached reference still works after the object is deactivated, when Find could
    /// no longer locate it.
    /// </summary>
    public static GameObject ButtonReplayObj = GameObject.Find("ButtonReplay");
    // 直接ボタン押したかどうかを確認したいので、Imageに対応づける
    public static GameObject SquareCounterBgR = GameObject.Find("SquareCounterBgR");
    public static GameObject SquareCounterBgG = GameObject.Find("SquareCounterBgG");
    public static GameObject SquareCounterBgB = GameObject.Find("SquareCounterBgB");
    public static GameObject SquareCounterBgY = GameObject.Find("SquareCounterBgY");
    public static GameObject SquareCounterBgP = GameObject.Find("SquareCounterBgP");
    public static GameObject SquareCounterBgO = GameObject.Find("SquareCounterBgO");
    public static GameObject SquareButtonR = GameObject.Find("SquareButtonR");
    public static GameObject SquareButtonG = GameObject.Find("SquareButtonG");
    public static GameObject SquareButtonB = GameObject.Find("SquareButtonB");
    public static GameObject SquareButtonY = GameObject.Find("SquareButtonY");
    public static GameObject SquareButtonP = GameObject.Find("SquareButtonP");
    /// <summary>
    /// There are five SquareButton objects plus SquarePick, against six counter backgrounds.
    /// </summary>
    public static GameObject SquarePick = GameObject.Find("SquarePick");
}
