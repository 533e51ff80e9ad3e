using UnityEngine;

using Solnemex.Extension.Standard;

namespace Data
{
	/// 環境変数用のマスターデータクラス
	/// <summary>
	/// 環境変数.
	/// </summary>
	
	/// シリアライズ対象クラス
	/// <summary>
	/// Environment.
	/// </summary>
	public class Environment
	{
	//Public
		/// 環境変数用のマスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.Environment"/> class.
		/// </summary>
		public Environment()
		{
		}
		
		/// 環境変数用のマスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.Environment"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.Environment"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public Environment(string json, bool isFile = false) : this()
		{
			// The JSON must contain every key that Parse reads, or construction throws.
			Parse(json,isFile);
		}

		/// 環境変数用のマスターデータクラス
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.Environment"/> class.
		/// </summary>
		
		/// コンストラクタ
		/// <summary>
		/// Initializes a new instance of the <see cref="Data.Environment"/> class.
		/// </summary>
		/// <param name="json">Json.</param>
		public Environment(LitJson.JsonData json) : this()
		{
			Parse(json);
		}
	
		/// APIのバージョン
		/// <summary>
		/// Gets or sets the review_version.
		/// </summary>
		/// <value>The review_version.</value>
		[SerializeField]
		private string _review_version;
		/// <summary>
		/// Read from "review_version" and not used by CheckReview in this class.
		/// </summary>
		public string review_version
		{
			get { return _review_version; }
			protected set { _review_version = value; }
		}
	
		/// 審査確認かどうかのフラグ
		/// <summary>
		/// Gets or sets the review_flag.
		/// </summary>
		/// <value>The review_flag.</value>
		[SerializeField]
		private bool _review_flag;
		public bool review_flag
		{
			get { return _review_flag; }
			protected set { _review_flag = value; }
		}
	
		/// iOSにおける審査は関連バージョン
		/// <summary>
		/// Gets or sets the ios_review_version.
		/// </summary>
		/// <value>The ios_review_version.</value>
		[SerializeField]
		private string _ios_review_version;
		public string ios_review_version
		{
			get { return _ios_review_version; }
			protected set { _ios_review_version = value; }
		}
	
		/// iOS版審査確認かどうかのフラグ
		/// <summary>
		/// Gets or sets the ios_review_flag.
		/// </summary>
		/// <value>The ios_review_flag.</value>
		[SerializeField]
		private bool _ios_review_flag;
		public bool ios_review_flag
		{
			get { return _ios_review_flag; }
			protected set { _ios_review_flag = value; }
		}
	
		/// android推奨の起動最低バージョン
		/// <summary>
		/// Gets or sets the run_min_version.
		/// </summary>
		/// <value>The run_min_version.</value>
		[SerializeField]
		private string _run_min_version;
		public string run_min_version
		{
			get { return _run_min_version; }
			protected set { _run_min_version = value; }
		}
	
		/// 強制アップデートのフラグ
		/// <summary>
		/// Gets or sets the force_update_flag.
		/// </summary>
		/// <value>The force_update_flag.</value>
		[SerializeField]
		private bool _force_update_flag;
		/// <summary>
		/// Not used by CheckForceUpdate here, which reads android_force_update_flag instead.
		/// </summary>
		public bool force_update_flag
		{
			get { return _force_update_flag; }
			protected set { _force_update_flag = value; }
		}
	
		/// メンテナンス中/メンテナンス中じゃないフラグ
		/// <summary>
		/// Gets or sets the maintenances_flag.
		/// </summary>
		/// <value>The maintenances_flag.</value>
		[SerializeField]
		private bool _maintenances_flag;
		public bool maintenances_flag
		{
			get { return _maintenances_flag; }
			protected set { _maintenances_flag = value; }
		}
	
		/// iOSゲームが起動するのに最低起動バージョン
		/// <summary>
		/// Gets or sets the ios_support_min_version.
		/// </summary>
		/// <value>The ios_support_min_version.</value>
		[SerializeField]
		private string _ios_support_min_version;
		public string ios_support_min_version
		{
			get { return _ios_support_min_version; }
			protected set { _ios_support_min_version = value; }
		}
	
