/*
 * Holds the pressed state of six Push and two Pick buttons.
 */
using UnityEngine;

public class Status
{
    // Pushボタンの押下状態の配列(6つ)
    public static bool[] Push = new bool[6];
    // Pickボタンの押下状態の配列(2つ)
    public static bool[] Pick = new bool[2];
}
