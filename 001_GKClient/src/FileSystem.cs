using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The client's files on the device: the download cache (version list, GDS tables, bundle
/// versions) and the player's avatar, all under the application's persistent data folder.
/// </summary>
public class FileSystem
{
	public static string sub_root_cache
	{
		get { return Application.persistentDataPath + "/cache/"; }
	}

	public static string sub_root_gds
	{
		get { return sub_root_cache + "gds/"; }
	}

	public static string root_avatar
	{
		get { return Application.persistentDataPath + "/avatar/"; }
	}

	public static void CreateCacheDir(string dir)
	{
		if (!Directory.Exists(dir))
		{
			Directory.CreateDirectory(dir);
		}
	}

	public static bool IsFileExists(string path)
	{
		return File.Exists(path);
	}

	public static string ReadAllText(string path)
	{
		return File.ReadAllText(path);
	}

	/// <summary>
	/// The cache path of a named file for one cache id, e.g. ("bundle_version", "3_1.0.2") gives
	/// ".../cache/bundle_version_3_1.0.2"; the folder is made when missing.
	/// </summary>
	public static string CacheFilePath(string name, string id)
	{
		CreateCacheDir(sub_root_cache);
		return sub_root_cache + name + "_" + id;
	}

	/// <summary>
	/// Writes the text, or appends it. With an md5 given, content whose sum differs is not written.
	/// </summary>
	public static bool WriteToCacheFile(string path, string text, string md5, bool append)
	{
		return WriteToCacheFile(path, Encoding.UTF8.GetBytes(text), md5, append);
	}

	public static bool WriteToCacheFile(string path, byte[] bytes, string md5, bool append)
	{
		if (!string.IsNullOrEmpty(md5) && Utils.Md5Sum(bytes) != md5.ToLowerInvariant())
		{
			return false;
		}
		CreateCacheDir(Path.GetDirectoryName(path));
		using (FileStream stream = new FileStream(path, append ? FileMode.Append : FileMode.Create))
		{
			stream.Write(bytes, 0, bytes.Length);
		}
		return true;
	}

	/// <summary>
	/// Deletes the download cache (version list and GDS tables), so the next start fetches them again.
	/// </summary>
	public static void CleanCache()
	{
		if (Directory.Exists(sub_root_cache))
		{
			Directory.Delete(sub_root_cache, true);
		}
	}

	/// <summary>
	/// Deletes the player's message database.
	/// </summary>
	public static void CleanMessageDB()
	{
		MessageProxy.Instance.CleanMessageDB();
	}
}
