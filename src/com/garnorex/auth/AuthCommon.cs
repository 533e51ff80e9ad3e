/*
 * Authentication enums: account type, where the login came from, and result codes for an
 * account-permission request.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace com.garnorex.auth
{
public enum AuthenticationType
{
	None,
	Master,
	Android,
	Ios,
}

public enum AuthenticationFrom {
	None,
	Mobile,
	GarnorexAccount,
	Facebook,
}

/// <summary>
/// SUCCESS is 0 and every other code is nonzero, so only zero means success.
/// </summary>
public enum AuthResultCode
{
	SUCCESS = 0, //!< 成功
	ERROR_PERMISSION_CANCELLED = 1,	//!< ユーザーがキャンセルした
	ERROR_CANT_FIND_GOOGLE_ACCOUNT = 2,	//!<	Google プレイに登録されたアカウントが一つも無い
	INTENT_ACCESS_PERMISSION = 3,	//!<	ユーザーに権限許可を求める intent を発行したので許可されるのを待つ
	UNKNOWN = 4,	//!<	認証時にハングっていたりその他不明なエラーが発生した
};
}
