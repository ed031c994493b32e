// The host: does what the engine and the scene file would. It builds the scene and the prefabs,
// plugs in one pad, loads, then runs frames and takes commands from standard input (see README).
using System;
using System.Globalization;
using System.Linq;
using SharpDX.DirectInput;
using UnityEngine;
using UnityEngine.UI;

// 1. The scene.
new GameObject("Canvas");
// Creates one top-level object per space-separated name, each with the given component plus the
// Transform that the GameObject constructor always adds. A name can't hold a space, because the
// split would cut it in two.
void Make(Type type, string names)
{
    foreach (var name in names.Split(' ')) new GameObject(name, type);
}
Make(typeof(Toggle), "ToggleKONAMI ToggleGITALLER Toggle720p Toggle1080p ToggleFreeHS ToggleReverse ToggleLeft ToggleSimple ToggleRecord");
Make(typeof(Dropdown), "HsDropdown");
Make(typeof(InputField), "HsInputField IgnoreTime");
Make(typeof(Slider), "LBoldSlider NotesThickSlider SliderTransparency SliderProcessInterval");
Make(typeof(Text), "TextMessage TextLaserWidthValue TextNotesThickValue TextTransparencyValue TextProcessIntervalValue TextPickPerSec " +
    "TextCounterP TextCounterY TextCounterB TextCounterG TextCounterR TextCounterO TextLogTime TextReplay");
Make(typeof(Button), "ButtonCounterReset ButtonLogView ButtonReplay");
Make(typeof(SpriteRenderer), "BgForTransparency BgForTransparency2");
// Makes six counter backgrounds, one per letter of PYBGRO, and each also carries a Counter. The
// button squares below cover only the first five letters.
foreach (var lane in "PYBGRO") new GameObject("SquareCounterBg" + lane, typeof(SpriteRenderer), typeof(Counter));
foreach (var lane in "PYBGR") new GameObject("SquareButton" + lane, typeof(SpriteRenderer), typeof(GuitarButtonImage));
new GameObject("SquarePick", typeof(SpriteRenderer), typeof(GuitarPickImage));
// Each label is a child Text object named after its button plus Label, so show prints it as a text
// line of its own, for example text ButtonReplayLabel ▶.
foreach (var (button, label) in new[] { ("ButtonLogView", "LogView"), ("ButtonReplay", "▶") })
{
    var labelObject = new GameObject(button + "Label", typeof(Text));
    labelObject.GetComponent<Text>().text = label;
    labelObject.transform.parent = GameObject.Find(button).transform;
}
// All four scripts share one object. guitar keeps its Guitar component for the listeners wired
// below.
var guitar = new GameObject("Guitar", typeof(JoyStick), typeof(Guitar), typeof(LogReplay), typeof(PickingMeter)).GetComponent<Guitar>();

// 2. The prefabs.
Resources.Register(new GameObject("LineObjBase", typeof(SpriteRenderer), typeof(Line)));
// Register takes each prefab out of the scene, so Find and show never see it. Copies made with
// Instantiate keep its name, which is why show prints lines such as sprite NotesObjBase.
Resources.Register(new GameObject("NotesObjBase", typeof(SpriteRenderer), typeof(Notes)));
var logView = new GameObject("LogVIew", typeof(ScrollRect));
var scrollRect = logView.GetComponent<ScrollRect>();
scrollRect.content = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
scrollRect.verticalScrollbar = new GameObject("Scrollbar", typeof(Scrollbar)).GetComponent<Scrollbar>();
// The chained assignment parents the scrollbar and then the content under the view, taking both
// off the top level. As children they are copied along with the view, and each copy's ScrollRect
// then points at its own copies.
scrollRect.content.parent = scrollRect.verticalScrollbar.transform.parent = logView.transform;
Resources.Register(logView);
Resources.Register(new GameObject("LogObjBase", typeof(SpriteRenderer)));

// 3. The scene's starting values, then its wiring.
T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
// These values are set before any listener is added below. Each change still fires onValueChanged,
// but no Guitar handler runs yet.
Get<Toggle>("ToggleKONAMI").isOn = true;
Get<Toggle>("Toggle720p").isOn = true;
Get<Dropdown>("HsDropdown").value = 4;
Get<InputField>("HsInputField").text = "360";
Get<InputField>("HsInputField").interactable = false;
Get<Slider>("LBoldSlider").value = 50;
Get<Slider>("NotesThickSlider").value = 10;
Get<Toggle>("ToggleRecord").isOn = true;
Get<InputField>("IgnoreTime").text = "5";
Get<Slider>("SliderProcessInterval").value = 16;

