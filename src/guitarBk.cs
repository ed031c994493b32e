/*
 * Turns guitar-controller input into pooled line and note objects, counts picks per lane, and can
 * record timing logs. Start builds 1000 inactive Line and 1000 Notes objects, then loads config
 * and pushes the UI settings into the shared Properties values. Each Update, unless log view mode
 * is on, compares joystick buttons with Status.Push and Status.Pick to find presses and releases.
 * Fret presses start a free Line and releases end it; a pick press places Notes for the held frets
 * through DrawNotes. Log timestamps come from GetFixedLogTime, which removes idle time beyond an
 * ignore threshold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class guitarBk : MonoBehaviour
{
    /// <summary>
    /// The Line currently drawing for each of the five frets, kept so that the release can end the
    /// same object.
    /// </summary>
    private Line[] _lineObjects = new Line[5];
    private List<Line> _listLines = new List<Line>();
    private List<Notes> _listNotes = new List<Notes>();

    /// <summary>
    /// Joystick button indices: entries 0-4 are the frets and entries 5 and 6 are the two pick
    /// inputs. They are set by SetGuitar, which Start calls before any Update reads them.
    /// </summary>
    private int[] _buttons;
    private const int MAX_OBJ = 1000;

    /// <summary>
    /// Zero means nothing has been logged yet, and GetFixedLogTime then skips loss accumulation;
    /// _lossTime is the total idle time removed from logged times.
    /// </summary>
    private float _lastLogTime;
    private float _lossTime;
    private float _ignoreTime = 5;

    // counter
    private Text[] _counterList = new Text[6];
    /// <summary>
    /// Index 0-4 is a lane and index 5 is the simple or open-note lane.
    /// </summary>
    private Counter[] _counterBgList = new Counter[6];

    void Start()
    {
        // The pools must exist before Update or DrawNotes scan them.
        PrepareObject();
        LogView.InitPlayLog();

        InitCounter();

        // The Set and Change calls follow Config.Load, so they apply whatever state the controls
        // have after loading.
        Config.Load();

        SetGuitar();
        SetNotesInfo();
        ChangeHighSpeedText();
        ChangeLineWidth();
        ChangeNotesThick();
        ChangeTransparency();
        ChangeProcessInterval();
    }

    void Update()
    {
        if (!LogView.LogViewMode)
        {
            // ライン
            for (int i = 0; i < 5; i++)
            {
                // 押された
                if (!Status.Push[i] && JoyStick.State.Buttons[_buttons[i]])
                {
                    Status.Push[i] = true;

                    // 空いているオブジェクトを探して初期化
                    for (int ob = 0; ob < MAX_OBJ; ob++)
                    {
                        if (!_listLines[ob].gameObject.activeSelf)
                        {
                            _listLines[ob].Initialize(i);
                            _lineObjects[i] = _listLines[ob];

                            if (Objects.Record.isOn)
                            {
                                // This lane is passed as ignoreIndex because Status.Push[i] was
                                // already set true above and would otherwise always count as
                                // another fret being held.
                                LogView.LineLog[i].Add(GetFixedLogTime(i));
                            }
                            break;
                        }
                    }
                }
                // 離された
                else if (Status.Push[i] && !JoyStick.State.Buttons[_buttons[i]])
                {
                    Status.Push[i] = false;

                    // 描画終了
                    _lineObjects[i].Release();

                    if (Objects.Record.isOn)
                    {
                        // 離された時のログ
                        LogView.LineLog[i].Add(Time.time - _lossTime);
                    }
                    _lastLogTime = Time.time;
                }
            }

            // ノーマルとシンプル
            for (int i = 0; i < 2; i++)
            {
                // ノーマルが押された
                if (!Status.Pick[i] && JoyStick.State.Buttons[_buttons[i + 5]])
                {
                    Status.Pick[i] = true;

                    DrawNotes(i);
                    // After a pick press the rest of the loop waits for the next frame, so the
                    // other pick's release is checked one frame later.
                    return;
                }
                // ノーマルが離された
                else if (Status.Pick[i] && !JoyStick.State.Buttons[_buttons[i + 5]])
                {
                    Status.Pick[i] = false;
                }
            }
        }
    }

    private void DrawNotes(int mode)
    {
        // In simple mode one note goes to lane 5 whatever frets are held. If no free note exists,
        // execution falls through to the normal path below.
        if (Objects.Simple.isOn)
        {
            for (int ob = 0; ob < MAX_OBJ; ob++)
            {
                if (!_listNotes[ob].gameObject.activeSelf)
                {
                    // みんな
                    _listNotes[ob].Initialize(mode == 1, 5);

                    CountUp(5);

                    if (Objects.Record.isOn)
                    {
                        LogView.NotesLog[mode, 5].Add(GetFixedLogTime(-1));
                    }
                    return;
                }
            }
        }

        // normal
        Status.Push[5] = true;

        for (int i = 0; i < 6; i++)
		{
            if (Status.Push[i])
            {
                // 空いているオブジェクトを探して初期化
                for (int ob = 0; ob < MAX_OBJ; ob++)
                {
                    if (!_listNotes[ob].gameObject.activeSelf)
                    {
                        _listNotes[ob].Initialize(mode == 1, i);

                        Status.Push[5] = false;

                        CountUp(i);

                        if (Objects.Record.isOn)
                        {
                            LogView.NotesLog[mode, i].Add(GetFixedLogTime(-1));
                        }
                        break;
                    }
                }
            }
		}
    }

    /// <summary>
    /// オブジェクトの生成と管理リストに追加
    /// </summary>
    private void PrepareObject()
    {
        // 最大数だけ生成して、リストに追加
        for (int ob = 0; ob < MAX_OBJ; ob++)
        {
            // ライン
            Line lineScript = Instantiate(Prefabs.LineObjectBasePrefab).GetComponent<Line>();
            // Parented and deactivated, so each object waits in the pool until Initialize is
            // called on it.
            lineScript.transform.parent = this.transform;
            lineScript.gameObject.SetActive(false);
            _listLines.Add(lineScript);

            // 音符
            Notes notesScript = Instantiate(Prefabs.NotesObjectBasePrefab).GetComponent<Notes>();
            notesScript.transform.parent = this.transform;
            notesScript.gameObject.SetActive(false);
            _listNotes.Add(notesScript);
        }
    }

    /// <summary>
    /// When no other fret is held, a gap longer than the ignore time is cut down to that time. For
    /// example, last log at 10, now 18 and ignore 5 add 3 to _lossTime. If the field does not
    /// parse, _ignoreTime becomes 0 and nothing is added on that call.
    /// </summary>
    private float GetFixedLogTime(int ignoreIndex)
    {
        bool isPushing = false;
        for (int i = 0; i < 5; i++)
        {
            if (i != ignoreIndex && Status.Push[i])
            {
                isPushing = true;
                break;
            }
        }

        if (!isPushing && float.TryParse(Objects.IgnoreTimeInputField.text, out _ignoreTime) && _lastLogTime != 0)
        {
            if (Time.time - _lastLogTime > _ignoreTime)
            {
                _lossTime += Time.time - _lastLogTime - _ignoreTime;
            }
        }
        _lastLogTime = Time.time;
        return Time.time - _lossTime;
    }

    public void ButtonLogView()
    {
        // Every pooled object is hidden before switching to the log view.
        FlushGameObject();
        LogView.ButtonLogView();
    }

    private void FlushGameObject()
    {
        _listLines.ForEach(line => line.gameObject.SetActive(false));
        _listNotes.ForEach(notes => notes.gameObject.SetActive(false));
    }

    /// <summary>
    /// SetNotesInfo runs before ChangeLineWidth because the line width depends on the NotesBold it
    /// sets.
    /// </summary>
    public void ChangeScreenMode()
    {
        ChangeHsDropdown();
        SetNotesInfo();
        ChangeLineWidth();
    }
    
    #region config
    /// <summary>
    /// GITALLERかKONAMIプレイヤーか
    /// </summary>
    public void SetGuitar()
    {
        _buttons = Objects.ModeKONAMI.isOn ? Properties.ButtonsKONAMI : Properties.ButtonsGITALLER;
    }

    /// <summary>
    /// 譜面情報
    /// </summary>
    public void SetNotesInfo()
    {
        // The toggle becomes 0 or 1 and picks the per-resolution entries.
        var res = Convert.ToInt32(Objects.Mode1080p.isOn);
        Properties.NotesBold = Properties.NotesBoldList[res];
        Properties.NotesInterval = Properties.NotesIntervalList[res];
        // 音符の開始位置調整
        Properties.YStart = 0 - Screen.height / 2 - Properties.NotesThick / 2;
        if (Objects.Reverse.isOn)
        {
            Properties.YStart = -Properties.YStart;
        }
        // たまっている状態の時に開いたカギのようなものが閉じていく幅
        Properties.NotesBoldOpen = Properties.NotesBold * 5 + Properties.NotesInterval * 4 + Properties.NotesSpace * 2 * 5;

        // x軸の位置調整
        if (Objects.Lefty.isOn)
        {
            // Lefty puts lane 0 leftmost, otherwise lane 4 is. Width 1920, interval 10, bold 40
            // and space 2 give -959+10+20+2 = -927 for the first lane and -873 for the next.
            for (int i = 0; i < 5; i++)
            {
                if (i == 0)
                {
                    Properties.PositionX[i] = 0 - (Screen.width - 1) / 2 + Properties.NotesInterval + Properties.NotesBold / 2 + Properties.NotesSpace;
                }
                else
                {
                    Properties.PositionX[i] = Properties.PositionX[i - 1] + Properties.NotesBold + Properties.NotesSpace * 2 + Properties.NotesInterval;
                }
            }
        }
        else
        {
            for (int i = 4; i > -1; i--)
            {
                if (i == 4)
                {
                    Properties.PositionX[i] = 0 - (Screen.width - 1) / 2 + Properties.NotesInterval + Properties.NotesBold / 2 + Properties.NotesSpace;
                }
                else
                {
                    Properties.PositionX[i] = Properties.PositionX[i + 1] + Properties.NotesBold + Properties.NotesSpace * 2 + Properties.NotesInterval;
                }
            }
        }
        // シンプルの位置
        Properties.PositionX[5] = Properties.PositionX[2];
    }

    public void ChangeHsDropdown()
    {
        // The dropdown speed is multiplied by 1.5 in 1080p mode.
        Properties.HiSpeed = (float)(Properties.HsList[Objects.HsDropdown.value] * (Objects.Mode1080p.isOn ? 1.5 : 1));
        Objects.HsInputField.text = Properties.HiSpeed.ToString();
    }

    public void ChangeHighSpeedText()
    {
        // Text that does not parse leaves HiSpeed unchanged.
        if (float.TryParse(Objects.HsInputField.text, out float hs))
        {
            Properties.HiSpeed = hs;
        }
    }

    public void ChangeFreeToggle()
    {
        // Only one of the dropdown and the free field is usable. HiSpeed is then reset from the
        // dropdown either way.
        Objects.HsDropdown.interactable = !Objects.HsFree.isOn;
        Objects.HsInputField.interactable = Objects.HsFree.isOn;
        ChangeHsDropdown();
    }

    public void ChangeLineWidth()
    {
        // The slider value is a percent of the note width, truncated: 40 at 75% gives 30.
        Properties.LineBold = (int)(Properties.NotesBold * Objects.LineWidthSlider.value / 100);
        Objects.TextLineWidthValue.text = Objects.LineWidthSlider.value.ToString() + "%";
    }

    public void ChangeNotesThick()
    {
        Properties.NotesThick = (int)Objects.NotesThickSlider.value;
        Objects.TextNotesThickValue.text = Properties.NotesThick.ToString() + "px";
        // YStart depends on NotesThick, so the layout is recomputed.
        SetNotesInfo();
    }

    public void InitCounter()
    {
        // The order P, Y, B, G, R, O maps to counter indices 0-5.
        _counterList = new Text[] { Objects.TextCounterP, Objects.TextCounterY, Objects.TextCounterB, Objects.TextCounterG, Objects.TextCounterR, Objects.TextCounterO };
        _counterBgList = new Counter[] { Objects.SquareCounterBgP.GetComponent<Counter>(), Objects.SquareCounterBgY.GetComponent<Counter>(), Objects.SquareCounterBgB.GetComponent<Counter>(), Objects.SquareCounterBgG.GetComponent<Counter>(), Objects.SquareCounterBgR.GetComponent<Counter>(), Objects.SquareCounterBgO.GetComponent<Counter>() };

        _counterList.ToList().ForEach(c => c.text = "0");
    }

    private void CountUp(int index)
    {
        // Non-numeric text skips the increment, but the background still blinks.
        if (int.TryParse(_counterList[index].text, out int count))
        {
            count++;
            _counterList[index].text = count.ToString();
        }

        _counterBgList[index].Blink();
    }

    public void ChangeTransparency()
    {
        // Alpha is the inverse of the slider: 30% gives alpha 0.7.
        Objects.BgForTransparency.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, (100 - Objects.TransparencySlider.value) / 100);
        Objects.TextTransparencyValue.text = Objects.TransparencySlider.value.ToString() + "%";
    }

    public void ChangeProcessInterval()
    {
        // Milliseconds become a frame rate: 16 ms gives 62 after truncating 62.5.
        Application.targetFrameRate = (int)(1000 / Objects.ProcessIntervalSlider.value);
        Objects.TextProcessIntervalValue.text = Objects.ProcessIntervalSlider.value.ToString() + "ms";
    }

    public void OnApplicationQuit()
    {
        // Settings are saved when the application quits.
        Config.Save();
    }
    #endregion
}
