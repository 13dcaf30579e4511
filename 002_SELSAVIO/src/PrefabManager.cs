/*
 * Maps string ids to prefab resource paths. PrefabLib is a ScriptableObject asset holding three
 * lists of id/path pairs, for styles, windows and buildings. PrefabManager is a Proxy that loads
 * that asset from Resources when it is registered, then answers each lookup by a linear search of
 * the matching list. Callers reach it through Instance via the Facade, and lookups need OnRegister
 * to have run first.
 */
using UnityEngine;
using SELSAVIO.MVC;
using System.Collections.Generic;
using System;

public class PrefabLib : ScriptableObject
{
    public const string prefabPath = "Assets/Resources/-PrefabLib.asset";
    public static int CURRENT_VERSION = 1;

    public int version = 0;
    
    [SerializeField]
    public List<PrefabPath> styles = new List<PrefabPath>();

    [SerializeField]
    public List<PrefabPath> windows = new List<PrefabPath>();

    [SerializeField]
    public List<PrefabPath> buildings = new List<PrefabPath>();
}

[Serializable]
public class PrefabPath
{
    public string prefabId;
    public string prefabPath;

    public PrefabPath() { }

    public PrefabPath(string prefabId, string prefabPath)
    {
        this.prefabId = prefabId;
        this.prefabPath = prefabPath;
    }
}

public class PrefabManager : Proxy
{
    public const string NAME = "PrefabManager";
    private PrefabLib lib;
    public PrefabManager() : base(NAME)
    {
    }

    public override void OnRemove()
    {
    }

    public override void OnRegister()
    {
        // Resources.Load takes a path relative to a Resources folder, without the extension, so
        // this loads the asset saved at prefabPath. lib stays null if the asset is absent, and the
        // log line then prints true.
        lib = Resources.Load<PrefabLib>("-PrefabLib");

        GKLog.Printf("lib:==>" + (lib == null));
    }

    public string GetContentPath(string id)
    {
        // List.Find returns the first entry whose id matches, or null when none does. In that case
        // reading prefabPath throws NullReferenceException, and the same holds for the style and
        // building lookups below.
        return lib.windows.Find((PrefabPath window) =>
        {
            return window.prefabId == id;
        }).prefabPath;
    }


    public string GetStylePath(string styleID)
    {
        return lib.styles.Find((PrefabPath style) =>
        {
            return style.prefabId == styleID;
        }).prefabPath;
    }

    public string GetBuildingPath(string buildingType)
    {
        return lib.buildings.Find((PrefabPath building) =>
        {
            return building.prefabId == buildingType;
        }).prefabPath;
    }

    public static PrefabManager Instance
    {
        get
        {
            // Yields null when no proxy is registered under NAME, or when the registered one is
            // another type.
            return Facade.Instance.RetrieveProxy(NAME) as PrefabManager;
        }
    }
}
