/*
 * Coroutines that open an in-game web view for a URL, either plainly or with POST data. Each
 * finishes only after the view's close callback sets a local flag, which WaitUntil checks every
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Solnemex.Extension.Standard;
using UnityEngine;
using ZENVITEC.UI;

namespace ZENVITEC.Context
{
	public abstract class WebView : LobbyContextAbstract
	{
		protected WebView() { }
       
		public static IEnumerator ExecuteGetWebView(string openUrl, string buttonText = "OK")
		{
			bool isClose = false;
			InGameWebView panel = InGameWebView.Create(openUrl, buttonText, () =>
			{
				isClose = true;
			});
			yield return new WaitUntil(() => { return isClose; });
		}

		public static IEnumerator ExecutePostWebView(string openUrl, string postData, string buttonText = "OK")
		{
			bool isClose = false;
			InGameWebView panel = InGameWebView.Create(openUrl, postData, buttonText, () =>
			{
				isClose = true;
			});
			yield return new WaitUntil(() => { return isClose; });
		}
	}
}
