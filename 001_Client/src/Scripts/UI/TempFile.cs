/*
 * Stores downloaded bytes in a per-platform local folder, naming each file after the last path
 * segment of its URL. Write and Read on the same URL therefore hit the same file, and any two URLs
 * ending in the same segment share one file.
 */
using System.IO;
using UnityEngine;

public static class TempFile
{
	public static void Write(string strFullUrl, byte[] bytes)
	{
		string fullPath;
		fullPath = PathForDocumentsFile(GetFileName(strFullUrl));

		Debug.Log(string.Format("TempFile.Write : {0}", fullPath));

		File.WriteAllBytes(fullPath, bytes);
	}

	public static bool Read(string strFullUrl, out byte[] bytes)
	{
		string fullPath;
		fullPath = PathForDocumentsFile(GetFileName(strFullUrl));
		
		Debug.Log(string.Format("TempFile.Read : {0}", fullPath));

		if (File.Exists(fullPath)) {
			bytes = File.ReadAllBytes(fullPath);
			return true;
		}

		// A missing file yields an empty array and false rather than null.
		bytes = new byte[0];
		return false;
	}

	public static string PathForDocumentsFile(string filename) {
		string path;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On iOS the last five characters of dataPath are dropped, then one more directory
			// level, before Documents is appended.
			path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			path = path.Substring(0, path.LastIndexOf("/"));
			return Path.Combine(Path.Combine(path, "Documents"), filename);
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			path = Application.persistentDataPath;
			path = path.Substring(0, path.LastIndexOf("/"));
			return Path.Combine(path, filename);
		}
		else
		{
			path = Application.dataPath;
			path = path.Substring(0, path.LastIndexOf("/"));
			return Path.Combine(path, filename);
		}

	}

	public static string GetFileName(string strUrl)
	{
		string strName = strUrl;

		int idx = strUrl.LastIndexOf("/");
		// Everything after the last slash is kept, so "a/b/c.dat" gives "c.dat"; a string with no
		// slash is returned whole.
		if (idx != -1) {
			strName = strUrl.Substring(idx + 1);
		}

		return strName;
	}
}
