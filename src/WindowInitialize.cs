/*
 * Sets a windowed 701×700 resolution once, right after the first scene loads.
 */
using UnityEngine;

public class WindowInitialize
{
    [RuntimeInitializeOnLoadMethod]
    private static void OnRuntimeMethodLoad()
    {
        Screen.SetResolution(701, 700, false);
    }
}