		/// iOS版強制アップデートのフラグ
		/// <summary>
		/// Gets or sets the ios_force_update_flag.
		/// </summary>
		/// <value>The ios_force_update_flag.</value>
		[SerializeField]
		private bool _ios_force_update_flag;
		/// <summary>
		/// The iOS flag and links are parsed, but the force-update methods shown here use only the
		/// Android fields.
		/// </summary>
		public bool ios_force_update_flag
		{
			get { return _ios_force_update_flag; }
			protected set { _ios_force_update_flag = value; }
		}
	
		/// iOS版：ストア、言語別Update誘導URLリスト
		/// <summary>
		/// Gets or sets the ios_force_update_web_links.
		/// </summary>
		/// <value>The ios_force_update_web_links.</value>
		[SerializeField]
		private WebAddress[] _ios_force_update_web_links;
		public WebAddress[] ios_force_update_web_links
		{
			get { return _ios_force_update_web_links; }
			protected set { _ios_force_update_web_links = value; }
		}
	
		/// Android推奨の起動最低バージョン
		/// <summary>
		/// Gets or sets the android_support_min_version.
		/// </summary>
		/// <value>The android_support_min_version.</value>
		[SerializeField]
		private string _android_support_min_version;
		public string android_support_min_version
		{
			get { return _android_support_min_version; }
			protected set { _android_support_min_version = value; }
		}
	
		/// Android版強制アップデートのフラグ
		/// <summary>
		/// Gets or sets the android_force_update_flag.
		/// </summary>
		/// <value>The android_force_update_flag.</value>
		[SerializeField]
		private bool _android_force_update_flag;
		public bool android_force_update_flag
		{
			get { return _android_force_update_flag; }
			protected set { _android_force_update_flag = value; }
		}
	
		/// Android版：ストア、言語別Update誘導URLリスト
		/// <summary>
		/// Gets or sets the android_force_update_web_links.
		/// </summary>
		/// <value>The android_force_update_web_links.</value>
		[SerializeField]
		private WebAddress[] _android_force_update_web_links;
		public WebAddress[] android_force_update_web_links
		{
			get { return _android_force_update_web_links; }
			protected set { _android_force_update_web_links = value; }
		}
	
		/// ロビーサーバーへの接続リスト
		/// <summary>
		/// Gets or sets the lobby_server_map.
		/// </summary>
		/// <value>The lobby_server_map.</value>
		[SerializeField]
		private ServerAddress[] _lobby_server_map;
		public ServerAddress[] lobby_server_map
		{
			get { return _lobby_server_map; }
			protected set { _lobby_server_map = value; }
		}
	
		/// 運営Webサイトへの接続リスト
		/// <summary>
		/// Gets or sets the web_server_map.
		/// </summary>
		/// <value>The web_server_map.</value>
		[SerializeField]
		private WebAddress[] _web_server_map;
		/// <summary>
		/// The per-language list searched by WebAddressFromLang, with "en" as the fallback.
		/// </summary>
		public WebAddress[] web_server_map
		{
			get { return _web_server_map; }
			protected set { _web_server_map = value; }
		}
	
		/// 共通ｆａｑ/よくある質問
		/// <summary>
		/// Gets or sets the web_QandA_address.
		/// </summary>
		/// <value>The web_QandA_address.</value>
		[SerializeField]
		private string _web_QandA_address;
		/// <summary>
		/// A single address for all languages, unlike web_server_map.
		/// </summary>
		public string web_QandA_address
		{
			get { return _web_QandA_address; }
			protected set { _web_QandA_address = value; }
		}
	
		/// 問合せ用の共通Url
		/// <summary>
		/// Gets or sets the web_contact_address.
		/// </summary>
		/// <value>The web_contact_address.</value>
		[SerializeField]
		private string _web_contact_address;
		public string web_contact_address
		{
			get { return _web_contact_address; }
			protected set { _web_contact_address = value; }
		}
	
		/// 大型アップデート時などのお知らせへの共通Url
		/// <summary>
		/// Gets or sets the web_info_address.
		/// </summary>
		/// <value>The web_info_address.</value>
		[SerializeField]
		private string _web_info_address;
		public string web_info_address
		{
			get { return _web_info_address; }
			protected set { _web_info_address = value; }
		}
	
