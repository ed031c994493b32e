/*
 * Shows how many picks landed in the last second by pruning RecentPickLog each frame and printing
 * its count.
 */
using System.Collections.Generic;
using UnityEngine;

public class PickingMeter : MonoBehaviour
{
    // ピックした時刻のログ(直近1秒分)
    public static List<float> RecentPickLog = new List<float>();

    private void Update()
    {
        // 1.0秒以上前のログを削除
        RecentPickLog.RemoveAll(s => Time.time - s > 1.0f);
        // 1.0秒以内のピック数を表示
        Objects.TextPickPerSec.text = RecentPickLog.Count.ToString() + " / sec";
    }
}
