/*
 * Sends form-encoded POST requests to a game server and turns the JSON replies into typed result
 * objects. Each endpoint method builds a base dictionary of id, token, platform and distribution
 * codes, adds its own fields and calls SendWebAPIRequest, which runs a coroutine that loads
 * through Load.LoadByWWW with a fresh WWW per attempt and passes the parsed result, or null if the
 * load timed out, to the caller's callback. WebAPIResult.ParseInternal maps the HTTP error text to
 * a result code and only on success hands the JSON to the subclass Parse. OpenWebView instead
 * posts the same kind of form to a web view page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ZENVITEC.Context;
using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC.Web {
    public abstract class WebAPI : ContextAbstract {
        // ignition API
        const string reviewInformationUri = "ignition/reviewinformation/";
        /// <summary>
        /// These relative paths are joined onto the caller's server address by CreateWebWWW.
        /// </summary>
        const string checkGameMaintenanceUri = "ignition/gamemaintenance/";
        const string checkOpenBrowserUri = "ignition/openbrowser/";
        const string checkDisplayTitleUri = "ignition/displaytitle/";
        const string registerReviewUserUri = "ignition/registerreviewuser/";
        const string checkTermsDisplayUri = "terms/display/";
        const string agreementTermsUri = "terms/agreement/";
        /// <summary>
        /// Joined onto openUri rather than the API address, by OpenWebViewInternal.
        /// </summary>
        const string showLoginUri = "shop/login/";

        protected WebAPI() {
        }

        public static string PlatformCodeToStringCode(PlatformCode code) {
            // Unlisted codes fall through to null, which CreatePostData then sends as an empty
            // value.
            switch(code) {
                case PlatformCode.Android:  return "android";
                case PlatformCode.iPhone:   return "iphone";
                case PlatformCode.Facebook: return "facebook";
            }
            return null;
        }
        public static string DistributionCodeToStringCode(DistributionCode code) {
            // Likewise returns null for any code not listed.
            switch(code) {
                case DistributionCode.Garnorex:      return "garnorex";
                case DistributionCode.GooglePlay:   return "googleplay";
                case DistributionCode.Amazon:       return "amazon";
                case DistributionCode.Lguplus:      return "lguplus";
                case DistributionCode.TStore:       return "tstore";
                case DistributionCode.KT:           return "kt";
            }
            return null;
        }

        /// <summary>
        /// Joins pairs as "key=value&amp;key=value" in dictionary order; keys and values are
        /// URL-escaped, and a null value is sent as empty. Example: {a:1, b:"x"}
        /// gives "a=1&amp;b=x". An empty dictionary gives "".
        /// </summary>
        public static string CreatePostData(Dictionary<string, object> postParam) {
            var postList = new List<string>();
            foreach(var data in postParam) {
                // Convert.ToString gives the text form of each value, e.g. an int 3 becomes "3",
                // before escaping.
                postList.Add(string.Format("{0}={1}", WWW.EscapeURL(data.Key), WWW.EscapeURL(Convert.ToString(data.Value))));
            }

            return string.Join("&", postList.ToArray());
        }

        public static WWW CreateWebWWW(string address, string path, Dictionary<string, object> postParam) {
            // The endpoint path is appended to the base address, e.g. a server root plus
            // "terms/display/".
            var target = PathExtension.CombineUri(address, path);

            var post = CreatePostData(postParam);
            // The form string is sent as UTF-8 bytes; giving WWW a body makes it issue a POST.
            var postData = Encoding.UTF8.GetBytes(post);

            var headers = new Dictionary<string, string>();
            // Tells the server to read the body as form fields.
            headers.Add("Content-Type", "application/x-www-form-urlencoded");

            return new WWW(target, postData, headers);
        }

        /// <summary>
        /// Builds the fields the server expects on most endpoints.
        /// </summary>
        public static Dictionary<string, object> CreateBasePostDic(string garnorexId, string garnorexToken, PlatformCode platformCode, DistributionCode distributionCode) {
            // Both codes may be null; see the converters above.
            var platformStr = PlatformCodeToStringCode(platformCode);
            var distributionStr = DistributionCodeToStringCode(distributionCode);

            var postData = new Dictionary<string, object>();
            // These four key names are shared by every request except CheckTermsDisplay, which
            // omits platform_code.
            postData.Add("garnorex_id", garnorexId);
            postData.Add("garnorex_token", garnorexToken);
            postData.Add("platform_code", platformStr);
            postData.Add("distribution_code", distributionStr);
            return postData;
        }

        public static Dictionary<string, object> CreateBasePostDic(string garnorexId, string garnorexToken, DistributionCode distributionCode) {
            var distributionStr = DistributionCodeToStringCode(distributionCode);

            var postData = new Dictionary<string, object>();
            postData.Add("garnorex_id", garnorexId);
            postData.Add("garnorex_token", garnorexToken);
            postData.Add("distribution_code", distributionStr);
            return postData;
        }
    
        public static Coroutine SendWebAPIRequest<T>(Action<T> dest, string address, string path, Dictionary<string, object> postData)
        where T : WebAPIResult, new() {
            // The returned Coroutine lets the caller yield until the request finishes and dest has
            // run.
            return StartCoroutine(SendWebAPIRequestInternal<T>(dest, address, path, postData));
        }

        static IEnumerator SendWebAPIRequestInternal<T>(Action<T> dest, string address, string path, Dictionary<string, object> postData)
        where T : WebAPIResult, new() {
            // A null callback is replaced by a no-op so the final call cannot throw.
            if(dest.IsNull()) {
                dest = (T res) => {};
            }

            // Stays null unless the load callback runs without a timeout.
            var result = (T)null;
            // The factory lambda builds a fresh WWW per attempt, so each retry resends the same
            // post data; webApiRetryCount and webApiTimeout are passed as the retry and timeout
            // arguments of LoadByWWW.
            yield return Load.LoadByWWW(
                (WWW res, bool isTout) => {
                    // A timed-out response is not parsed, leaving result null.
                    if(isTout) {
                        return;
                    }
                    // The new() constraint allows building T here; ParseInternal fills resultCode
                    // and, on success, the fields.
                    result = new T();
                    result.ParseInternal(res);
                },
                () => {
                    return CreateWebWWW(address, path, postData);
                },
                Environment.webApiRetryCount,
                Environment.webApiTimeout
            );

            // Callers must check for null before reading resultCode, since a timeout delivers
            // null.
            dest(result);
        }

        /// <summary>
        /// アプリの審査中かどうかの確認
        /// </summary>
        public static Coroutine ReviewInformation(Action<ReviewInformationResult> dest, string address, string garnorexId, string garnorexToken, PlatformCode platformCode, DistributionCode distributionCode) {
            // Each endpoint method below follows this pattern: base fields, any extras, then a
            // typed request whose type parameter picks the Parse that reads the reply.
            var postData = CreateBasePostDic(garnorexId, garnorexToken, platformCode, distributionCode);
            return SendWebAPIRequest<ReviewInformationResult>(dest, address, reviewInformationUri, postData);
        }

        /// <summary>
        /// ゲームメンテナンス中かどうかの確認
        /// </summary>
        public static Coroutine CheckGameMaintenance(Action<CheckGameMaintenanceResult> dest, string address, string garnorexId, string garnorexToken, PlatformCode platformCode, DistributionCode distributionCode) {
            var postData = CreateBasePostDic(garnorexId, garnorexToken, platformCode, distributionCode);
            return SendWebAPIRequest<CheckGameMaintenanceResult>(dest, address, checkGameMaintenanceUri, postData);
        }

        /// <summary>
        /// ブラウザを開くかどうかの確認
        /// </summary>
        public static Coroutine CheckOpenBrowser(Action<CheckOpenBrowserResult> dest, string address, string garnorexId, string garnorexToken, PlatformCode platformCode, DistributionCode distributionCode) {
            var postData = CreateBasePostDic(garnorexId, garnorexToken, platformCode, distributionCode);
            return SendWebAPIRequest<CheckOpenBrowserResult>(dest, address, checkOpenBrowserUri, postData);
        }

        /// <summary>
        /// タイトル画面を表示するかどうかの確認
        /// </summary>
        public static Coroutine CheckDisplayTitle(Action<CheckDisplayTitleResult> dest, string address, string garnorexId, string garnorexToken, PlatformCode platformCode, DistributionCode distributionCode) {
            var postData = CreateBasePostDic(garnorexId, garnorexToken, platformCode, distributionCode);
            return SendWebAPIRequest<CheckDisplayTitleResult>(dest, address, checkDisplayTitleUri, postData);
        }

		/// <summary>
		/// 審査一時起動したユーザの記録
		/// 審査中かどうか
		/// 審査用バージョン
		/// 時刻調査用
		/// </summary>
		public static Coroutine RegisterReviewUser(Action<RegisterReviewUserResult> dest, string address, string garnorexId, string garnorexToken, PlatformCode platformCode, DistributionCode distributionCode, string reviewVersion) {
			var postData = CreateBasePostDic(garnorexId, garnorexToken, platformCode, distributionCode);
			// Added on top of the four base fields.
			postData.Add("review_version", reviewVersion);
			return SendWebAPIRequest<RegisterReviewUserResult>(dest, address, registerReviewUserUri, postData);
		}

		/// <summary>
		/// 規約確認画面を表示するかどうかの確認
		/// </summary>
		public static Coroutine CheckTermsDisplay(Action<CheckTermsDisplayResult> dest, string address, string garnorexId, string garnorexToken, DistributionCode distributionCode, string countryCode) {
			// Uses the overload without a platform code, so platform_code is absent from this
			// request.
			var postData = CreateBasePostDic(garnorexId, garnorexToken, distributionCode);
			postData.Add("country_code", countryCode);
			return SendWebAPIRequest<CheckTermsDisplayResult>(dest, address, checkTermsDisplayUri, postData);
		}

		/// <summary>
		/// 規約同意済みユーザの記録
		/// </summary>
		public static Coroutine AgreementTerms(Action<AgreementTermsResult> dest, string address, string garnorexId, string garnorexToken, PlatformCode platformCode, DistributionCode distributionCode, string countryCode, int versionNumber) {
			var postData = CreateBasePostDic(garnorexId, garnorexToken, platformCode, distributionCode);
			postData.Add("country_code", countryCode);
			// The int is sent as its decimal text, so 2 is posted as "2".
			postData.Add("version_number", versionNumber);
			return SendWebAPIRequest<AgreementTermsResult>(dest, address, agreementTermsUri, postData);
		}

		/// <summary>
		/// WebView起動
		/// </summary>
		public static Coroutine OpenWebView(Action dest, string garnorexId, string garnorexToken, PlatformCode platformCode, DistributionCode distributionCode, string openUri, string redirectUri, Data.Environment environment) {
			// Same coroutine pattern as SendWebAPIRequest, but the outcome is a web view rather
			// than a parsed reply.
			return StartCoroutine(OpenWebViewInternal(dest, garnorexId, garnorexToken, platformCode, distributionCode, openUri, redirectUri, environment));
		}

		static IEnumerator OpenWebViewInternal(Action dest, string garnorexId, string garnorexToken, PlatformCode platformCode, DistributionCode distributionCode, string openUri, string redirectUri, Data.Environment environment) {
			// A null callback becomes a no-op, as in SendWebAPIRequestInternal.
			if(dest.IsNull()) {
				dest = () => {};
			}

			// Same base fields as the HTTP endpoints.
			var postData = CreateBasePostDic(garnorexId, garnorexToken, platformCode, distributionCode);
			postData.Add("redirect_page", redirectUri);

			// The app version is added only when the environment's CheckReview returns true.
			if(environment.CheckReview()) {
				postData.Add("version", Environment.appVersion);
			}

			var postParam = WebAPI.CreatePostData(postData);

			// Appends "shop/login/" to the given site root to form the address the web view opens.
			openUri = PathExtension.CombineUri(openUri, showLoginUri);
			// dest runs only after the web view coroutine finishes.
			yield return ContextAbstract.StartCoroutine(Context.WebView.ExecutePostWebView(openUri, postParam, "OK"));

			dest();
		}

        /// <summary>
        /// Base for every reply type: ParseInternal sets resultCode from the WWW error and calls
        /// the subclass Parse only for a successful response.
        /// </summary>
        public abstract class WebAPIResult {
            protected WebAPIResult() {
            }

            /// <summary>
            /// Set by ParseInternal; callers read it before trusting the typed fields.
            /// </summary>
            public WebAPIResultCode resultCode { get; set; }

            /// <summary>
            /// Subclasses read their own keys from the decoded reply; called only for an OK
            /// response.
            /// </summary>
            protected abstract void Parse(LitJson.JsonData json);

            internal virtual void ParseInternal(WWW www) {
                // Starts as Unknown so an unmatched error leaves that value.
                resultCode = WebAPIResultCode.Unknown;

                var responseHeader = www.responseHeaders;
                // An empty error text means the request succeeded.
                if (string.IsNullOrEmpty(www.error)) {
                    resultCode = WebAPIResultCode.OK;
                } else if (www.error.IndexOf("400") >= 0) {
                    resultCode = WebAPIResultCode.ErrorRequest;
                } else if (www.error.IndexOf("401") >= 0) {
                    resultCode = WebAPIResultCode.ErrorAuthFail;
                } else if (www.error.IndexOf("404") >= 0) {
                    resultCode = WebAPIResultCode.ErrorNotFound;
                } else if (www.error.IndexOf("500") >= 0) {
                    resultCode = WebAPIResultCode.ErrorAPIExecute;
                } else {
                    resultCode = WebAPIResultCode.Unknown;
                }

                // On any failure Parse is skipped, so the fields keep their constructor defaults.
                if(resultCode != WebAPIResultCode.OK) {
                    return;
                }

                // The body is decoded as UTF-8 and parsed with LitJson; each Parse casts the keys
                // it reads to fixed types, so the reply must carry them with those types.
                var responseStr = Encoding.UTF8.GetString(www.bytes);
                var json = LitJson.JsonMapper.ToObject(responseStr);
                Parse(json);
            }
        }


        // ignition API Result Types

        ///<summary>
        /// アプリの審査中かどうかの確認結果結果
        ///</summary>
        public class ReviewInformationResult : WebAPIResult {
            /// <summary>
            /// These defaults stand whenever the request fails and Parse is not run.
            /// </summary>
            public ReviewInformationResult() {
                is_under_review = true;
                review_version = "1000000";
            }

            public virtual bool is_under_review { get; set; }
            public virtual string review_version { get; set; }


            protected override void Parse(LitJson.JsonData json) {
                // Property names match the JSON keys they are read from, here and in the other
                // result types.
                is_under_review = (bool)json["is_under_review"];
                review_version = (string)json["review_version"];
            }
        }

        ///<summary>
        /// ゲームメンテナンス中かどうかの確認
        ///</summary>
        public class CheckGameMaintenanceResult : WebAPIResult {
            public CheckGameMaintenanceResult() {
            }

            public virtual bool is_game_maintenance { get; set; }

            protected override void Parse(LitJson.JsonData json) {
                is_game_maintenance = (bool)json["is_game_maintenance"];
            }
        }

        ///<summary>
        /// ブラウザを開くかどうかの確認
        ///</summary>
        public class CheckOpenBrowserResult : WebAPIResult {
            public CheckOpenBrowserResult() {
            }

            public virtual bool is_open_browser { get; set; }
            public virtual string open_browser_parameter { get; set; }

            protected override void Parse(LitJson.JsonData json) {
                is_open_browser = (bool)json["is_open_browser"];
                open_browser_parameter = (string)json["open_browser_parameter"];
            }
        }

        ///<summary>
        /// タイトル画面を表示するかどうかの確認
        ///</summary>
        public class CheckDisplayTitleResult : WebAPIResult {
            public CheckDisplayTitleResult() {
            }

            public virtual bool is_display_title { get; set; }

            protected override void Parse(LitJson.JsonData json) {
                is_display_title = (bool)json["is_display_title"];
            }
        }

		///<summary>
		/// 審査一時起動したユーザの記録
		///</summary>
		public class RegisterReviewUserResult : WebAPIResult {
			public RegisterReviewUserResult() {
			}

			public virtual bool result { get; set; }

			protected override void Parse(LitJson.JsonData json) {
				result = (bool)json["result"];
			}
		}

		///<summary>
		/// 規約確認画面を表示するかどうかの確認
		///</summary>
		public class CheckTermsDisplayResult : WebAPIResult {
			public CheckTermsDisplayResult() {
			}

			public virtual bool is_terms_display { get; set; }
			public virtual int version_number { get; set; }

			protected override void Parse(LitJson.JsonData json) {
				is_terms_display = (bool)json["is_terms_display"];
				// version_number is cast to int, so the reply must hold it as an integer.
				version_number = (int)json["version_number"];
			}
		}

		///<summary>
		/// 規約同意済みユーザの記録
		///</summary>
		public class AgreementTermsResult : WebAPIResult {
			public AgreementTermsResult() {
			}

			public virtual bool result { get; set; }

			protected override void Parse(LitJson.JsonData json) {
				result = (bool)json["result"];
			}
		}
	}
}