		/// WEB規約更新のURL リスト
		/// <summary>
		/// Gets or sets the agreement_address.
		/// </summary>
		/// <value>The agreement_address.</value>
		[SerializeField]
		private AgreementAddress[] _agreement_address;
		public AgreementAddress[] agreement_address
		{
			get { return _agreement_address; }
			protected set { _agreement_address = value; }
		}
	
		/// 言語情報ファイルのURL
		/// <summary>
		/// Gets or sets the lang_file_address.
		/// </summary>
		/// <value>The lang_file_address.</value>
		[SerializeField]
		private LangFileAddress[] _lang_file_address;
		public LangFileAddress[] lang_file_address
		{
			get { return _lang_file_address; }
			protected set { _lang_file_address = value; }
		}
	
		/// 言語別webリンク情報
		/// <summary>
		/// サーバーリンク情報変更
		/// ※Googleプレイヤリシー変更対応
		/// Gets or sets the banner_infos.
		/// </summary>
		/// <value>The banner_infos.</value>
		[SerializeField]
		private WebLinkInfo[] _banner_infos;
		/// <summary>
		/// Filtered by exact language code in GetActiveBannerInfos, with no English fallback.
		/// </summary>
		public WebLinkInfo[] banner_infos
		{
			get { return _banner_infos; }
			protected set { _banner_infos = value; }
		}
	
		
		/// ファイルを読み込むかjsonを読み込みます.
		/// <summary>
		/// Parse the specified json and isFile.
		/// </summary>
		/// <param name="json">Json.</param>
		/// <param name="isFile">If set to <c>true</c> is file.</param>
		public void Parse(string json , bool isFile = false)
		{
			if(isFile)
			{
				System.IO.StreamReader reader = new System.IO.StreamReader( json );
				json = reader.ReadToEnd();
			}
			
			LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(json);
			this.Parse(jsonData);
		}
		
		/// Jsonを読み込みます
		/// <summary>
		/// Parse the specified json.
		/// </summary>
		/// <param name="json">Json.</param>
		public void Parse(LitJson.JsonData json)
		{
			// Scalar keys are cast directly, so each one must be present with the matching JSON
			// type.
			this.review_version = (string)json["review_version"];
			this.review_flag = (bool)json["review_flag"];
			this.ios_review_version = (string)json["ios_review_version"];
			this.ios_review_flag = (bool)json["ios_review_flag"];
			this.run_min_version = (string)json["run_min_version"];
			this.force_update_flag = (bool)json["force_update_flag"];
			this.maintenances_flag = (bool)json["maintenances_flag"];
			this.ios_support_min_version = (string)json["ios_support_min_version"];
			this.ios_force_update_flag = (bool)json["ios_force_update_flag"];
			{
				// Every list key must be a JSON array, because an empty array gives a zero-length
				// array and never null.
				var decodeJson = json["ios_force_update_web_links"];
				ios_force_update_web_links = new Data.WebAddress[decodeJson.Count];
				for(int i = 0; i < decodeJson.Count; i++)
				{
					ios_force_update_web_links[i] = new Data.WebAddress(decodeJson[i]);
				}
			}
			this.android_support_min_version = (string)json["android_support_min_version"];
			this.android_force_update_flag = (bool)json["android_force_update_flag"];
			{
				var decodeJson = json["android_force_update_web_links"];
				android_force_update_web_links = new Data.WebAddress[decodeJson.Count];
				for(int i = 0; i < decodeJson.Count; i++)
				{
					android_force_update_web_links[i] = new Data.WebAddress(decodeJson[i]);
				}
			}
			{
				var decodeJson = json["lobby_server_map"];
				lobby_server_map = new Data.ServerAddress[decodeJson.Count];
				for(int i = 0; i < decodeJson.Count; i++)
				{
					lobby_server_map[i] = new Data.ServerAddress(decodeJson[i]);
				}
			}
			{
				var decodeJson = json["web_server_map"];
				web_server_map = new Data.WebAddress[decodeJson.Count];
				for(int i = 0; i < decodeJson.Count; i++)
				{
					web_server_map[i] = new Data.WebAddress(decodeJson[i]);
				}
			}
			this.web_QandA_address = (string)json["web_QandA_address"];
			this.web_contact_address = (string)json["web_contact_address"];
			this.web_info_address = (string)json["web_info_address"];
			{
				var decodeJson = json["agreement_address"];
				agreement_address = new Data.AgreementAddress[decodeJson.Count];
				for(int i = 0; i < decodeJson.Count; i++)
				{
					agreement_address[i] = new Data.AgreementAddress(decodeJson[i]);
				}
			}
			{
				var decodeJson = json["lang_file_address"];
				lang_file_address = new Data.LangFileAddress[decodeJson.Count];
				for(int i = 0; i < decodeJson.Count; i++)
				{
					lang_file_address[i] = new Data.LangFileAddress(decodeJson[i]);
				}
			}
			{
				var decodeJson = json["banner_infos"];
				banner_infos = new Data.WebLinkInfo[decodeJson.Count];
				for(int i = 0; i < decodeJson.Count; i++)
				{
					banner_infos[i] = new Data.WebLinkInfo(decodeJson[i]);
				}
			}
		}
		/// <summary>
		/// 現在の言語情報からWebURLを取得
		/// </summary>
		/// <value>The web URI from lang.</value>
		public virtual string webUriFromLang
		{
			get
			{
				// The current language is read on each access and the result is not cached.
				return WebUriFromLang(ZENVITEC.Environment.activeSystemLanguage);
			}
		}
		
