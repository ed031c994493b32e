/*
 * Shared static drawing settings read by the note and log-view code. Scalar sizes stay zero until
 * assigned. LineColor has five entries indexed by line lane, the note colour arrays have six
 * indexed by button with index 5 as the open note, and PositionX has six lane X coordinates that
 * all start at 0. HsList offers 21 speed steps.
 */
using UnityEngine;

public class Properties
{
    // レーンスピード
    public static float HiSpeed;
    // ノーツ出現位置のY座標
    public static int YStart;
    // ライン太さ
    public static int LineBold;
    // 通常ノーツの幅
    public static int NotesBold;
    // オープンノーツの幅
    public static int NotesBoldOpen;
    // ノーツの厚さ
    public static int NotesThick;
    // ノーツの間隔
    public static int NotesInterval;
    // ライン色
    public static Color[] LineColor = new Color[] { new Color(0.5f, 0.3f, 0.5f), new Color(0.5f, 0.5f, 0.3f), new Color(0.3f, 0.4f, 0.5f), new Color(0.3f, 0.5f, 0.3f), new Color(0.5f, 0.3f, 0.3f) };
    // プレイ時の画面下方向のノーツの色
    public static Color[] NotesColorDown = new Color[] { new Color(1.0f, 0.5f, 1.0f, 0.8f), new Color(1.0f, 1.0f, 0.5f, 0.8f), new Color(0.5f, 0.8f, 1.0f, 0.8f), new Color(0.5f, 1.0f, 0.5f, 0.8f), new Color(1.0f, 0.5f, 0.5f, 0.8f), new Color(0.9f, 0.8f, 0.9f, 0.8f) };
    // プレイ時の画面上方向のノーツの色
    public static Color[] NotesColorUp = new Color[] { new Color(0.8f, 0.0f, 0.8f, 0.8f), new Color(0.8f, 0.8f, 0.0f, 0.8f), new Color(0.0f, 0.5f, 0.8f, 0.8f), new Color(0.0f, 0.8f, 0.0f, 0.8f), new Color(0.8f, 0.0f, 0.0f, 0.8f), new Color(0.9f, 0.5f, 0.9f, 0.8f) };
    // ハイスピード
    public static int[] HsList = new int[] { 135, 180, 225, 270, 360, 420, 480, 540, 600, 660, 720, 780, 840, 900, 960, 1020, 1080, 1140, 1200, 1260, 2460 };
    // 通常ノーツのサイズ
    public static int[] NotesBoldList = new int[] { 35, 52 };
    // ノーツの間隔
    public static int[] NotesIntervalList = new int[] { 2, 4 };
    // ノーツの間隔(px)
    public static int NotesSpace = 1;
    // レーンのX座標
    public static int[] PositionX = new int[6];
    // コントローラーのボタン割り当て
    public static int[] ButtonsKONAMI = new int[] { 0, 1, 2, 3, 4, 11, 12 };
    /// <summary>
    /// Both mappings have seven entries in the same slot order. This one lists the first five slots
    /// in reverse compared with ButtonsKONAMI's 0–4.
    /// </summary>
    public static int[] ButtonsGITALLER = new int[] { 4, 3, 2, 1, 0, 5, 6 };
}
