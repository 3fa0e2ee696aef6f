using System.IO;
using UnityEngine;

/// <summary>
/// Keeps downloaded files (friend photos) under Application.persistentDataPath/cache, one file a
/// URL, named by the MD5 of the URL.
/// </summary>
public class WWWCache
{
	static string getPath(string url)
	{
		return Path.Combine(Application.persistentDataPath, "cache", MySecurityUtil.GetMd5Hash(url));
	}

	// 저장된 파일이 있으면 그 파일을, 없으면 url 을 읽는다
	public static WWW getWWW(string url)
	{
		string path = getPath(url);
		if( File.Exists(path) )
		{
			return new WWW("file://" + path);
		}
		return new WWW(url);
	}

	public static void save(byte[] bytes, string url)
	{
		string path = getPath(url);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, bytes);
	}
}
