/*
 * Loads four prefabs from Resources by name, once in the field initializers and again on each
 * SetPrefabs call. An unknown name yields null, and the as cast also yields null if the asset is
 * not a GameObject.
 */
using UnityEngine;

public class Prefabs
{
    [SerializeField]
    public static GameObject LineObjectBasePrefab = Resources.Load("LineObjBase") as GameObject;
    [SerializeField]
    public static GameObject NotesObjectBasePrefab = Resources.Load("NotesObjBase") as GameObject;
    [SerializeField]
    public static GameObject ScrollLogViewPrefab = Resources.Load("LogVIew") as GameObject;
    [SerializeField]
    public static GameObject LogObjectBasePrefab = Resources.Load("LogObjBase") as GameObject;

    public static void SetPrefabs()
    {
        LineObjectBasePrefab = Resources.Load("LineObjBase") as GameObject;
        NotesObjectBasePrefab = Resources.Load("NotesObjBase") as GameObject;
        ScrollLogViewPrefab = Resources.Load("LogVIew") as GameObject;
        LogObjectBasePrefab = Resources.Load("LogObjBase") as GameObject;
    }
}
