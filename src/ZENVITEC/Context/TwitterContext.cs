/*
 * Posts a tweet through the statuses update endpoint using the Fabric Twitter session, signing
 * each request with an OAuth 1.0 HMAC-SHA1 Authorization header. Login waits until either a
 * session or an error exists. Tweet builds the form body and calls CreateOAuthHeader, which reads
 * Twitter.Session.authToken and so needs a logged-in session first. The header combines consumer
 * credentials, the session token, a fresh nonce and timestamp, and the tweet text, passing every
 * signed piece through the escaping and URL normalization helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Solnemex.Extension.Standard;
using Fabric.Twitter;
using UnityEngine;
using ZENVITEC.UI;

namespace ZENVITEC.Context
{
	public abstract class TwitterContext : LobbyContextAbstract
	{
		protected TwitterContext() { }

		/// <summary>
		/// ツイートAPIのURL.
		/// </summary>
		public static readonly string StatusesUpdateUrl = "https://api.twitter.com/1.1/statuses/update.json";

		//ConsumerとSecret
		public static readonly string ConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
		public static readonly string ConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";

		/// <summary>
		/// ログイン処理
		/// </summary>
		public static IEnumerator Login()
		{
			// When no session exists, LogIn is started and its callbacks set these locals. The
			// loop then yields each frame, with no time limit, until one of them is set. An
			// existing session skips both steps.
			TwitterSession session = Twitter.Session;
			ApiError error = null;
			if (session.IsNull())
			{
				Twitter.LogIn((inSession) =>
				{
					session = inSession;
				}, (inError) =>
				{
					error = inError;
				});
			}
			while (session.IsNull() && error.IsNull())
			{
				yield return null;
			}

			// On error it shows the code and message and waits until the popup closes.
			if (!error.IsNull())
			{
                yield return ContextAbstract.StartCoroutine(OkPopupView.Execute("ログインエラー", string.Format("Code : {0} \n Message : {1}", error.code, error.message)));
			}
		}

		/// <summary>
		/// ツイート.
		/// </summary>
		public static IEnumerator Tweet(Action<bool> resCallback, string message)
		{
			// The body holds only status, and the same message goes to CreateOAuthHeader because
			// body parameters must be part of the signature.
			WWWForm form = new WWWForm();
			form.AddField("status", message);
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers.Add("Authorization", CreateOAuthHeader(message));
			var www = new WWW(StatusesUpdateUrl, form.data, headers);
			
			yield return www;
			
			if (!resCallback.IsNull())
			{
				resCallback(String.IsNullOrEmpty(www.error));
			}

			if (!String.IsNullOrEmpty(www.error))
			{
				yield return ContextAbstract.StartCoroutine(OkPopupView.Execute("エラー", www.error + "\n" + www.text));
			}
			www.Dispose();
		}

		/// <summary>
		/// Twitter apiを使用するために必要なヘッダーを作成する
		/// (Twitter.Sessionで取得できる情報と、送信したい内容を元にOuth1.0規格のヘッダーを作成する）
		/// </summary>
		protected static string CreateOAuthHeader(string tweetMessage)
		{
			AuthToken authToken = Twitter.Session.authToken;
			//https://dev.twitter.com/oauth/overview/authorizing-requests
			#region Oauthパラメーター（RFC 5849　2.3参照）
			Dictionary<string, string> tweetParam = new Dictionary<string, string>();
			//postなパラメーター達
			tweetParam.Add("oauth_consumer_key", ConsumerKey);
			tweetParam.Add("oauth_nonce", CreateRandom());
			tweetParam.Add("oauth_signature_method", "HMAC-SHA1");
			tweetParam.Add("oauth_timestamp", CreateTimeStamp());
			tweetParam.Add("oauth_token", authToken.token);
			tweetParam.Add("oauth_version", "1.0");
			tweetParam.Add("status", tweetMessage);

			//署名のみのパラメーター達
			Dictionary<string, string> keyParam = new Dictionary<string, string>();
			// The secrets only go into the signing key, never into the signed parameters or the
			// header.
			keyParam.Add("oauth_consumer_secret", ConsumerSecret);
			keyParam.Add("oauth_token_secret", authToken.secret);
			#endregion

			#region signature base string
			//https://dev.twitter.com/oauth/overview/creating-signatures
			StringBuilder baseString = new StringBuilder();
			// The keys were added in ascending order, so the base string lists them sorted as
			// escaped "key=value" joined by "&".
			foreach (var param in tweetParam)
			{
				if (baseString.Length > 0)
				{
					baseString.Append("&");
				}
				baseString.AppendFormat("{0}={1}", EscapeURL(param.Key), EscapeURL(param.Value));
			}
			#endregion

			#region 署名・署名鍵の作成
			//https://dev.twitter.com/oauth/overview/creating-signatures
			//署名は、signature base stringをHMAC-SHA1で暗号化し、Base64エンコードする事で作成される。
			//暗号化の鍵は、signature base string中におられないClientとTokenのSecretにより生成される。
			//各々EurlEncodeして、Kとして＆の文字で連結することで作成される。

			//署名鍵の作成
			string signing_key = string.Format("{0}&{1}", EscapeURL(keyParam["oauth_consumer_secret"]), EscapeURL(keyParam["oauth_token_secret"]));
			//署名

			string signature_Base = string.Format("{0}&{1}&{2}", "POST", EscapeURL(NormalizeURL(StatusesUpdateUrl)), EscapeURL(baseString.ToString()));
			// The signed text joins POST, the escaped normalized URL and the escaped parameter
			// string with &, so values end up escaped twice. A space in the status becomes %20 in
			// baseString and %2520 here. Escaping leaves only ASCII characters, so ASCII encoding
			// loses nothing.
			HMACSHA1 sha = new HMACSHA1(System.Text.Encoding.ASCII.GetBytes(signing_key));
			byte[] hash = sha.ComputeHash(System.Text.Encoding.ASCII.GetBytes(signature_Base));
			string signature = System.Convert.ToBase64String(hash);

			#endregion

			#region Authrization ヘッダー

			//ヘッダーの作成
			//署名鍵の作成に使用するパラメーターは署名鍵のみに使い、ヘッダーには含めない

			//ソート
			List<KeyValuePair<string, string>> sortParam = new List<KeyValuePair<string, string>>(tweetParam);
			sortParam.Sort((KeyValuePair<string, string> pair1, KeyValuePair<string, string> pair2) =>
			{
				return string.Compare(pair1.Key, pair2.Key);
			});

			//署名をadd
			sortParam.Add(new KeyValuePair<string, string>("oauth_signature", signature));


			// Builds "OAuth " followed by comma-separated key="value" pairs.
			baseString = new StringBuilder();
			foreach (var param in sortParam)
			{
				if (baseString.Length > 0)
				{
					baseString.Append(",");//Strig.Joinがないと思うのでループにて処理・・・
				}
				else
				{
					baseString.Append("OAuth ");//Oauth Headerの識別子
				}
				// Every tweetParam entry, status included, goes into the header, each escaped
				// once; a '=' in the Base64 signature becomes %3D.
				baseString.AppendFormat("{0}=\"{1}\"", EscapeURL(param.Key), EscapeURL(param.Value));
			}

			#endregion

            return baseString.ToString();
		}

		#region 必要な書式に整える系

		/// <summary>
		/// oauth_timestamp作成
		/// UTC基準のUnixtime作成
		/// </summary>
		protected static string CreateTimeStamp()
		{
			// Seconds since the Unix epoch in UTC, rounded to a whole number by Convert.ToInt64.
			return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
		}

		/// <summary>
		/// oauth_nonce作成、 32bit符号なし整数裏返したHEX(16進数8首）
		/// </summary>
		protected static string CreateRandom()
		{
			byte[] bytes = new byte[4];
			using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
			{
				rng.GetBytes(bytes);
			}
			// Four random bytes are read as an Int32 and the mask clears the sign bit, giving 0 to
			// 2147483647. This is written as unpadded uppercase hex of one to eight digits; bytes
			// reading as -1 give 7FFFFFFF.
			return (BitConverter.ToInt32(bytes, 0) & Int32.MaxValue).ToString("X");
		}

		/// <summary>
		/// .NETの日本語URLエンコードが間違っているので、必要な対応を入れる。
		/// </summary>
		protected static string EscapeURL(string rawStr)
		{
            //https://dev.twitter.com/oauth/overview/percent-encoding-parameters

			//C#のQueryEscapeが、小文字が含まれる英数字と -, _, ~, ., * 以外文字をエスケープしているので、
			//大文字に変換する必要がある。
			//PHPのrawUrlEncodeは . _ ~ - * 以外をエスケープするが、twitterは上記の通り。
			//また、.NETは ~をパーセントエンコードするが、Twitterは除くので、置き換える必要がある。
			//.NETのEscapeURLは、括弧()、感嘆符!、シングルクォート('), ドル($), アスタリスク(*)
			//もの４種類をエスケープ対象外になる・・．

			string str = Uri.EscapeDataString(rawStr);

			//対応が必要なので、ヘッダーに詰める前に調整（キーの方には適用不要、というかしたらあかんやつや・・）
            string pattern = "(%[0-9a-f][0-9a-f])";
            // The pattern only matches lowercase hex digits, so %2f becomes %2F, while escapes
            // already in uppercase are left as they are.
            str = System.Text.RegularExpressions.Regex.Replace(str, pattern, (System.Text.RegularExpressions.Match m) =>
            {
                return m.Value.ToUpper();
            });

			//エスケープされない上記４種の文字と、~を置き換える
			//drop some characters from encoded string
			str = str.Replace("(", "%28").Replace(")", "%29").Replace("$", "%24").Replace("!", "%21").Replace("*", "%2A").Replace("'", "%27");
			// The outcome is the same whether or not EscapeDataString already escaped these
			// characters: a(b)~ always becomes a%28b%29~.
			return str.Replace("%7E", "~");
		}

		/// <summary>
		/// twitterで規定している、URLの正規化を実装する。
		/// </summary>
		/// <param name="urlStr"></param>
		/// <returns></returns>
		protected static string NormalizeURL(string urlStr)
		{
			Uri url = new Uri(urlStr);
			//normalizes the URL specified and builds the base string
			string normalized_url = string.Format("{0}://{1}", url.Scheme, url.Host);

			//スキームとポートが合致した時はポートを含まない。
			//The port component is elided only if it is identical to the default port assigned to the URI's scheme.
			if (!(url.Scheme == "http" && url.Port == 80) && !(url.Scheme == "https" && url.Port == 443))
			{
				normalized_url += ":" + url.Port;
            }

			//query, fragmentは含まない
			normalized_url += url.AbsolutePath;
			return normalized_url;
		}

		#endregion
	}
}
