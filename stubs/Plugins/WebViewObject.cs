// Stand-in for unity-webview's WebViewObject: there is no native web view here, so a page is fetched (with its post data) and logged, not shown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	// No page runs a script here to call back, and there is no native view to place or show.
	public void Init(Action<string> cb) { }
	public void SetMargins(int left, int top, int right, int bottom) { }
	public void SetVisibility(bool v) { }
	public void LoadURL(string url) { this.StartCoroutine(this.Fetch(new WWW(url))); }
	public void LoadURL(string url, string postData)
	{
		var headers = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
		this.StartCoroutine(this.Fetch(new WWW(url, Encoding.UTF8.GetBytes(postData ?? ""), headers)));
	}

	IEnumerator Fetch(WWW www)
	{
		yield return www;
		Debug.Log("[WebView] " + www.url + (string.IsNullOrEmpty(www.error) ? " loaded, " + www.bytes.Length + " bytes" : " failed: " + www.error));
	}
}