		/// <summary>
		/// 現在の言語情報からWebURLを取得
		/// </summary>
		/// <returns>The web URI from lang.</returns>
		/// <param name="lang">Lang.</param>
		public virtual string WebUriFromLang(UnityEngine.SystemLanguage lang)
		{
			return WebUriFromLang(AppUtil.SystemLanguageToCode(lang));
		}
		
		/// <summary>
		/// 現在の言語情報からWebURLを取得
		/// </summary>
		/// <returns>The web URI from lang.</returns>
		/// <param name="lang">Lang.</param>
		public virtual string WebUriFromLang(string lang)
		{
			// WebAddressFromLang returns null when neither the language nor "en" is found, and
			// reading .address then throws.
			return ZENVITEC.Environment.Path.ToWebUrl(WebAddressFromLang(lang).address);
		}
		
		/// <summary>
		/// 現在の言語情報からWebURLを取得
		/// </summary>
		/// <value>The web address from lang.</value>
		public virtual WebAddress webAddressFromLang
		{
			get
			{
				return WebAddressFromLang(ZENVITEC.Environment.activeSystemLanguage);
			}
		}
		
		/// <summary>
		/// 現在の言語情報からWebURLを取得
		/// </summary>
		/// <returns>The web address from lang.</returns>
		/// <param name="lang">Lang.</param>
		public virtual WebAddress WebAddressFromLang(UnityEngine.SystemLanguage lang)
		{
			return WebAddressFromLang(AppUtil.SystemLanguageToCode(lang));
		}
		
		/// <summary>
		/// 現在の言語情報からWebURLを取得
		/// </summary>
		/// <returns>The web address from lang.</returns>
		/// <param name="lang">Lang.</param>
		public virtual WebAddress WebAddressFromLang(string lang)
		{
			// The first entry with an exactly matching lang code wins, so duplicate codes are
			// ignored after the first.
			WebAddress ret = System.Array.Find(web_server_map, (item) => {
				return item.lang == lang;
			});
			// 取れなかったので英語にしておく
			if(ret.IsNull())
			{
				ret = System.Array.Find(web_server_map, (item) => {
					return item.lang == "en";
				});
			}
			return ret;
		}
		/// <summary>
		/// 現在の言語情報からWebURLを取得
		/// </summary>
		/// <value>The web Q and A URI.</value>
		public virtual string webQandAUri
		{
			get
			{
				return WebQandAUri(ZENVITEC.Environment.activeSystemLanguage);
			}
		}
		
		/// <summary>
		/// 現在の言語情報からWebURLを取得
		/// </summary>
		/// <returns>The web Q and A URI.</returns>
		/// <param name="lang">Lang.</param>
		public virtual string WebQandAUri(UnityEngine.SystemLanguage lang)
		{
			return web_QandA_address;
		}
		/// <summary>
		/// 現在の言語情報からWebURLを取得
		/// </summary>
		/// <value>The web contact URI.</value>
		public virtual string webContactUri
		{
			get
			{
				return WebContactUri(ZENVITEC.Environment.activeSystemLanguage);
			}
		}
		
