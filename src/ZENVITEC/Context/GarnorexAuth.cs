/*
 * Turns the callback-based login and token refresh of the auth singleton into coroutines. Each
 * flow sets the web address from the given environment and adds a handler to onAuthFinish that
 * records the result code and the id-change flag. It then starts the operation, waits until the
 * handler has run, and passes both values to dest.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

namespace ZENVITEC.Context
{	
	/// <summary>ネットワークの認証処理</summary>
	public sealed class GarnorexAuth : ContextAbstract
	{
		/// <summary>ネットワーク認証</summary>
		static com.garnorex.auth.GarnorexAuth garnorexAuth
		{
			get{ return com.garnorex.auth.GarnorexAuth.instance; }
		}
	
		/// <summary>認証処理を呼び出します</summary>
		/// <returns>コルーチン</returns>
		/// <param name="dest">戻り値を返すデリゲート.</param>
		public static Coroutine Login( System.Action<com.garnorex.auth.AuthResultCode,bool> dest, Data.Environment environment )
		{
			return StartCoroutine( LoginInternal( dest, environment ) );
		}
		
		/// <param name="dest">戻り値を返すデリゲート.</param>
		/// <summary>認証処理を呼び出します</summary>
		/// <returns>コルーチン</returns>
		public static IEnumerator LoginInternal( System.Action<com.garnorex.auth.AuthResultCode,bool> dest, Data.Environment environment )
		{
			garnorexAuth.SetupWebAddress( environment );
	
			var isFinshAuth = false;
			// SUCCESS is only a starting value. dest receives the code set by the handler, because
			// the wait does not end until the handler has run.
			var resultCode = com.garnorex.auth.AuthResultCode.SUCCESS;
			var isChangeId = false;
	
			// The anonymous handler is added with += and no reference to it is kept, so it cannot
			// be removed, and each call leaves one more subscriber on the singleton's event.
			garnorexAuth.onAuthFinish += delegate( com.garnorex.auth.AuthResultCode code, bool isChange )
			{
				isFinshAuth = true;
				resultCode = code;
				isChangeId = isChange;
			};
	
			garnorexAuth.Login( Environment.activeSystemLanguage );
			
			// WaitUntil is checked once per frame. If onAuthFinish never fires, the coroutine
			// never ends and dest is never called.
			yield return new WaitUntil( () => isFinshAuth );
	
			// dest runs on the coroutine after the wait, not inside the event handler.
			dest( resultCode, isChangeId );
		}

		/// <summary>
		/// トークン再取得
		/// </summary>
		/// <returns>The token.</returns>
		/// <param name="dest">戻り値を返すデリゲート.</param>
		public static Coroutine RefreshToken( System.Action<com.garnorex.auth.AuthResultCode,bool> dest, Data.Environment environment )
		{
			return StartCoroutine( RefreshTokenInternal( dest, environment ) );
		}
		
		/// <summary>
		/// トークン再取得
		/// </summary>
		/// <returns>The token internal.</returns>
		/// <param name="dest">戻り値を返すデリゲート.</param>
		public static IEnumerator RefreshTokenInternal( System.Action<com.garnorex.auth.AuthResultCode,bool> dest , Data.Environment environment )
		{
			// Same flow as LoginInternal, except that the operation started is RefreshToken
			// instead of Login.
			garnorexAuth.SetupWebAddress( environment );

			var isFinshAuth = false;
			var resultCode = com.garnorex.auth.AuthResultCode.SUCCESS;
			var isChangeId = false;

			garnorexAuth.onAuthFinish += delegate( com.garnorex.auth.AuthResultCode code, bool isChange )
			{
				isFinshAuth = true;
				resultCode = code;
				isChangeId = isChange;
			};

			garnorexAuth.RefreshToken();
			
			yield return new WaitUntil( () => isFinshAuth );

			dest( resultCode, isChangeId );
		}
	}
}
