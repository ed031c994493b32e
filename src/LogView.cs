/*
 * Renders a scrollable replay of recorded play timings: InitPlayLog empties the note and line
 * logs, and ButtonLogView toggles a window that turns them into coloured bars. On opening, it
 * scans every log for the earliest and latest time, sizes the scroll content from that span times
 * HiSpeed, and places each note and line segment by its offset from the earliest time, mirrored
 * when Reverse is on. While the window is open, the option controls are locked and a label reports
 * the time under the scrollbar; closing destroys the window and unlocks them. MinTime, MaxTime and
 * the window are static state shared across these calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LogView : MonoBehaviour
{
    /// <summary>
    /// Indexed [updown, button]: updown 1 takes the down colours and button 5 the open-note width.
    /// Each list holds times that the label formats as seconds.
    /// </summary>
    public static List<float>[,] NotesLog = new List<float>[2, 6];
    /// <summary>
    /// One list per line lane. Entries are read in pairs as start then end, so an odd last entry
    /// draws nothing.
    /// </summary>
    public static List<float>[] LineLog = new List<float>[5];

    private static GameObject LogViewWindow;
    /// <summary>
    /// Flipped at the end of ButtonLogView, except when opening finds no log and returns early.
    /// </summary>
    public static bool LogViewMode = false;
    /// <summary>
    /// Earliest and latest logged time from the last open. Every bar is placed relative to MinTime.
    /// </summary>
    private static float MinTime;
    private static float MaxTime;
    public static ScrollRect ScrollRect;

    /// <summary>
    /// Must run before ButtonLogView, which iterates these lists and would throw on the nulls the
    /// arrays start with.
    /// </summary>
    public static void InitPlayLog()
    {
        for (int updown = 0; updown < 2; updown++)
        {
            for (int button = 0; button < 6; button++)
            {
                NotesLog[updown, button] = new List<float>();
            }
        }

        for (int i = 0; i < 5; i++)
        {
            LineLog[i] = new List<float>();
        }

        Objects.TextReplay.enabled = false;
        Objects.ButtonReplayObj.SetActive(false);
    }

    // LogViewWindow, Content配下のすべてのゲームオブジェクトを破棄して再帰的に削除する
    private static void DestroyAllChildren(GameObject obj)
    {
        // GetComponentInChildren checks the object itself first, so this is obj's own transform.
        var parent = obj.GetComponentInChildren<Transform>();
        if (parent.childCount == 0)
        {
            // Only leaves are destroyed here. Objects that have children are left to the caller's
            // Destroy of the root, which takes its children with it.
            Destroy(parent.gameObject);
        }
        else
        {
            foreach (Transform child in parent)
            {
                DestroyAllChildren(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Each call either closes the open view or builds a new one, depending on LogViewMode.
    /// </summary>
    public static void ButtonLogView()
    {
        if (LogViewMode)
        {
            // ログモードをオフ
            DestroyAllChildren(LogViewWindow);
            Destroy(LogViewWindow);
            LogViewWindow = null;
            Objects.TextLogTime.text = "";
            Objects.ButtonLogView.GetComponentInChildren<Text>().text = "LogView";
            Objects.TextReplay.enabled = false;
            Objects.ButtonReplayObj.SetActive(false);
            RestoreObjectInteractable();
        }
        else
        {
            // ログモードに入る
            MinTime = float.MaxValue;
            // Starting from the opposite extremes lets the first logged value set both bounds.
            MaxTime = float.MinValue;
            // 最初と最後の時刻を取得する
            for (int updown = NotesLog.GetLowerBound(0); updown <= NotesLog.GetUpperBound(0); updown++)
            {
                for (int button = NotesLog.GetLowerBound(1); button <= NotesLog.GetUpperBound(1); button++)
                {                    
                    foreach (var log in NotesLog[updown, button])
                    {
                        if (MinTime > log) MinTime = log;
                        if (MaxTime < log) MaxTime = log;
                    }
                }
            }
            foreach (var lLog in LineLog)
            {
                foreach (var log in lLog)
                {
                    if (MinTime > log) MinTime = log;
                    if (MaxTime < log) MaxTime = log;
                }
            }
            // MinTime still at float.MaxValue means every list was empty. Returning here opens
            // nothing and leaves LogViewMode off.
            if (MinTime == float.MaxValue) return;  // プレイログがなければ無視

            // ログビューウィンドウのインスタンスを生成
            LogViewWindow = Instantiate(Prefabs.ScrollLogViewPrefab, Objects.Canvas.transform);
            ScrollRect = LogViewWindow.GetComponent<ScrollRect>();
            // コンテンツのサイズをスクロール時間から決定
            float sizeY = Properties.HiSpeed * GetTimeElapsed();
            ScrollRect.content.sizeDelta = new Vector2(0, sizeY + Screen.height);   // 画面高さ分のマージン追加
            // 指定時間中の各要素の個数分、GameObjectを追加する
            // LINE
            for (int laser = 0; laser < 5; laser++)
            {
                // isStart flips on each entry, so each even-indexed time opens a segment and the
                // following time closes it.
                bool isStart = false;
                float startTime = 0f;
                foreach (var log in LineLog[laser])
                {
                    if (isStart)
                    {
                        var logBaseObj = Instantiate(Prefabs.LogObjectBasePrefab, ScrollRect.content.transform);
                        logBaseObj.GetComponent<SpriteRenderer>().color = Properties.LineColor[laser];
                        // Bar height is the segment length times HiSpeed; for example, 1.0 to 1.5
                        // at HiSpeed 300 gives 150.
                        logBaseObj.transform.localScale = new Vector3(Properties.LineBold, Properties.HiSpeed * (log - startTime), 1f);
                        // The midpoint time sets the position. With MinTime 1.0, that segment sits
                        // at YStart − 300 × 0.25 − NotesThick = YStart − 75 − NotesThick.
                        var yPos = Properties.YStart - Properties.HiSpeed * ((log + startTime) / 2f - MinTime) - Properties.NotesThick;
                        // リバースオプションが有効であれば、YStartのY座標を反転させる
                        if (Objects.Reverse.isOn) yPos = -yPos - sizeY - Screen.height;
                        logBaseObj.transform.position = new Vector3(Properties.PositionX[laser], yPos, 0f);
                    }
                    else
                    {
                        startTime = log;
                    }
                    isStart = !isStart;
                }
            }

            // NOTES
            for (int updown = 0; updown < 2; updown++)
            {
                for (int button = 0; button < 6; button++)
                {
                    foreach (var log in NotesLog[updown, button])
                    {
                        var logBaseObj = Instantiate(Prefabs.LogObjectBasePrefab, ScrollRect.content.transform);
                        // updown 1 uses NotesColorDown and any other value uses NotesColorUp.
                        // Button 5 is drawn with the open-note width.
                        logBaseObj.GetComponent<SpriteRenderer>().color = updown == 1 ? Properties.NotesColorDown[button] : Properties.NotesColorUp[button];
                        logBaseObj.transform.localScale = new Vector3(button == 5 ? Properties.NotesBoldOpen : Properties.NotesBold, Properties.NotesThick, 1f);
                        // A note is a single time, so its offset is (log − MinTime) × HiSpeed,
                        // with no length or midpoint.
                        var yPos = Properties.YStart - Properties.HiSpeed * (log - MinTime) - Properties.NotesThick;
                        // This mirrors yPos about −(sizeY + Screen.height)/2, so later times sit
                        // higher instead of lower.
                        if (Objects.Reverse.isOn) yPos = -yPos - sizeY - Screen.height;
                        logBaseObj.transform.position = new Vector3(Properties.PositionX[button], yPos, 0f);
                    }
                }
            }

            // スクロールバーの値を初期化し、動いた時に経過時間の表示を更新する
            ScrollRect.verticalScrollbar.value = Convert.ToSingle(Objects.Reverse.isOn);
            SetLogTimeLabel(Convert.ToSingle(Objects.Reverse.isOn));
            // The listener belongs to this new window's scrollbar and is destroyed with it when
            // the view closes.
            ScrollRect.verticalScrollbar.onValueChanged.AddListener(delegate (float val)
            {
                SetLogTimeLabel(val);
            });

            Objects.TextReplay.enabled = true;
            Objects.ButtonReplayObj.SetActive(true);
            // Reverse stays fixed while the view is open, because bar positions were computed with
            // it and SetLogTimeLabel reads it on every scroll.
            SwitchObjectInteractableToFalse();
            Objects.ButtonLogView.GetComponentInChildren<Text>().text = "CloseView";
        }
        LogViewMode = !LogViewMode;
    }

    // 経過時間のラベルを現在の経過時間で更新する
    private static void SetLogTimeLabel(float CurrentValue)
    {
        // The log starts at the top (value 1), or at the bottom (value 0) in reverse; e.g. 60 s at
        // value 0.25 gives 00:00:45.000 / 00:01:00.000, or 00:00:15.000 in reverse.
        Objects.TextLogTime.text = GetLogTimeString(GetTimeElapsed() * (Objects.Reverse.isOn ? CurrentValue : 1f - CurrentValue)) + " / " + GetLogTimeString(GetTimeElapsed());
    }

    // 引数の秒を経過時間表示用の "時間:分:秒" の文字列生成する
    private static string GetLogTimeString(float time)
    {
        // For example, 3725.5 s gives hour 1; the 125 whole seconds left give minutes 2; 125.5 %
        // 60 gives seconds 5.5. The result is 01:02:05.500.
        int hour = (int)time / 3600;
        // This is integer division, so minutes is always whole even though it is stored as a
        // float.
        float minutes = ((int)time % 3600) / 60;
        float seconds = time % 3600f % 60f;
        return hour.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00.000");
    }

    /// <summary>
    /// Returns the span from the last ButtonLogView scan. Both bounds are 0 before the first scan.
    /// </summary>
    public static float GetTimeElapsed()
    {
        return MaxTime - MinTime;
    }

    /// <summary>
    /// Locks the option controls while the log view is open. RestoreObjectInteractable undoes this.
    /// </summary>
    private static void SwitchObjectInteractableToFalse()
    {
        Objects.ModeKONAMI.interactable = false;
        Objects.ModeGITALLER.interactable = false;
        Objects.Mode720p.interactable = false;
        Objects.Mode1080p.interactable = false;
        Objects.HsDropdown.interactable = false;
        Objects.HsFree.interactable = false;
        Objects.HsInputField.interactable = false;
        Objects.Reverse.interactable = false;
        Objects.Lefty.interactable = false;
        Objects.LineWidthSlider.interactable = false;
        Objects.NotesThickSlider.interactable = false;
        Objects.Simple.interactable = false;
        Objects.ButtonCounterReset.interactable = false;
        Objects.Record.interactable = false;
        Objects.IgnoreTimeInputField.interactable = false;
        Objects.TransparencySlider.interactable = false;
        Objects.ProcessIntervalSlider.interactable = false;
    }

    private static void RestoreObjectInteractable()
    {
        Objects.ModeKONAMI.interactable = true;
        Objects.ModeGITALLER.interactable = true;
        Objects.Mode720p.interactable = true;
        Objects.Mode1080p.interactable = true;
        // Restore keeps only one speed input active: the dropdown while HsFree is off, and the
        // input field while it is on.
        Objects.HsDropdown.interactable = !Objects.HsFree.isOn;
        Objects.HsFree.interactable = true;
        Objects.HsInputField.interactable = Objects.HsFree.isOn;
        Objects.Reverse.interactable = true;
        Objects.Lefty.interactable = true;
        Objects.LineWidthSlider.interactable = true;
        Objects.NotesThickSlider.interactable = true;
        Objects.Simple.interactable = true;
        Objects.ButtonCounterReset.interactable = true;
        Objects.Record.interactable = true;
        Objects.IgnoreTimeInputField.interactable = true;
        Objects.TransparencySlider.interactable = true;
        Objects.ProcessIntervalSlider.interactable = true;
    }
}