		/// <summary>
		/// 現在の言語情報からWebURLを取得
		/// </summary>
		/// <returns>The web contact URI.</returns>
		/// <param name="lang">Lang.</param>
		public virtual string WebContactUri(UnityEngine.SystemLanguage lang)
		{
			return web_contact_address;
		}
		/// <summary>
		/// These two are virtual so that a subclass can swap in the iOS flag and minimum version.
		/// </summary>
		protected virtual bool isForceUpdate { get { return android_force_update_flag;} }
		protected virtual string supportAppVersion { get { return android_support_min_version;} }
		
		/// <summary>
		/// 強制アップデート判定
		/// </summary>
		/// <returns><c>true</c>, if force update was checked, <c>false</c> otherwise.</returns>
		public virtual bool CheckForceUpdate()
		{
			// The version is compared only when the flag is on, so with the flag off no update is
			// ever forced.
			return isForceUpdate && CheckForceUpdate(supportAppVersion);
		}
		
		/// <summary>
		/// 強制アップデート判定
		/// </summary>
		/// <returns><c>true</c>, if force update was checked, <c>false</c> otherwise.</returns>
		/// <param name="supportVersion">Support version.</param>
		public virtual bool CheckForceUpdate(string supportVersion)
		{
			// Versions are compared segment by segment as integers, e.g. support 1.10.0 against
			// app 1.9.5 gives 9 < 10, so an update is forced.
			string[] supportVersionSp = supportVersion.Split('.');
			string[] appVersionSp = ZENVITEC.Environment.appVersion.Split('.');
			// 配列数が違う場合、強制アップデートをかける
			if(supportVersionSp.Length != appVersionSp.Length)
				return true;
			for(int i = 0; i < appVersionSp.Length; i++)
			{
				// Segments are parsed with ToInt32, so non-numeric parts depend on that
				// extension's handling.
				int appVer = appVersionSp[i].ToInt32();
				int supVer = supportVersionSp[i].ToInt32();
				// アプリバージョンが超えたものの場合、強制アップデートは不用
				if(appVer > supVer)
					return false;
				// アプリバージョンが下回った場合、強制アップデートがかかる。
				else if(appVer < supVer)
					return true;
			}
			// Equal versions do not force an update.
			return false;
		}
		
		/// <summary>
		/// 強制アップデート時のジャンプ先
		/// </summary>
		/// <value>The force update jump address.</value>
		public virtual WebAddress forceUpdateJumpAddress
		{
			get
			{
				return GetForceUpdateJumpAddress(ZENVITEC.Environment.activeSystemLanguage);
			}
		}
		
		/// <summary>
		/// 強制アップデート時のジャンプ先
		/// </summary>
		/// <returns>The force update jump address.</returns>
		/// <param name="lang">Lang.</param>
		public virtual WebAddress GetForceUpdateJumpAddress(UnityEngine.SystemLanguage lang)
		{
			return GetForceUpdateJumpAddress(AppUtil.SystemLanguageToCode(lang));
		}
		
		/// <summary>
		/// 強制アップデート時のジャンプ先
		/// </summary>
		/// <returns>The force update jump address.</returns>
		/// <param name="lang">Lang.</param>
		public virtual WebAddress GetForceUpdateJumpAddress(string lang)
		{
			// 現在の言語に対応した"言語とストアのマップ" に更新をかける.
			WebAddress[] arr = android_force_update_web_links;
			
			// This uses the same lookup as the web address: exact code first, then "en", then
			// null.
			WebAddress ret = System.Array.Find(arr, (item) => {
				return item.lang == lang;
			});
			// 取れなかったので英語にしておく
			if(ret.IsNull())
			{
				ret = System.Array.Find(arr, (item) => {
					return item.lang == "en";
				});
			}
			
			return ret;
		}
		/// <summary>
		/// 現在の言語情報から規約ページのURLを取得
		/// </summary>
		/// <value>The agreement address from lang.</value>
		public virtual AgreementAddress agreementAddressFromLang
		{
			get
			{
				return AgreementAddressFromLang(ZENVITEC.Environment.activeSystemLanguage);
			}
		}
		
