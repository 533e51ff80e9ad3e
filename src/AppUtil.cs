using System;
using UnityEngine;
using static PacketAuthRequest;
using ZENVITEC;
using Solnemex.Extension.Standard;

/// <summary>
/// Application util
/// </summary>
public static class AppUtil {
	/// <summary>
	/// Cached after the first lookup; an empty result is fetched again on the next read.
	/// </summary>
	private static string _appVersion;
	/// <summary>
	/// get application version
	/// </summary>
	public static string appVersion {
		get {
			// Always asks the Android package manager, so reading this on other platforms goes
			// through AndroidJavaClass.
			return _appVersion.IsNullOrEmpty() ? (_appVersion = AppUtil_Android.GetVersionString()) : _appVersion;
		}
	}

	/// <summary>
	/// get current system language to kpi type.
	/// </summary>
	/// <returns>kpi type</returns>
	public static KPI_TYPE CurrentSystemLanguageToDevideKpiType() {
		return SystemLanguageToDevideKpiType(ZENVITEC.Environment.activeSystemLanguage);
	}

	/// <summary>
	/// system language to kpi type.
	/// </summary>
	/// <param name="lang">system language</param>
	/// <returns>kpi type</returns>
	public static KPI_TYPE SystemLanguageToDevideKpiType(SystemLanguage lang) {
		var devideKpiType = KPI_TYPE.NORTH_AMERICA;

		switch (lang) {
		case SystemLanguage.Japanese:
			devideKpiType = KPI_TYPE.JAPAN;
			break;

		case SystemLanguage.Korean:
			devideKpiType = KPI_TYPE.KOREA;
			break;

		case SystemLanguage.ChineseSimplified:
		// Plain Chinese is treated as Simplified here and in SystemLanguageToCode.
		case SystemLanguage.Chinese:
			devideKpiType = KPI_TYPE.CHINA;
			break;

		case SystemLanguage.ChineseTraditional:
			devideKpiType = KPI_TYPE.TAIWAN;
			break;
		}

		return devideKpiType;
	}

	/// <summary>
	/// get current system language to code.
	/// </summary>
	/// <returns>code</returns>
	public static string CurrentSystemLanguageToCode() {
		return SystemLanguageToCode(ZENVITEC.Environment.activeSystemLanguage);
	}

	/// <summary>
	/// system language to code.
	/// </summary>
	/// <param name="lang">system language</param>
	/// <returns>code</returns>
	public static string SystemLanguageToCode(SystemLanguage lang) {
		var code = "en";

		switch (lang) {
		case SystemLanguage.Japanese:
			code = "ja";
			break;

		case SystemLanguage.Korean:
			code = "ko";
			break;

		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.Chinese:
			code = "zh-cn";
			break;

		case SystemLanguage.ChineseTraditional:
			code = "zh-tw";
			break;
		}

		return code;
	}
}
