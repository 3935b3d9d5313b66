// Stands in for Easy Save 2 (ES2): saved byte arrays kept as files in Application.persistentDataPath.
using System.IO;
using UnityEngine;

public static class ES2
{
	static string PathOf(string name) { return Path.Combine(Application.persistentDataPath, name); }

	public static void Save(byte[] data, string name)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllBytes(PathOf(name), data);
	}

	public static bool Exists(string name) { return File.Exists(PathOf(name)); }

	public static T[] LoadArray<T>(string name) { return (T[])(object)File.ReadAllBytes(PathOf(name)); }
}
