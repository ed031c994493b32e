/*
 * Plays back the log view by scrolling its vertical scrollbar so that the whole log passes in the
 * recorded play time. The replay button toggles playback, and its label reads ▶ when stopped and ■
 * while playing. Playback stops at the end of the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogReplay : MonoBehaviour
{
    private bool _play;

    private void Start()
    {
        // Starts stopped so the button label is set before any click.
        ReplayStop();
        Objects.ButtonReplay.onClick.AddListener(() => ReplayButton());
    }

    // Update is called once per frame
    private void Update()
    {
        if (_play)
        {
            if (Objects.Reverse.isOn)
            {
                // The scrollbar spans 0 to 1, so adding deltaTime/elapsed crosses it in the
                // elapsed seconds; a 120 s log moves 1/120 per second. Reverse scrolls toward 1
                // and normal toward 0, and both clamp and stop at the end.
                LogView.ScrollRect.verticalScrollbar.value += Time.deltaTime / LogView.GetTimeElapsed();
                if (LogView.ScrollRect.verticalScrollbar.value > 1)
                {
                    LogView.ScrollRect.verticalScrollbar.value = 1;
                    ReplayStop();
                }
            }
            else
            {
                LogView.ScrollRect.verticalScrollbar.value -= Time.deltaTime / LogView.GetTimeElapsed();
                if (LogView.ScrollRect.verticalScrollbar.value < 0)
                {
                    LogView.ScrollRect.verticalScrollbar.value = 0;
                    ReplayStop();
                }
            }
        }
    }

    private void ReplayButton()
    {
        if (_play)
        {
            ReplayStop();
        }
        else
        {
            ReplayStart();
        }
    }

    private void ReplayStart()
    {
        _play = true;
        Objects.ButtonReplay.GetComponentInChildren<Text>().text = "■";
    }

    private void ReplayStop()
    {
        _play = false;
        Objects.ButtonReplay.GetComponentInChildren<Text>().text = "▶";
    }
}