// Every handler drops the event's value and only calls the Guitar method.
Get<Toggle>("ToggleKONAMI").onValueChanged.AddListener(_ => guitar.SetGuitar());
Get<Toggle>("Toggle1080p").onValueChanged.AddListener(_ => guitar.ChangeScreenMode());
Get<Dropdown>("HsDropdown").onValueChanged.AddListener(_ => guitar.ChangeHsDropdown());
Get<InputField>("HsInputField").onValueChanged.AddListener(_ => guitar.ChangeHighSpeedText());
Get<Toggle>("ToggleFreeHS").onValueChanged.AddListener(_ => guitar.ChangeFreeToggle());
Get<Toggle>("ToggleReverse").onValueChanged.AddListener(_ => guitar.SetNotesInfo());
Get<Toggle>("ToggleLeft").onValueChanged.AddListener(_ => guitar.SetNotesInfo());
Get<Slider>("LBoldSlider").onValueChanged.AddListener(_ => guitar.ChangeLineWidth());
Get<Slider>("NotesThickSlider").onValueChanged.AddListener(_ => guitar.ChangeNotesThick());
Get<Slider>("SliderTransparency").onValueChanged.AddListener(_ => guitar.ChangeTransparency());
Get<Slider>("SliderProcessInterval").onValueChanged.AddListener(_ => guitar.ChangeProcessInterval());
Get<Button>("ButtonCounterReset").onClick.AddListener(guitar.InitCounter);
Get<Button>("ButtonLogView").onClick.AddListener(guitar.ButtonLogView);
// Keeps each pair exclusive: switching one on switches the other off, which also fires that
// toggle's own handlers. Switching one off changes nothing else, and because only a real change
// fires, the two listeners can't loop.
foreach (var (one, other) in new[] { ("ToggleKONAMI", "ToggleGITALLER"), ("Toggle720p", "Toggle1080p") })
{
    Get<Toggle>(one).onValueChanged.AddListener(on => { if (on) Get<Toggle>(other).isOn = false; });
    Get<Toggle>(other).onValueChanged.AddListener(on => { if (on) Get<Toggle>(one).isOn = false; });
}

// 4. Plug in a pad, load, and take commands.
var pad = new Pad(DeviceType.Gamepad);
pad.Plug();
Engine.Load(typeof(Guitar).Assembly);

string Number(float value) => (Math.Round(value, 3) + 0.0).ToString("0.###", CultureInfo.InvariantCulture);
float Parse(string text) => float.Parse(text, CultureInfo.InvariantCulture);

string line;
// Reads until end of input or quit; either way, Engine.Quit runs after the loop.
while ((line = Console.ReadLine()) != null)
{
    // A blank line splits to no words, which leaves command null, and the switch ignores it.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var command = words.FirstOrDefault();
    if (command == "quit") break;
    // A bad number or a missing argument throws. The error goes to standard error, and the next
    // line is still read.
    try
    {
        switch (command)
        {
            case null:
                break;
            case "plug":
                pad.Plug();
                break;
            case "unplug":
                pad.Unplug();
                break;
            case "press":
            case "release":
                // Each following word is a button index from 0 to 127. press sets all of them and
                // release clears them.
                foreach (var button in words.Skip(1)) pad.Buttons[int.Parse(button)] = command == "press";
                break;
            case "frames":
                for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame();
                break;
            case "set":
            case "click":
                // The name is the second word and the value is the rest of the line, so an input
                // field can take text with spaces. TrimStart stops a leading space from shifting
                // those parts.
                var name = words.ElementAtOrDefault(1);
                var control = name == null ? null : GameObject.Find(name)?.GetComponent<Selectable>();
                var value = line.TrimStart().Split(' ', 3).ElementAtOrDefault(2) ?? "";
                // Refuses, in this order, a missing control, one that is inactive itself or under
                // an inactive parent, and one that isn't interactable. Code that sets a control
                // directly skips all three checks, and a toggle is on only for the exact word on.
                if (control == null) Console.WriteLine($"refused: no control named {name}");
                else if (!control.gameObject.activeInHierarchy) Console.WriteLine($"refused: {name} is not active");
                else if (!control.interactable) Console.WriteLine($"refused: {name} is locked");
                else if (command == "click" && control is Button button) button.onClick.Invoke();
                else if (command == "set" && control is Toggle toggle) toggle.isOn = value == "on";
                else if (command == "set" && control is Slider slider) slider.value = Parse(value);
                else if (command == "set" && control is Dropdown dropdown) dropdown.value = int.Parse(value);
                else if (command == "set" && control is InputField field) field.text = value;
                else if (command == "set" && control is Scrollbar scrollbar) scrollbar.value = Parse(value);
                else Console.WriteLine($"refused: {name} can't take {command}");
                break;
            case "show":
                Console.WriteLine($"screen {Screen.width}x{Screen.height} fps {Application.targetFrameRate} time {Number(Time.time)}");
                // Walks only active objects, in scene order and depth first. One object can print
                // a text line, a control line and a sprite line.
                foreach (var go in Engine.Scene().Where(go => go.activeInHierarchy))
                {
                    var text = go.GetComponent<Text>();
                    if (text != null && text.enabled) Console.WriteLine($"text {go.name} {text.text}");
                    var selectable = go.GetComponent<Selectable>();
                    // A non-selectable gives null and prints no control line. A Button gives an
                    // empty string, so it prints just its name, for example control
                    // ButtonCounterReset.
                    var shown = selectable switch
                    {
                        null => null,
                        Toggle t => t.isOn ? " on" : " off",
                        Slider s => " " + Number(s.value),
                        Dropdown d => " " + d.value,
                        InputField f => " " + f.text,
                        Scrollbar b => " " + Number(b.value),
                        _ => "",
                    };
                    if (shown != null) Console.WriteLine($"control {go.name}{shown}{(selectable.interactable ? "" : " (locked)")}");
                    var sprite = go.GetComponent<SpriteRenderer>();
                    if (sprite == null) continue;
                    // Prints the world position, the local scale and the renderer's color in red,
                    // green, blue, alpha order.
                    var (position, scale, color) = (go.transform.position, go.transform.localScale, sprite.color);
                    Console.WriteLine($"sprite {go.name} x {Number(position.x)} y {Number(position.y)} w {Number(scale.x)} h {Number(scale.y)} " +
                        $"color {Number(color.r)} {Number(color.g)} {Number(color.b)} {Number(color.a)}");
                }
                break;
            default:
                Console.WriteLine($"unknown command: {command}");
                break;
        }
    }
    catch (Exception e)
    {
        Console.Error.WriteLine(e);
    }
}
Engine.Quit();
