using System.Runtime.CompilerServices;

/// <summary>
/// ログに関するユーティリティクラス.
/// </summary>
public static class LogUtil
{
	/// <summary>
	/// ログを作成する.
	/// </summary>
	/// <param name="color">ログ色.</param>
	/// <param name="title">カスタムタイトル名.</param>
	/// <param name="context">ログ文.</param>
	/// <param name="values">書式化用の値.</param>
	/// <returns></returns>
	static string CreateLog(string color, string title, string context, params object[] values)
	{
		// Returns an empty string whatever the arguments are, so callers get "" and no formatting
		// is done.
		return string.Empty;
	}

	/// <summary>
	/// ログを作成する.
	/// </summary>
	/// <param name="title">ログタイトル.</param>
	/// <returns></returns>
	public static string CreateLog(string title)
	{
		// Returns "" and ignores title.
		return string.Empty;
	}

	/// <summary>
	/// ログを作成する.
	/// </summary>
	/// <param name="title">ログタイトル.</param>
	/// <param name="context">ログ文.</param>
	/// <param name="values">書式化用の値.</param>
	/// <returns></returns>
	public static string CreateLog(string title, string context, params object[] values)
	{
		// Returns "". The values are never formatted.
		return string.Empty;
	}

	/// <summary>
	/// インフォログを作成する.
	/// </summary>
	/// <param name="title">ログタイトル.</param>
	/// <returns></returns>
	public static string CreateInfoLog(string title)
	{
		// Returns "".
		return string.Empty;
	}

	/// <summary>
	/// インフォログを作成する.
	/// </summary>
	/// <param name="title">ログタイトル.</param>
	/// <param name="context">ログ文.</param>
	/// <param name="values">書式化用の値</param>
	/// <returns></returns>
	public static string CreateInfoLog(string title, string context, params object[] values)
	{
		// Returns "". The values are never formatted.
		return string.Empty;
	}

	/// <summary>
	/// ワーニングログを作成する.
	/// </summary>
	/// <param name="title">ログタイトル.</param>
	/// <returns></returns>
	public static string CreateWarningLog(string title)
	{
		// Returns "".
		return string.Empty;
	}

	/// <summary>
	/// ワーニングログを作成する.
	/// </summary>
	/// <param name="title">ログタイトル.</param>
	/// <param name="context">ログ文.</param>
	/// <param name="values">書式化用の値</param>
	/// <returns></returns>
	public static string CreateWarningLog(string title, string context, params object[] values)
	{
		// Returns "".
		return string.Empty;
	}

	/// <summary>
	/// エラーログを作成する.
	/// </summary>
	/// <param name="title">ログタイトル.</param>
	/// <returns></returns>
	public static string CreateErrorLog(string title)
	{
		// Returns "".
		return string.Empty;
	}

	/// <summary>
	/// エラーログを作成する.
	/// </summary>
	/// <param name="title">ログタイトル.</param>
	/// <param name="context">ログ文.</param>
	/// <param name="values">書式化用の値</param>
	/// <returns></returns>
	public static string CreateErrorLog(string title, string context, params object[] values)
	{
		// Returns "".
		return string.Empty;
	}
}
