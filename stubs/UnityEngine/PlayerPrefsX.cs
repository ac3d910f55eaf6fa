// A small working replacement for the outside script PlayerPrefsX: arrays kept as text in PlayerPrefs.
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
	static T[] Get<T>(string key) => PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<T[]>(PlayerPrefs.GetString(key)) : new T[0];
	static void Set<T>(string key, T[] value) => PlayerPrefs.SetString(key, JsonSerializer.Serialize(value));

	public static int[] GetIntArray(string key) => Get<int>(key);
	public static void SetIntArray(string key, int[] value) => Set(key, value);
	public static string[] GetStringArray(string key) => Get<string>(key);
	public static void SetStringArray(string key, string[] value) => Set(key, value);
	public static Vector3[] GetVector3Array(string key) => Get<float[]>(key).Select(v => new Vector3(v[0], v[1], v[2])).ToArray();
	public static void SetVector3Array(string key, Vector3[] value) => Set(key, value.Select(v => new[] { v.x, v.y, v.z }).ToArray());
}
