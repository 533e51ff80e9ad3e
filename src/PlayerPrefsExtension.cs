using UnityEngine;
using Solnemex.Extension.Standard;

/// <summary>
/// PlayerPrefs関連の拡張.
/// </summary>
public static class PlayerPrefsExtension
{
	/// <summary>
	/// Cache保存を全て削除する.
	/// </summary>
	public static void DeleteAll()
	{
		// Clears every key, including the option keys in Environment.GameConfig.
		PlayerPrefs.DeleteAll();
	}

	/// <summary>
	/// 指定したキーを削除する.
	/// </summary>
	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	/// <summary>
	/// 保存する.
	/// </summary>
	public static void Save()
	{
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 保存済みのKeyか
	/// </summary>
	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	/// <summary>
	/// float型のセーブ.
	/// 保存する値に差異があったらtrue.
	/// </summary>
	public static bool SetFloat(string key, float value)
	{
		// Read the old value before writing so the two can be compared. When the key did not
		// exist, the result is true.
		var getValue = GetFloatTry(key);
		PlayerPrefs.SetFloat(key, value);
		// Returns true when the key is new or the value differs, and false only when the same
		// value was already stored.
		return !(getValue != null && (getValue.Value == value));
	}

	/// <summary>
	/// floatで保存.
	/// </summary>
	public static void Set(string key, float value)
	{
		PlayerPrefsExtension.SetFloat(key, value);
	}

	/// <summary>
	/// bool型のセーブ.
	/// 保存する値に差異があったらtrue.
	/// </summary>
	public static bool SetBool(string key, bool value)
	{
		var getValue = GetBoolTry(key);
		// A bool is stored as its string form, "True" or "False", not as an int.
		PlayerPrefs.SetString(key, value.ToString());
		return !(getValue != null && (getValue.Value == value));
	}

	/// <summary>
	/// boolで保存.
	/// </summary>
	public static void Set(string key, bool value)
	{
		PlayerPrefsExtension.SetBool(key, value);
	}

	/// <summary>
	/// int型のセーブ.
	/// 保存する値に差異があったらtrue.
	/// </summary>
	public static bool SetInt(string key, int value)
	{
		var getValue = GetIntTry(key);
		// Writes the new value even when it is unchanged. The return value only reports whether it
		// differed.
		PlayerPrefs.SetInt(key, value);
		return !(getValue != null && getValue.Value == value);
	}

	/// <summary>
	/// intで保存.
	/// </summary>
	public static void Set(string key, int value)
	{
		PlayerPrefsExtension.SetInt(key, value);
	}

	/// <summary>
	/// string型のセーブ.
	/// 保存する値に差異があったらtrue.
	/// </summary>
	public static bool SetString(string key, string value)
	{
		var getValue = GetStringTry(key);
		// A null new value compared with a stored value counts as a difference.
		PlayerPrefs.SetString(key, value);
		return !(getValue != null && getValue == value);
	}

	/// <summary>
	/// stringで保存.
	/// </summary>
	public static void Set(string key, string value)
	{
		PlayerPrefsExtension.SetString(key, value);
	}

	/// <summary>
	/// float型のセーブファイルからキーを検索して値を取得する.
	/// </summary>
	public static float GetFloat(string key)
	{
		return PlayerPrefs.GetFloat(key);
	}

	/// <summary>
	/// float型のセーブファイルからキーを検索して値を取得する.
	/// キーが無かったらnull.
	/// </summary>
	public static float? GetFloatTry(string key)
	{
		// HasKey is checked first, so this Get never writes the default 0. A missing key gives
		// null.
		return HasKey(key) ? (float?)Get(key, 0f) : null;
	}

	/// <summary>
	/// floatで取得.
	/// </summary>
	public static float Get(string key, float defVal)
	{
		if (!HasKey(key))
		{
			// A read of a missing key stores defVal, so later HasKey calls return true.
			Set(key, defVal);
		}
		return GetFloat(key);
	}

	/// <summary>
	/// bool型のセーブファイルからキーを検索して値を取得する.
	/// </summary>
	public static bool GetBool(string key)
	{
		// The stored string is turned into a bool by the ToBoolean extension.
		return PlayerPrefs.GetString(key).ToBoolean();
	}

	/// <summary>
	/// bool型のセーブファイルからキーを検索して値を取得する.
	/// キーが無かったらnull.
	/// </summary>
	public static bool? GetBoolTry(string key)
	{
		// The false default is never written, because the key is known to exist here.
		return HasKey(key) ? (bool?)Get(key, false) : null;
	}

	/// <summary>
	/// boolで取得.
	/// </summary>
	public static bool Get(string key, bool defVal)
	{
		if (!HasKey(key))
		{
			// Stored as the string form of defVal.
			Set(key, defVal);
		}
		return GetBool(key);
	}

	/// <summary>
	/// int型のセーブファイルからキーを検索して値を取得する.
	/// </summary>
	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	/// <summary>
	/// int型のセーブファイルからキーを検索して値を取得する.
	/// </summary>
	public static int? GetIntTry(string key)
	{
		return HasKey(key) ? (int?)Get(key, 0) : null;
	}

	/// <summary>
	/// intで取得.
	/// </summary>
	public static int Get(string key, int defVal)
	{
		if (!HasKey(key))
		{
			// Stored through SetInt, which first calls GetIntTry on the missing key and gets null.
			Set(key, defVal);
		}
		return GetInt(key);
	}

	/// <summary>
	/// string型のセーブファイルからキーを検索して値を取得する.
	/// </summary>
	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	/// <summary>
	/// string型のセーブファイルからキーを検索して値を取得する.
	/// </summary>
	public static string GetStringTry(string key)
	{
		// The key exists here, so the null passed as the default is never stored.
		return HasKey(key) ? Get(key, null) : null;
	}

	/// <summary>
	/// stringで取得.
	/// </summary>
	public static string Get(string key, string defVal)
	{
		if (!HasKey(key))
		{
			// A null defVal is passed on to PlayerPrefs.SetString.
			Set(key, defVal);
		}
		return GetString(key);
	}



}
