/*
 * A lazily created singleton that decides, for each GDS table, whether to read the bundled
 * resource, read a cached versioned file, or download it. RequestSvrVersion loads the local
 * version record from the cache's version.json, or else from the Json/version resource. It then
 * either maps every local table to its resource path, when isUpgrade is false, or sends message
 * 13000 to the game server and compares versions when the reply arrives. The outcome is the
 * name-to-GDSAttr map returned by GetGDSAttr, with gds_download_count counting the tables marked
 * for download.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using SELSAVIO.Net;

public class VersionSystem
{
    static VersionSystem _instance;

    public static VersionSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new VersionSystem();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The next Instance access builds a fresh object, with an empty map and a count of 0. The
    /// static flags keep their values.
    /// </summary>
    public void Clear()
    {
        _instance = null;
    }

    public VersionStruct LocalVersion;
    private VersionStruct ServerVersion;
    /// <summary>
    /// Entries are added with Dictionary.Add, so building the map twice on one instance throws on
    /// the first repeated name.
    /// </summary>
    private Dictionary<string, GDSAttr> gds_attrs = new Dictionary<string, GDSAttr>();

    /// <summary>
    /// Writes the record to the cache file that RequestSvrVersion reads first on its next run.
    /// </summary>
    public void SaveVersionFile()
    { 
        string _contentStr = JsonUtil.ToJson(LocalVersion);
        FileSystem.WriteToCacheFile(FileSystem.sub_root_cache + "version.json", _contentStr, string.Empty, false);
    }

    /// <summary>
    /// GDS过滤列表
    /// </summary>
    List<string> filterGDS = new List<string>(){
			"scene_spawn",
			"walls_add_def",
			"GDS_event_main",
			"war_attack_order",
			"GDS_strings",
            "GDS_event_requirements",
            "GDS_sevendays",
            "GDS_event_chest",
            "GDS_iap_op_type_control",
            "GDS_explore_reward",
            "GDS_iap_random",
            "GDS_iap",
            "GDS_castle_fire",
            "GDS_alliance_mission",
            "GDS_alliance_gift",
            "GDS_roulette",
            "GDS_trader",
            "GDS_mission",
            "GDS_event_reward"
	};

    /// <summary>
    /// 是否为压缩格式
    /// </summary>
    public static bool isGzipGDS;

    /// <summary>
    /// 是否需要更新？
    /// </summary>
    public static bool isUpgrade = true;

    /// <summary>
    /// 附近要下载的GDS数量
    /// </summary>
    public int gds_download_count;

    private VersionSystem()
    {
    }

    public void RequestSvrVersion()
    {
        // Create Sub Dir
        FileSystem.CreateCacheDir(FileSystem.sub_root_cache);
        string jsonStr;
        if (FileSystem.IsFileExists(FileSystem.sub_root_cache + "version.json"))
        {
            jsonStr = FileSystem.ReadAllText(FileSystem.sub_root_cache + "version.json");
           
        }
        else
        {
            
            TextAsset asset = Resources.Load<TextAsset>("Json/version");
            jsonStr = asset.text;
        }
        LocalVersion = JsonUtil.ToObject<VersionStruct>(jsonStr);
        GetServerVersion();
        return;
    }

    /// <summary>
    /// Copies one table's server version into the local record; ServerVersion must already hold the
    /// reply.
    /// </summary>
    public void ReplaceAttr(string fileName)
    {
        if (ServerVersion.gds.ContainsKey(fileName))
        {
            LocalVersion.gds[fileName] = ServerVersion.gds[fileName];
        }
        else
        {
            Debug.LogError("filename version is error");
        }
    }

    /// <summary>
    /// Turns a table marked for download back into a read of the bundled resource. Tables without a
    /// download mark are left unchanged.
    /// </summary>
    public void ForceLoadLocalGDS(string fileName)
    {
        GDSAttr attr = null;
        if (gds_attrs.TryGetValue(fileName, out attr))
        {
            if (attr.isDownload == 1)
            {
                attr.isDownload = 0;
                attr.isLocal = 0;
                attr.Path = "GDS/" + fileName;
            }
        }
    }

    private void GetServerVersion()
    {
        if (!isUpgrade)
        {
            //不升级直接读本地缓存版本的GDS
            foreach (KeyValuePair<string, int> kvp in LocalVersion.gds)
            {
                gds_attrs.Add(kvp.Key, new GDSAttr {
                    Path = "GDS/" + kvp.Key
                });
            }
            return;
        }
        // The map is filled later, in the reply callback, so it is incomplete when this method
        // returns.
        GKNet.Instance.Send<VersionStruct>(NetAPI.GAME_SERVER
        , 13000, null
        , (VersionStruct receive) => {
            ServerVersion = receive;
            CompareVersion();
        });
    }

    private void CompareVersion()
    {
        List<string> gdsNames = new List<string>(ServerVersion.gds.Keys);

        foreach (string GDS_NAME in gdsNames)
        {
            // Filtered tables, and tables not matching the language, get no entry in the map.
            if (filterGDS.Find(f => f == GDS_NAME) != null || !GDS.isMatchLang(GDS_NAME))
                continue;

            int svrVerNum = ServerVersion.gds[GDS_NAME];
            bool exists = LocalVersion.gds.ContainsKey(GDS_NAME);
            bool isUpdate = exists && LocalVersion.gds[GDS_NAME] != svrVerNum ? true : false;
            bool isdownload = true;

            // Example: local version 3, server version 5, and abc_v5.csv already cached: the
            // record moves to 5 and the file is read locally. Without that file, the table is
            // downloaded. With equal versions, the cached file is used if present, otherwise
            // GDS/abc. A table missing from the local record is always downloaded.
            if (exists)
            {
                isdownload = false;
                string localPath = FileSystem.sub_root_gds + GetGDSVer(GDS_NAME, svrVerNum);
                bool fileExists = FileSystem.IsFileExists(localPath);
                if (isUpdate)
                {
                    if (fileExists)
                    {
                        LocalVersion.gds[GDS_NAME] = svrVerNum;
                        gds_attrs.Add(GDS_NAME, new GDSAttr {
                            Path = localPath,
                            isLocal = 1
                        });
                        continue;
                    }
                    isdownload = true;
                }
                else
                {
                    GDSAttr attr = new GDSAttr();
                    attr.Path = fileExists ? localPath : "GDS/" + GDS_NAME;
                    attr.isLocal = Convert.ToInt16(fileExists ? 1 : 0);

                    gds_attrs.Add(GDS_NAME, attr);
                }
            }

            if (isdownload)
            {
                GDSAttr attr = new GDSAttr();
                // Path and URL share one versioned name, so ("abc", 7) is stored as abc_v7.csv and
                // fetched from GDS_SERVER plus abc_v7.csv.
                attr.Path = FileSystem.sub_root_gds + GetGDSVer(GDS_NAME, svrVerNum);
                attr.URL = GetGDSUrl(GDS_NAME, svrVerNum);
                attr.isDownload = 1;
                attr.isLocal = 1;

                gds_attrs.Add(GDS_NAME, attr);

                this.gds_download_count++;
            }
        }
    }


    private string GetGDSUrl(string gdsName, int ver)
    {
        return NetAPI.GDS_SERVER + GetGDSVer(gdsName, ver);
    }

    private string GetGDSVer(string gdsName, int ver)
    {
        return gdsName + "_v" + ver + ".csv";
    }

    /// <summary>
    /// Gets the GD.
    /// </summary>
    public Dictionary<string, GDSAttr> GetGDSAttr
    {
        get
        {
            return gds_attrs;
        }
    }
}

/// <summary>
/// isDownload and isLocal are 0/1 flags. Path is a GDS/-prefixed resource name when isLocal is 0,
/// and a file under sub_root_gds when it is 1.
/// </summary>
public class GDSAttr
{
    public string URL;
    public string Path;
    public short isDownload;
    public short isLocal;
}
