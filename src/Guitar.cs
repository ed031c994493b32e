/*
 * Drives the play screen. Each frame it reads the joystick state, starts pooled laser bars while
 * fret buttons are held, and spawns notes and bumps counters on each pick. When recording is on,
 * it logs timings into LogView. Start builds pools of 1000 Line and 1000 Notes objects, loads the
 * saved config and then derives layout and speed values into the static Properties. The public
 * Change* methods recompute those values when a control changes. Status.Push holds five fret
 * states plus a sixth slot used as a chord flag, and logged times exclude long idle gaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Guitar : MonoBehaviour
{
    private Line[] _lineObjects = new Line[5];
    private List<Line> _listLines = new List<Line>();
    private List<Notes> _listNotes = new List<Notes>();
    private Text[] _counterList = new Text[6];
    private Counter[] _counterBgList = new Counter[6];
    private GuitarButtonImage[] _guitarButtonList = new GuitarButtonImage[5];
    private float _ignoreTime = 5f;
    /// <summary>
    /// Maps logical indexes 0–4 (frets) and 5–6 (pick directions) to joystick button numbers.
    /// SetGuitar fills it, and Update needs it set before the first frame.
    /// </summary>
    private int[] _buttons; // KONAMIモード、GITALLERモード
    private const int MAX_OBJ = 1000;
    private GuitarPickImage _guitarPick;

    private float _lastLogTime;
    /// <summary>
    /// _lossTime sums the idle seconds cut out of logged times. _lastLogTime is the time of the
    /// latest log entry, with 0 meaning nothing logged yet.
    /// </summary>
    private float _lossTime;

    private void Start()
    {
        PrepareObject();
        LogView.InitPlayLog();
        InitCounter();
        InitGuitarImage();
        // Settings are loaded before the Set/Change calls so that the derived Properties reflect
        // the saved values rather than the scene defaults.
        Config.Load();
        SetGuitar();
        SetNotesInfo();
        ChangeHighSpeedText();
        ChangeLineWidth();
        ChangeNotesThick();
        ChangeTransparency();
        ChangeProcessInterval();
    }

    private void Update()
    {
        // Input is ignored entirely while the log view is open.
        if (!LogView.LogViewMode)
        {
            // ボタンの判定
            for (int i = 0; i < 5; i++)
            {
                // Only transitions act: a button that stays held does nothing after its first
                // frame.
                if (!Status.Push[i] && JoyStick.State.Buttons[_buttons[i]])
                {
                    // 押した時
                    Status.Push[i] = true;
                    // The first inactive pooled line is reused. If all 1000 are active, no bar
                    // starts and _lineObjects[i] keeps its previous line.
                    for (int j = 0; j < MAX_OBJ; j++)
                    {
                        if (!_listLines[j].gameObject.activeSelf)
                        {
                            _listLines[j].Initialize(i);
                            _lineObjects[i] = _listLines[j];
                            _guitarButtonList[i].ButtonON();
                            // The pressed fret itself is excluded when GetFixedLogTime decides
                            // whether the player was idle.
                            if (Objects.Record.isOn) LogView.LineLog[i].Add(GetFixedLogTime(i));
                            break;
                        }
                    }
                }
                else if (Status.Push[i] && !JoyStick.State.Buttons[_buttons[i]])
                {
                    // 離した時
                    Status.Push[i] = false;
                    _lineObjects[i].Release();
                    _guitarButtonList[i].ButtonOFF();
                    // Release times use the current _lossTime without trimming any idle gap, and
                    // then mark the latest log time.
                    if (Objects.Record.isOn) LogView.LineLog[i].Add(Time.time - _lossTime);
                    _lastLogTime = Time.time;
                }
            }

            // ピックの判定
            for (int i = 0; i < 2; i++)
            {
                if (!Status.Pick[i] && JoyStick.State.Buttons[_buttons[i + 5]])
                {
                    // 押した瞬間
                    Status.Pick[i] = true;
                    DrawNotes(i);
                    PickAction(i);
                    PickingMeter.RecentPickLog.Add(Time.time);
                    // After the first new pick the frame's processing ends, so the other
                    // direction's change waits a frame. The fret loop has already run, so
                    // DrawNotes sees current fret states.
                    return;
                }
                else if (Status.Pick[i] && !JoyStick.State.Buttons[_buttons[i + 5]])
                {
                    // 離した時
                    Status.Pick[i] = false;
                }
            }
        }
    }

    /// <summary>
    /// 次に出現するノーツオブジェクトを生成を開始する
    /// </summary>
    /// <param name="mode">ピッキング方向のフラグ</param>
    private void DrawNotes(int mode)
    {
        // Simple mode draws one note in lane 5 per pick, regardless of which frets are held.
        if (Objects.Simple.isOn)
        {
            // シンプルモードなら何も考えずゲームを始める
            for (int i = 0; i < MAX_OBJ; i++)
            {
                if (!_listNotes[i].gameObject.activeSelf)
                {
                    // 表示されていない=次に出現するオブジェクト
                    _listNotes[i].Initialize(mode == 1, 5);
                    CountUp(5);
                    if (Objects.Record.isOn) LogView.NotesLog[mode, 5].Add(GetFixedLogTime(-1));
                    return;
                }
            }
        }

        // 通常モード
        Status.Push[5] = true; // 和音初弾
        for (int i = 0; i < 6; i++)
        {
            if (Status.Push[i])
            {
                // 押されているボタン
                for (int j = 0; j < MAX_OBJ; j++)
                {
                    if (!_listNotes[j].gameObject.activeSelf)
                    {
                        // 表示されていない=次に出現するオブジェクト
                        _listNotes[j].Initialize(mode == 1, i);
                        Status.Push[5] = false; // 和音初弾判定フラグを解除
                        CountUp(i);
                        // NotesLog is indexed by pick direction, then lane.
                        if (Objects.Record.isOn) LogView.NotesLog[mode, i].Add(GetFixedLogTime(-1));
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// ピッキング方向に応じてピック画像を動かす
    /// </summary>
    /// <param name="mode">ピッキング方向のフラグ</param>
    private void PickAction(int mode)
    {
        // Pick direction 1 animates downward and 0 animates upward.
        if (mode == 1)
        {
            _guitarPick.Down();
        }
        if (mode == 0)
        {
            _guitarPick.Up();
        }
    }

    /// <summary>
    /// ノーツ／レーザーのオブジェクトを事前にインスタンス化しておく
    /// </summary>
    private void PrepareObject()
    {
        for (int i = 0; i < MAX_OBJ; i++)
        {
            Line line = Instantiate(Prefabs.LineObjectBasePrefab).GetComponent<Line>();
            // Pooled objects sit under this object and start inactive. activeSelf is what marks a
            // slot as in use.
            line.transform.parent = transform;
            line.gameObject.SetActive(false);
            _listLines.Add(line);

            Notes notes = Instantiate(Prefabs.NotesObjectBasePrefab).GetComponent<Notes>();
            notes.transform.parent = transform;
            notes.gameObject.SetActive(false);
            _listNotes.Add(notes);
        }
    }

    /// <summary>
    /// 無操作時間を除いたログの経過時間を取得する
    /// </summary>
    /// <returns>経過時間（秒）</returns>
    private float GetFixedLogTime(int ignoreIndex)
    {
        // While another fret is held the player is mid-action, so no idle time is removed.
        bool pushing = false;
        for (int i = 0; i < 5; i++)
        {
            if (i != ignoreIndex)
            {
                if (Status.Push[i])
                {
                    pushing = true;
                    break;
                }
            }
        }

        // If the ignore-time field is not numeric, idle trimming is skipped for this entry.
        if (!pushing && float.TryParse(Objects.IgnoreTimeInputField.text, out _ignoreTime))
        {
            // Only the part of the gap beyond the ignore time is removed. Example: ignore 5, last
            // log at 10 s, now 18 s: 3 s is added to _lossTime. The first entry is never trimmed.
            if (_lastLogTime != 0f && Time.time - _lastLogTime > _ignoreTime)
            {
                _lossTime += Time.time - _lastLogTime - _ignoreTime;
            }
        }
        _lastLogTime = Time.time;
        return Time.time - _lossTime;
    }

    /// <summary>
    /// ログ表示ボタン押下時処理
    /// </summary>
    public void ButtonLogView()
    {
        // Visible notes and bars are hidden before switching so nothing keeps moving behind the
        // log.
        FlushGameObject();
        LogView.ButtonLogView();
    }

    /// <summary>
    /// ゲームで表示していたノーツ／レーザーを消去する
    /// </summary>
    private void FlushGameObject()
    {
        _listLines.ForEach(line => line.gameObject.SetActive(false));
        _listNotes.ForEach(notes => notes.gameObject.SetActive(false));
    }

    /// <summary>
    /// 1080pモードのチェックボックスに連動してハイスピードをチェンジ
    /// </summary>
    public void ChangeScreenMode()
    {
        ChangeHsDropdown();
        SetNotesInfo();
        ChangeLineWidth();
    }

    /// <summary>
    /// KONAMIモードのチェックボックスに連動して使用するボタンをセット
    /// </summary>
    public void SetGuitar()
    {
        _buttons = Objects.ModeKONAMI.isOn ? Properties.ButtonsKONAMI : Properties.ButtonsGITALLER;
    }

    /// <summary>
    /// モード切替などに連動してノーツの書式をセットしなおす
    /// </summary>
    public void SetNotesInfo()
    {
        // The bool becomes 0 for 720p or 1 for 1080p and selects the per-resolution sizes.
        int index = Convert.ToInt32(Objects.Mode1080p.isOn); // 720p..0 , 1080p..1
        Properties.NotesBold = Properties.NotesBoldList[index];
        Properties.NotesInterval = Properties.NotesIntervalList[index];

        // Spawns half a note below the bottom edge, or above the top when Reverse is on. Example:
        // height 1080 and thickness 20 give -550, or 550 when reversed.
        Properties.YStart = 0 - Screen.height / 2 - Properties.NotesThick / 2;
        if (Objects.Reverse.isOn)
        {
            Properties.YStart = -Properties.YStart;
        }

        // Total width of all five lanes: five note widths, four gaps and a side space on both
        // sides of each lane.
        Properties.NotesBoldOpen = Properties.NotesBold * 5 + Properties.NotesInterval * 4 + Properties.NotesSpace * 2 * 5;

        // Lefty counts lane 0 from the left edge. Otherwise lane 4 is leftmost, so the lane order
        // is mirrored. Each step right is NotesBold + 2·NotesSpace + NotesInterval.
        if (Objects.Lefty.isOn)
        {
            for (int i = 0; i < 5; i++)
            {
                if (i == 0)
                {
                    // The first lane centre is the left screen edge plus one interval, half a note
                    // and one side space.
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
            // R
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
        // The open-note lane 5 is centred on the middle lane 2.
        Properties.PositionX[5] = Properties.PositionX[2];
    }

    /// <summary>
    /// ドロップダウンで選択された値からハイスピードをセット
    /// </summary>
    public void ChangeHsDropdown()
    {
        // The selected entry is scaled by 1.5 in 1080p, so 400 becomes 600. The input field then
        // shows the effective speed.
        Properties.HiSpeed = (float)(Properties.HsList[Objects.HsDropdown.value] * (Objects.Mode1080p.isOn ? 1.5 : 1));
        Objects.HsInputField.text = Properties.HiSpeed.ToString();
    }

    /// <summary>
    /// インプットフィールドからハイスピードをセット
    /// </summary>
    public void ChangeHighSpeedText()
    {
        float hiSpeedValue;
        // Unparsable text keeps the previous HiSpeed.
        if (float.TryParse(Objects.HsInputField.text, out hiSpeedValue))
        {
            Properties.HiSpeed = hiSpeedValue;
        }
    }

    /// <summary>
    /// フリーチェックボックスに連動してドロップダウン／インプットフィールドを有効化
    /// </summary>
    public void ChangeFreeToggle()
    {
        // Free mode disables the dropdown and enables the text field. The following call still
        // overwrites the field with the dropdown's speed.
        Objects.HsDropdown.interactable = !Objects.HsFree.isOn;
        Objects.HsInputField.interactable = Objects.HsFree.isOn;
        ChangeHsDropdown(); // 入力値をインプットフィールドに反映
    }

    /// <summary>
    /// レーザー表示幅をセット
    /// </summary>
    public void ChangeLineWidth()
    {
        // Bar width is a percentage of the note width, truncated: NotesBold 40 at 75% gives 30. It
        // depends on NotesBold, so ChangeScreenMode calls it after SetNotesInfo.
        Properties.LineBold = (int)(Properties.NotesBold * Objects.LineWidthSlider.value / 100f);
        Objects.TextLineWidthValue.text = Objects.LineWidthSlider.value + "%";
    }

    /// <summary>
    /// ノーツ表示幅をセット
    /// </summary>
    public void ChangeNotesThick()
    {
        Properties.NotesThick = (int)Objects.NotesThickSlider.value;
        Objects.TextNotesThickValue.text = Properties.NotesThick + "px";
        // YStart depends on NotesThick, so the layout is recomputed.
        SetNotesInfo();
    }

    /// <summary>
    /// カウンター初期化
    /// </summary>
    public void InitCounter()
    {
        // The order P, Y, B, G, R, O matches lane indexes 0–5 used by CountUp, with O being the
        // open lane 5.
        _counterList = new Text[] { Objects.TextCounterP, Objects.TextCounterY, Objects.TextCounterB, Objects.TextCounterG, Objects.TextCounterR, Objects.TextCounterO };
        _counterBgList = new Counter[] { Objects.SquareCounterBgP.GetComponent<Counter>(), Objects.SquareCounterBgY.GetComponent<Counter>(), Objects.SquareCounterBgB.GetComponent<Counter>(), Objects.SquareCounterBgG.GetComponent<Counter>(), Objects.SquareCounterBgR.GetComponent<Counter>(), Objects.SquareCounterBgO.GetComponent<Counter>() };
        _counterList.ToList().ForEach(c => c.text = "0");
    }

    /// <summary>
    /// ギター部品画像初期化
    /// </summary>
    public void InitGuitarImage()
    {
        _guitarButtonList = new GuitarButtonImage[] { Objects.SquareButtonP.GetComponent<GuitarButtonImage>(), Objects.SquareButtonY.GetComponent<GuitarButtonImage>(), Objects.SquareButtonB.GetComponent<GuitarButtonImage>(), Objects.SquareButtonG.GetComponent<GuitarButtonImage>(), Objects.SquareButtonR.GetComponent<GuitarButtonImage>() };
        _guitarButtonList.ToList().ForEach(c => c.ButtonOFF());
        _guitarPick = Objects.SquarePick.GetComponent<GuitarPickImage>();
    }

    /// <summary>
    /// 押したノーツに応じてカウンターとカウントの背景色を変更
    /// </summary>
    /// <param name="index">押したノーツのインデックス</param>
    private void CountUp(int index)
    {
        int count;
        // Text that is not a number is not incremented, but the background still blinks.
        if (int.TryParse(_counterList[index].text, out count))
        {
            count++;
            _counterList[index].text = count.ToString();
        }
        _counterBgList[index].Blink();
    }

    /// <summary>
    /// 透過率をセット
    /// </summary>
    public void ChangeTransparency()
    {
        // The slider gives transparency in percent, and the overlay's black alpha is the
        // remainder: 30 gives 0.7.
        Objects.BgForTransparency.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, (100 - Objects.TransparencySlider.value) / 100);
        Objects.BgForTransparency2.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, (100 - Objects.TransparencySlider.value) / 100);
        Objects.TextTransparencyValue.text = Objects.TransparencySlider.value + "%";
    }

    /// <summary>
    /// 処理間隔をセットする
    /// </summary>
    public void ChangeProcessInterval()
    {
        // The slider holds milliseconds per frame: 16 gives 1000/16 = 62.5, truncated to 62 fps.
        Application.targetFrameRate = (int)(1000 / Objects.ProcessIntervalSlider.value);
        Objects.TextProcessIntervalValue.text = Objects.ProcessIntervalSlider.value + "ms";
    }

    /// <summary>
    /// アプリケーションを閉じる時に、設定のXMLファイルを保存する
    /// </summary>
    public void OnApplicationQuit()
    {
        // Unity calls this on quit, so settings are saved then.
        Config.Save();
    }
}