		/// <summary>
		/// 現在の言語情報から規約ページのURLを取得
		/// </summary>
		/// <returns>The agreement address from lang.</returns>
		/// <param name="lang">Lang.</param>
		public virtual AgreementAddress AgreementAddressFromLang(UnityEngine.SystemLanguage lang)
		{
			return AgreementAddressFromLang(AppUtil.SystemLanguageToCode(lang));
		}
		
		/// <summary>
		/// 現在の言語情報から規約ページのURLを取得
		/// </summary>
		/// <returns>The agreement address from lang.</returns>
		/// <param name="lang">Lang.</param>
		public virtual AgreementAddress AgreementAddressFromLang(string lang)
		{
			// Exact lang match first, and falls back to the "en" entry when none is found.
			AgreementAddress ret = System.Array.Find(agreement_address, (item) => {
				return item.lang == lang;
			});
			// 取れなかったので英語にしておく
			if(ret.IsNull())
			{
				ret = System.Array.Find(agreement_address, (item) => {
					return item.lang == "en";
				});
			}
			return ret;
		}
		/// <summary>
		/// Gets the lang file address from lang.
		/// </summary>
		/// <value>The lang file address from lang.</value>
		public virtual LangFileAddress langFileAddressFromLang
		{
			get
			{
				return LangFileAddressFromLang(ZENVITEC.Environment.activeSystemLanguage);
			}
		}
		
		/// <summary>
		/// 現在の言語情報から言語情報ファイルのURLを取得
		/// </summary>
		/// <returns>The lang file address from lang.</returns>
		/// <param name="lang">Lang.</param>
		public virtual LangFileAddress LangFileAddressFromLang(UnityEngine.SystemLanguage lang)
		{
			return LangFileAddressFromLang(AppUtil.SystemLanguageToCode(lang));
		}
		
		/// <summary>
		/// 現在の言語情報から言語情報ファイルのURLを取得
		/// </summary>
		/// <returns>The lang file address from lang.</returns>
		/// <param name="lang">Lang.</param>
		public virtual LangFileAddress LangFileAddressFromLang(string lang)
		{
			// Exact lang match first, then "en", so a missing English entry gives null.
			LangFileAddress ret = System.Array.Find(lang_file_address, (item) => {
				return item.lang == lang;
			});
			// 取れなかったので英語にしておく
			if(ret.IsNull())
			{
				ret = System.Array.Find(lang_file_address, (item) => {
					return item.lang == "en";
				});
			}
			return ret;
		}
		
		/// <summary>
		/// 審査モード判定
		/// </summary>
		/// <returns><c>true</c>, if review was checked, <c>false</c> otherwise.</returns>
		public virtual bool CheckReview()
		{
			return CheckReview(ZENVITEC.Environment.appVersion);
		}
		
		/// <summary>
		/// 審査モード判定
		/// </summary>
		/// <returns><c>true</c>, if review was checked, <c>false</c> otherwise.</returns>
		/// <param name="appVersion">App version.</param>
		public virtual bool CheckReview(string appVersion)
		{
			// Always false, so review mode is never reported whatever the flags and version.
			return false;
		}

		/// <summary>
		/// 言語別webリンク情報
		/// </summary>
		/// <value>The active banner infos.</value>
		public virtual WebLinkInfo[] activeBannerInfos
		{
			get
			{
				return GetActiveBannerInfos(ZENVITEC.Environment.activeSystemLanguage);
			}
		}
		
		/// <summary>
		/// 言語別webリンク情報
		/// </summary>
		/// <returns>The active banner infos.</returns>
		/// <param name="lang">Lang.</param>
		protected virtual WebLinkInfo[] GetActiveBannerInfos(UnityEngine.SystemLanguage lang)
		{
			return GetActiveBannerInfos(AppUtil.SystemLanguageToCode(lang));
		}
		
		/// <summary>
		/// 言語別webリンク情報
		/// </summary>
		/// <returns>The active banner infos.</returns>
		/// <param name="lang">Lang.</param>
		protected virtual WebLinkInfo[] GetActiveBannerInfos(string lang)
		{
			// The result can be empty but not null, as long as banner_infos was parsed.
			return System.Array.FindAll(banner_infos, info => 
			{
				return info.lang == lang;
			});
		}
	}
}
