using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.IO;
using Solnemex.Extension.Standard;

namespace ZENVITEC
{
	public static partial class Environment
	{
		/// <summary>
		/// あたり判定距離の微小値.
		/// </summary>
		public const float collisionDistanceEsp = 0.0000000001f;

		/// <summary>
		/// ゲームサーバのデフォルトIP（アドレス）
		/// ※固定値などで外部に公開しているものは変更しないこと
		/// </summary>
		public static string lobbyIp = "lobby.host.example";

		/// <summary>
		/// ゲームサーバのデフォルトポート
		/// ※固定値などで外部に公開しているものは変更しないこと
		/// </summary>
		public static int lobbyPort = 31001;

		/// <summary>
		/// Ping送信間隔.
		/// </summary>
		public const float pingSendInterval = 30f;

		/// <summary>
		/// 通信タイムアウト時間(sec).
		/// </summary>
		public const float networkTimeout = 5f;

		/// <summary>
		/// 認証試行数.
		/// </summary>
		public const int authRetryCount = 5;

		/// <summary>
		/// 認証ごとの間隔.
		/// </summary>
		public const float authRetryInterval = 1f;

		/// <summary>
		/// デフォルトのリトライ数.
		/// </summary>
		public const int defaultRetryCount = 5;

		/// <summary>
		/// デフォルトのタイムアウト時間(sec).
		/// </summary>
		public const float defaultTimeout = 5f;

		/// <summary>
		/// WebAPIのリトライ数.
		/// </summary>
		public const int webApiRetryCount = 5;

		/// <summary>
		/// WebAPIのタイムアウト時間(sec).
		/// </summary>
		public const float webApiTimeout = 5f;

		/// <summary>
		/// 戦闘時のユニットの出撃数
		/// </summary>
		public static int battleUnitCount = 3;

		/// <summary>
		/// プラットフォームコード.
		/// </summary>
		public const Web.PlatformCode platformCode = Web.PlatformCode.Android;

		/// <summary>
		/// SNSコード.
		/// </summary>
		public const Web.DistributionCode distributionCode = Web.DistributionCode.GooglePlay;

		/// <summary>
		/// アプリバージョン
		/// </summary>
		public static string appVersion
		{
			// Read on every access, so it reflects whatever AppUtil reports at that moment.
			get
			{
				return AppUtil.appVersion;
			}
		}

		/// <summary>
		/// システム言語
		/// </summary>
		public static SystemLanguage activeSystemLanguage
		{
			// Queried each time rather than cached, so a change in the device language is seen on
			// the next read.
			get { return Application.systemLanguage; }
		}

		/// <summary>
		/// デバイス内に配置したリソースデータのディレクトリ.
		/// </summary>
		public static string deviceLocalDirectory
		{
			// On Android this is a path inside the packaged app, which resourceLocalUrl builds on.
			get { return Application.streamingAssetsPath; }
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// デバッグ系.
		/// </summary>
		public static class Debug
		{
			/// <summary>
			/// プレイヤーユニットがAIで操作されるか.
			/// </summary>
			public static bool isPlayerAI;

			/// <summary>
			/// 当たり判定を表示するか.
			/// </summary>
			public static bool isShowHitCollision;

			/// <summary>
			/// プレイヤーのAI操作が有効か.
			/// </summary>
			public static bool isEnableAI = true;

			/// <summary>
			/// デバッグ用：強制的にマップをロードする
			/// -1ならしない
			/// </summary>
			public static int forceLoadMapNo = -1;
			

			/// <summary>
			/// スマホ用デバッグログウィンドウの表示.
			/// </summary>
			public static bool isDeviceLogWindow;
			
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// レイヤー名.
		/// </summary>
		public static class LayerNames
		{
			/// <summary>
			/// 地面.
			/// </summary>
			public static string Ground
			{
				// These strings are used as layer names, so they must match the layer names set in
				// the project, including case.
				get { return "Ground"; }
			}

			/// <summary>
			/// ユニット
			/// </summary>
			public static string Unit
			{
				get { return "Unit"; }
			}

			/// <summary>
			/// 水中.
			/// </summary>
			public static string Water
			{
				get { return "Water"; }
			}
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// シーン.
		/// </summary>
		public static class Scene
		{
			/// <summary>
			/// デバッグシーン名.
			/// </summary>
			public static string debugSceneName
			{
				// Loading a scene by name needs this to match a scene added to the build.
				get { return "SceneDebug"; }
			}

			/// <summary>
			/// Initシーン名.
			/// </summary>
			public static string initSceneName
			{
				get { return "SceneInit"; }
			}
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// パス.
		/// </summary>
		public static class Path
		{
			/// <summary>
			/// Windowsのルート
			/// </summary>
			public static string windowsDir = "Windows";

			/// <summary>
			/// AndroidのルートURI
			/// </summary>
			public static string androidDir = "Android";

			/// <summary>
			/// iOSのルートURI
			/// </summary>
			public static string iOSDir = "iOS";

			/// <summary>
			/// 各プラットフォーム共通のルートURI
			/// </summary>
			public static string commonDir = "../";

			/// <summary>
			/// エフェクトのルート
			/// </summary>
			public static string effectDirectory = "effect";

			/// <summary>
			/// マップデータのルート
			/// </summary>
			public static string mapDirectory = "map";

			/// <summary>
			/// BGMのルート
			/// </summary>
			public static string bgmDirectory = "bgm";

			/// <summary>
			/// マスターデータファイル名.
			/// </summary>
			public static string masterDataFileName = "master.pack";
			/// <summary>
			/// Keep this and commonDir declared above masterDataZipFilePath. Static initializers
			/// run in text order, so a field moved below the path would still be null when the path
			/// is built.
			/// </summary>
			public static string masterDataZipFileName = "master.zip";

			/// <summary>
			/// マスターデータのフルパス.
			/// </summary>
			public static string masterDataZipFilePath = PathExtension.CombineUri(new string[] { commonDir, masterDataZipFileName });

			/// <summary>
			/// マスターバージョンファイル名.
			/// </summary>
			public static string masterVersionFileName = "master_version.txt";

			/// <summary>
			/// マスターバージョンのフルパス.
			/// </summary>
			public static string masterVersionFilePath = PathExtension.CombineUri(new string[] { commonDir, masterVersionFileName });

			/// <summary>
			/// アセットバンドル　定期配信　アセットバンドル全体のリストファイル名(zip版)
			/// </summary>
			public static string singleManifestZipFile = "AssetBundleList.zip";
			/// <summary>
			/// アセットバンドル　定期配信　アセットバンドル全体のリストファイル名(json版)
			/// </summary>
			public static string singleManifestFile = "AssetBundleList.json";

			/// <summary>
			/// アイコン格納フォルダ
			/// </summary>
			public static string skillIconDirectoryPath = "SkillIcon/";

			/// <summary>
			/// BUFFアイコン格納フォルダ.
			/// </summary>
			public static string buffIconDirectory = "buff_icon";

			/// <summary>
			/// 魔法アイコン格納フォルダ.
			/// </summary>
			public static string magicIconDirectory = "magic_icon";

			/// <summary>
			/// 魔法カードアイコン格納フォルダ.
			/// </summary>
			public static string magicCardIconDirectory = "magiccard_icon";

			/// <summary>
			/// 端末の設定情報ファイル名(外部DLした情報を持つ)
			/// </summary>
			public static string environmentFileName = "environment.pack";

			/// <summary>
			/// 端末の設定情報ファイル名(外部DLした情報を持つ)ファイルのフルパス.
			/// </summary>
			public static string environmentFilePath = PathExtension.CombineUri(new string[] { commonDir, environmentFileName });

			/// <summary>
			/// ゲーム内の多言語テキストファイル名(外部DLした情報を持つ)
			/// </summary>
			public static string langTextFileName = "language.pack";


			/// <summary>
			/// 各プラットフォーム共通のルートへのフルパス取得
			/// </summary>
			public static string ToCommonDirPath(params string[] path)
			{
				// Joins the given parts under commonDir, so the result sits beside the
				// per-platform folders rather than inside one.
				return commonDir.CombineUri(path);
			}

			/// <summary>
			/// 共通Imageフォルダへのパスを取得する.
			/// </summary>
			public static string CommonImagePath(string path)
			{
				// The image path is built against commonDir, not against a platform folder.
				string imagePath = PathExtension.Combine(new string[] { commonDir, path });
				// ChangeExtension replaces only the last extension or adds one, so "icon.jpg"
				// becomes "icon.png" and "icon" becomes "icon.png".
				return System.IO.Path.ChangeExtension(imagePath, "png");
			}

			/// <summary>
			/// デバイス内に配置した、リソースデータにアクセスするスキーマ名
			/// </summary>
			public static string resourceLocalScheme
			{
				// With an empty scheme the local URL is the plain streaming assets path, with no
				// scheme prefix.
				get { return string.Empty; }
			}

			/// <summary>
			/// デバイス内に配置した、リソースデータにアクセスするためのURI
			/// </summary>
			public static string resourceLocalUrl
			{
				// Always appends androidDir, whatever the running platform is.
				get { return resourceLocalScheme + PathExtension.CombineUri(new string[] { deviceLocalDirectory, androidDir }); }
			}

			/// <summary>
			/// サーバ配信の、リソースデータにアクセスするスキーマ名
			/// </summary>
			public static string resourceServerScheme
			{
				// Resources are fetched over plain http, while web calls use https (see
				// webServerScheme).
				get { return Uri.UriSchemeHttp + Uri.SchemeDelimiter; }
			}

			/// <summary>
			/// サーバ配信の、リソースデータにアクセスするためのURI
			/// </summary>
			public static string resourceServerUrl
			{
				// resourceServerAddress is declared below, but this is a getter read at call time,
				// so the declaration order does not matter here.
				get { return resourceServerScheme + PathExtension.CombineUri(new string[] { resourceServerAddress, androidDir }); }
			}

			/// <summary>
			/// リソースの配信先ドメイン（ホスト）（アドレス）.
			/// </summary>
			public static string resourceServerAddress = "cdn.host.example/assets";

			/// <summary>
			/// サーバ配信の、Webアクセスを行うパスを作成する.
			/// </summary>
			public static string webServerScheme
			{
				// https, unlike resourceServerScheme. Only ToWebUrl uses this scheme.
				get { return Uri.UriSchemeHttps + Uri.SchemeDelimiter; }
			}

			/// <summary>
			/// リソースサーバが配信するデータへのパスをURLで取得
			/// </summary>
			public static string ToServerResourceUrl(params string[] paths)
			{
				// Paths here resolve under the server address plus androidDir.
				return resourceServerUrl.CombineUri(paths);
			}

			/// <summary>
			/// 端末ローカルが提供するファイル/ストリーミングデータ/パスをURLで取得
			/// </summary>
			public static string ToLocalResourceUrl(params string[] paths)
			{
				// Same layout as ToServerResourceUrl, but rooted at the local streaming assets
				// copy.
				return resourceLocalUrl.CombineUri(paths);
			}

			/// <summary>
			/// Webアクセスを行うパスを作成する.
			/// </summary>
			public static string ToWebUrl(params string[] paths)
			{
				// The paths must begin with the host, because no server address is added here.
				return webServerScheme + PathExtension.CombineUri(paths);
			}
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// アセットバンドル.
		/// </summary>
		public static class AssetBundle
		{
			/// <summary>
			/// Fixed at 1. This is not read from any manifest.
			/// </summary>
			public static int version { get { return 1; } }
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// パス.
		/// </summary>
		public static class Resource
		{
			/// <summary>
			/// デバッグコンソールのキャンバスリソースパス取得.
			/// </summary>
			public static string debugLogCanvas { get { return "Debug/DebugLogCanvas"; } }

			/// <summary>
			/// EventSystemのリソースパス取得.
			/// </summary>
			public static string eventSystem { get { return "EventSystem"; } }

			/// <summary>
			/// 通常カメラリソースパス取得.
			/// </summary>
			public static string fieldCamera { get { return "FieldCamera"; } }

			/// <summary>
			/// アプリケーションキャンバスのリソースパス取得.
			/// </summary>
			public static string appCanvas { get { return "Canvas/AppCanvasRoot"; } }

			/// <summary>
			/// ロビーキャンバスのリソースパス取得.
			/// </summary>
			public static string lobbyCanvas { get { return "Canvas/LobbyCanvas"; } }

			/// <summary>
			/// バトルキャンバスのリソースパス取得.
			/// </summary>
			public static string battleCanvas { get { return "Canvas/BattleCanvasRoot"; } }

			/// <summary>
			/// ローディングゲージリソースパス取得.
			/// </summary>
			public static string LoadingGauge { get { return "UI/Loading/LoadingGauge"; } }

			/// <summary>
			/// タイトルロゴリソースパス取得.
			/// </summary>
			public static string TitleLogo { get { return "UI/Loading/TitleLogo"; } }

			/// <summary>
			/// タッチエフェクトリソースパス取得.
			/// </summary>
			public static string TouchEffect { get { return "UI/TouchEffect/TouchEffect"; } }

			/// <summary>
			/// バトルメインUIリソースパス取得
			/// </summary>
			public static string BattleMain	{ get { return "UI/BattleMainUi/BattleMainUi"; } }

			/// <summary>
			/// バトルステータスUIリソースパス取得
			/// </summary>
			public static string BattleStatus { get { return "UI/BattleMainUi/BattleStatus"; } }

			/// <summary>
			/// バトルカウントUIリソースパス取得
			/// </summary>
			public static string BattleCount { get { return "UI/BattleMainUi/BattleCountPanel"; } }

			/// <summary>
			/// バトルリザルトUIリソースパス取得
			/// </summary>
			public static string BattleResult { get { return "UI/BattleResult/BattleResult"; } }

			/// <summary>
			/// バトルのタイムラインUIリソースパス取得
			/// </summary>
			public static string Timeline { get { return "UI/BattleResult/Timeline"; } }

			/// <summary>
			/// ダメージインジケータUIリソースパス取得
			/// </summary>
			public static string DamageIndicator { get { return "UI/DamageIndicator/DamageIndicatorManager"; } }

			/// <summary>
			/// 味方ユニットOverhead Lifebar リソースパス取得
			/// </summary>
			public static string OverheadAllyLifebar { get { return "UI/OverheadLifebar/AllyOverheadLifebar"; } }

			/// <summary>
			/// 敵ユニットOverhead Lifebar リソースパス取得
			/// </summary>
			public static string OverheadEnemyLifebar { get { return "UI/OverheadLifebar/EnemyOverheadLifebar"; } }

			/// <summary>
			/// ロビー画面のスクロールパネル
			/// </summary>
			public static string LobbyScrollPanel { get { return "UI/MainMenu/LobbyScrollPanel/LobbyScrollPanel"; } }

			/// <summary>
			/// ユニットメニュー画面
			/// </summary>
			public static string UnitMenuControl{ get { return "UI/MainMenu/DeckMenu/UnitPanel"; } }

			/// <summary>
			/// 魔法カードステータス詳細画面
			/// </summary>
			public static string MagicStatusControl { get { return "UI/MainMenu/DeckMenu/MagicCardDetailPanel"; } }

			/// <summary>
			/// ユニット情報Control
			/// </summary>
			public static string LobbyUnitInfoControl { get { return "UI/MainMenu/DeckMenu/UnitInfoMenu"; } }

			/// <summary>
			/// デッキ編集画面
			/// </summary>
			public static string DeckMenu { get { return "UI/MainMenu/DeckMenu/UnitPanel"; } }

			/// <summary>
			/// デッキ管理スキルの詳細情報UI
			/// </summary>
			public static string UnitDetailSkillInfo { get { return "UI/MainMenu/DeckMenu/SkillInfoMenu"; } }

			/// <summary>
			/// ユニットステータス情報UI
			/// </summary>
			public static string UnitStatus { get { return "UI/MainMenu/DeckMenu/UnitDetailPanel"; } }

			/// <summary>
			/// ロビーの未開放ユニット図鑑
			/// </summary>
			public static string LobbyUnLockUnit { get { return "UI/MainMenu/DeckMenu/UnLockCollection"; } }

			/// <summary>
			/// メニューリストUI
			/// </summary>
			public static string MenuListControl { get { return "UI/MainMenu/MenuListPanel"; } }


			/// <summary>
			/// メニューリストUI
			/// </summary>
			public static string MenuList { get { return "UI/MainMenu/MenuListPanel"; } }

			/// <summary>
			/// ロビー魔法カードUI
			/// </summary>
			public static string LobbyMagicCardInfoControl { get { return "UI/MainMenu/DeckMenu/DeckMagicCardInfo"; } }

			/// <summary>
			/// ロビーバトルメニュー
			/// </summary>
			public static string LobbyBattleMenuPanel { get { return "UI/MainMenu/BattleMenuPanel"; } }

			/// <summary>
			/// ロビー魔法カード編集画面
			/// </summary>
			public static string LobbyMagicCardPanel { get { return "UI/MainMenu/DeckMenu/MagicCardPanel"; } }

			/// <summary>
			/// ロビー魔法イラスト情報UI
			/// </summary>
			public static string LobbyMagicCardInfoMenu { get { return "UI/MainMenu/DeckMenu/MagicCardInfoMenu"; } }

			/// <summary>
			/// ロビー未開放ユニット図鑑
			/// </summary>
			public static string LobbyUnLockCollection { get { return "UI/MainMenu/DeckMenu/UnLockCollection"; } }

			/// <summary>
			/// ロビー未開放魔法カード図鑑
			/// </summary>
			public static string LobbyUnLockMagicPanel { get { return "UI/MainMenu/DeckMenu/UnLockMagicCardPanel"; } }

			/// <summary>
			/// ロビーユニットイラスト画面
			/// </summary>
			public static string LobbyUnitIllustPanel { get { return "UI/MainMenu/DeckMenu/UnitIllustPanel"; } }

			/// <summary>
			/// ロビースキルステータス上昇値
			/// </summary>
			public static string LobbySkillStatusValue { get { return "UI/MainMenu/DeckMenu/SkillStatusIncreaseValue"; } }

			/// <summary>
			/// ロビーレベルアップスキルステータス上昇値
			/// </summary>
			public static string LobbyLevelUpSkillStatusValue { get { return "UI/MainMenu/DeckMenu/LevelUpSkillStatusIncreaseValue"; } }

			/// <summary>
			/// ユニットレベルアップリソース
			/// </summary>
			public static string LobbyUnitLevelUpPanel{ get { return "UI/MainMenu/DeckMenu/UnitLevelUpPanel"; } }

			/// <summary>
			/// 魔法カードレベルアップリソース
			/// </summary>
			public static string LobbyMagicLevelUpPanel { get { return "UI/MainMenu/DeckMenu/MagicLevelUpPanel"; } }

			/// <summary>
			/// スキルレベルアップリソース
			/// </summary>
			public static string LobbySkillLevelUpPanel { get { return "UI/MainMenu/DeckMenu/SkillLevelUpPanel"; } }


			/// <summary>
			/// ユニットのステータス上昇UIリソースパス
			/// </summary>
			public static string LobbyUnitStatusValue { get { return "UI/MainMenu/DeckMenu/StatusValue"; } }

			/// <summary>
			/// ユニットのスキルの位置を示すリソース
			/// </summary>
			public static string LobbyCollectionPos { get { return "UI/MainMenu/DeckMenu/CollectionPos"; } }

			/// <summary>
			/// フレンド対戦の背景
			/// </summary>
			public static string FriendBattleBackground { get { return "UI/FriendBattle/BackgroundPanel"; } }

			/// <summary>
			/// フレンド対戦のホーム
			/// </summary>
			public static string FriendBattleHome { get { return "UI/FriendBattle/HomePanel"; } }

			/// <summary>
			/// フレンド対戦に参加する部屋IDを入力
			/// </summary>
			public static string FriendBattleJoinId { get { return "UI/FriendBattle/JoinRoomIdPanel"; } }

			/// <summary>
			/// フレンド対戦に参加するパスワードを入力
			/// </summary>
			public static string FriendBattleJoinPass { get { return "UI/FriendBattle/JoinPasswordPanel"; } }

			/// <summary>
			/// フレンド対戦を募集中
			/// </summary>
			public static string FriendBattleRecruit { get { return "UI/FriendBattle/RecruitPanel"; } }

			/// <summary>
			/// フレンド対戦の待機中
			/// </summary>
			public static string FriendBattleStandby { get { return "UI/FriendBattle/StandbyPanel"; } }

			/// <summary>
			/// フレンド対戦のTwitter
			/// </summary>
			public static string FriendBattleTwitter { get { return "UI/FriendBattle/TwitterPanel"; } }

			/// <summary>
			/// マルチプレイでの対戦相手を探しているカットイン
			/// </summary>
			public static string MatchingPanel { get { return "UI/Matching/MatchingPanel"; } }

			/// <summary>
			/// バトルを進めるのバック
			/// </summary>
			public static string MatchingBackPanel { get { return "UI/Matching/MatchingBackPanel"; } }

			/// <summary>
			/// バトルを進めるのマッチングパネル
			/// </summary>
			public static string MatchingRoomPanel { get { return "UI/Matching/RoomMatchingPanel"; } }


			/// <summary>
			/// 魔法カード売却画面　売却カードを選択する画面	
			/// </summary>
			public static string SellSelect { get { return "UI/CardSell/SellSelectPanel"; } }

			/// <summary>
			/// 魔法カード売却画面　売却するかを確認する画面
			/// </summary>
			public static string SellConfirm { get { return "UI/CardSell/SellConfirmPanel"; } }

			/// <summary>
			/// 魔法カード売却画面　売却結果を表示する画面
			/// </summary>
			public static string SellResult { get { return "UI/CardSell/SellResultPanel"; } }

			/// <summary>
			/// ゲーム内WebView
			/// </summary>
			public static string InGameWebView { get { return "UI/InGameWebView"; } }

			/// <summary>
			/// バナー通知ボタン
			/// </summary>
			public static string BannerButton { get { return "UI/BannerButton"; } }


			/// <summary>
			/// 横向きデバイス用
			/// </summary>
			public static string LandscapeFooter { get { return "-LandScape"; } }

			/// <summary>
			/// 縦向きデバイス用
			/// </summary>
			public static string PortraitFooter { get { return "-Portrait"; } }

			/// <summary>
			/// 警告モーダル
			/// </summary>
			public static string warningPopup { get { return "UI/Popup/WarningPopup"; } }

			/// <summary>
			/// 2択ポップアップ
			/// </summary>
			public static string okCancelPopupView { get { return "UI/Popup/OkCancelPopupView"; } }

			/// <summary>
			/// OKとタイトルのみの警告ポップアップ
			/// </summary>
			public static string okPopupView { get { return "UI/Popup/OkPopupView"; } }

			/// <summary>
			/// OKとタイトルがついた、ボタンの無いポップアップ
			/// </summary>
			public static string nonButtonPopupView { get { return "UI/Popup/NonButtonPopupView"; } }

			/// <summary>
			/// OKとタイトルがついた、文章が流れていくポップアップ
			/// </summary>
			public static string okTextScrollPopupView { get { return "UI/Popup/OkTextScrollPopupView"; } }

			/// <summary>
			/// ゲーム設定画面
			/// </summary>
			public static string gameConfigView { get { return "UI/GameConfig"; } }


			/// <summary>
			/// 宝箱アイコン
			/// </summary>
			public static string treasureBoxIcon { get { return "UI/TreasureBox/TreasureBoxIcon"; } }

			/// <summary>
			/// 利用規約
			/// </summary>
			public static string AgreementconfirmationPanel { get { return "UI/Agreementconfirmation/AgreementconfirmationPanelControl"; } }
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// Touch input tuning values. Speeds and distances are whole numbers.
		/// </summary>
		public static class Input
		{
			/// <summary>
			/// ドラッグ判定を行う閾値
			/// </summary>
			public static int DragThreshold
			{
				// Needs an active EventSystem in the scene. If EventSystem.current is null, this
				// getter throws.
				get { return EventSystem.current.pixelDragThreshold; }
			}

			/// <summary>
			/// ダブルタップ判定の時間.
			/// Default = 0.3f
			/// </summary>
			public const float DoubleTapInterval = 0.3f;

			/// <summary>
			/// ピンチ入力時の倍率.
			/// </summary>
			public const float PinchAdjustValue = 0.12f;

			/// <summary>
			/// フリック判定の入力値.
			/// </summary>
			public const int FlickEnableSpeed = 500;

			/// <summary>
			/// フリック判定の入力距離.
			/// </summary>
			public const int FlickEnableDistance = 200;
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// ユニット.
		/// </summary>
		public static class Unit
		{
			/// <summary>
			/// リスポーン後の無敵時間.
			/// </summary>
			public const float RespawnInvincibleTime = 3f;

			/// <summary>
			/// 腰のオブジェクト名
			/// </summary>
			public const string HipsName = "Hips";

			/// <summary>
			/// ルートオブジェクト名.
			/// </summary>
			public const string MasterRootName = "master";

			/// <summary>
			/// アニメーションを行うオブジェクト.
			/// </summary>
			public const string MasterAnimName = "masterAnim";

			/// <summary>
			/// 揺れ物オブジェクト名.
			/// </summary>
			public const string SpringBoneName = "spring1";

			/// <summary>
			/// キャラ特有ではない共通モーション再生時のクロスフェード時間.
			/// </summary>
			public const float DefaultCrossFade = 0.3f;

			/// <summary>
			/// 重力の大きさ.
			/// </summary>
			public const float Gravity = 21;

			/// <summary>
			/// 地面をどの距離から近いと判定するか.
			/// </summary>
			public const float GroundNearDistance = 0.20f;

			/// <summary>
			/// 移動を受け付ける最低入力値.
			/// </summary>
			public const float MoveInputMinMagnitude = 0.25f;

			/// <summary>
			/// 移動を受け付ける最低入力値(SqrMagnitude)
			/// </summary>
			public const float MoveInputMinSqrMagnitude = MoveInputMinMagnitude*MoveInputMinMagnitude;

			/// <summary>
			/// 移動情報ワープを行う距離
			/// </summary>
			public const float MovePosWarpMinMagnitude = 5f;

			/// <summary>
			/// 移動情報ワープを行う距離(SqrMagnitude)
			/// </summary>
			public const float MovePosWarpMinSqrMagnitude = MovePosWarpMinMagnitude*MovePosWarpMinMagnitude;

			/// <summary>
			/// 歩き状態への遷移入力値.
			/// </summary>
			public const float MoveWalkRatio = 0.4f;

			/// <summary>
			/// チャージ状態への遷移入力値.
			/// </summary>
			public const float MoveChargingRatio = 0.75f;

			/// <summary>
			/// 移動情報の再送時間.
			/// </summary>
			public const float MoveSendIntervel = 0.25f;

			/// <summary>
			/// 移動情報補正を行わなくなる距離.
			/// </summary>
			public const float MoveFinalLoose = 0.25f;

			/// <summary>
			/// 移動情報補正の閾値倍率.
			/// </summary>
			public const float MoveAdjustWarpRatio = 1.5f;

			/// <summary>
			/// チャージエフェクトID
			/// </summary>
			public static readonly int[] ChargeEffectIds =
			{ 333537, 333538, 333539 };
			/// <summary>
			/// 影エフェクトのID
			/// </summary>
			public const int ShadowEffectId = 333534;

			/// <summary>
			/// 水上波紋エフェクトのID
			/// </summary>
			public const int WaterRippleEffectId = 333535;

			/// <summary>
			/// 水上しぶきのID
			/// </summary>
			public const int WaterSplashEffectId = 333536;

			/// <summary>
			/// 魔法使用時のエフェクトID
			/// </summary>
			public const int MagicUseEffectId = 333705;

			/// <summary>
			/// 食らい判定の中心のYオフセット
			/// </summary>
			public const float CollisionCenterOffset = 0.9f;

			/// <summary>
			/// 食らい判定の高さ
			/// </summary>
			public const float CollisionHeight = 1.00f;

			/// <summary>
			/// 食らい判定の半径
			/// </summary>
			public const float CollisionRadius = 0.5f;

			/// <summary>
			/// ふっとばし後に挙動を元に戻す時間
			/// </summary>
			public const float BlowOffBreakTime = 0.5f;

			/// <summary>
			/// ふっとばし後、攻撃判定を受け付けなくなる速度
			/// </summary>
			public const float BlowOffBreakSpeed = 16f;

			/// <summary>
			/// ふっとばし総移動量
			/// </summary>
			public const float BlowOffMaxDistance = 2.00f;

			/// <summary>
			/// ふっとばし最大速度
			/// </summary>
			public const float BlowOffSpeed = 15.0f;

			/// <summary>
			/// 水しぶき位置更新間隔
			/// </summary>
			public const float SplashUpdateInterval = 0.1f;

			/// <summary>
			/// 波紋と水しぶきを止める時間
			/// </summary>
			public const float SplashHideTime = 0.5f;

			/// <summary>
			/// CharacterController settings. Center's Y of 0.9 (CollisionCenterOffset) is half of
			/// Height 1.8, so the capsule runs from 0 to 1.8 with its bottom at the unit's origin.
			/// </summary>
			public static class CharCtrl
			{
				/// <summary>
				/// 身長
				/// </summary>
				public const float Height = 1.8f;
				/// <summary>
				/// 半径
				/// </summary>
				public const float Radius = 0.5f;
				/// <summary>
				/// 通行可能勾配[0~90.]
				/// </summary>
				public const float SlopeLimit = 90.0f;
				/// <summary>
				/// The unit climbs ledges up to 0.3 without jumping. This stays below Height.
				/// </summary>
				public const float StepOffset = 0.3f;
				/// <summary>
				/// 食らい判定の中心
				/// </summary>
				public static readonly Vector3 Center = new Vector3(0, CollisionCenterOffset, 0);
			}
			/// <summary>
			/// 影のちょっと上に出すオフセット
			/// </summary>
			public const float ShadowHeightOffset = 0.01f;

			/// <summary>
			/// These are animation state names, and each must match a state in the unit's animator.
			/// </summary>
			public static class SystemMotion
			{
				/// <summary>
				/// The names are plain lowercase strings, so a match is exact, including case.
				/// </summary>
				public static string Standby { get { return "standby"; } }
				public static string Walk { get { return "walk"; } }
				public static string Run { get { return "run"; } }

				/// <summary>
				/// A jump plays in three phases: a is take-off, b is falling and c is landing.
				/// </summary>
				public static string Jump { get { return "jumpa"; } }
				public static string Fall { get { return "jumpb"; } }
				public static string Landing { get { return "jumpc"; } }
				
				/// <summary>
				/// A roll uses the forward step motion.
				/// </summary>
				public static string Roll { get { return "stepf"; } }
				
				/// <summary>
				/// Knock and KnockOut play the same motion.
				/// </summary>
				public static string Knock { get { return "knockback"; } }
				public static string KnockOut { get { return "knockback"; } }
				
				/// <summary>
				/// Death is followed by deaddown, and revival leaves that state.
				/// </summary>
				public static string Dead { get { return "dead"; } }
				public static string Deaddown { get { return "deaddown"; } }
				public static string Revival { get { return "revival"; } }

			}

			/// <summary>
			/// 画面揺れ.
			/// </summary>
			public static class Shake
			{
				/// <summary>
				/// Unit-side shake. Its amplitudes are much smaller than those in Camera.Shake, so
				/// the two classes are not interchangeable.
				/// </summary>
				public const float DefaultTime = 0.2f;
				public const float DefaultAmpV = 0.05f;
				public const float DefaultAmpH = 0.2f;
				public const float DefaultIntervalV = 0.04f;
				public const float DefaultIntervalH = 0.05f;
			}

			/// <summary>
			/// ユニットの身長.
			/// </summary>
			public const float UnitTall = 1.900f;

			/// <summary>
			/// ターゲットをロックオンする距離.
			/// </summary>
			public const float TargetReleaseDistance = 10f;

			/// <summary>
			/// ターゲットを解除する時間.
			/// </summary>
			public const float TargetReleaseTime = 10f;

			/// <summary>
			/// ヒットストップが起きている時間.
			/// </summary>
			public const float HitStopDuration = 0.1f;

			/// <summary>
			/// Jumpの上方向初速.
			/// </summary>
			public const float JumpSpeed = 9.5f;


			/// <summary>
			/// 着地後の動き受け付け時間.
			/// </summary>
			public const float LandingWaitTime = 0.2f;

			/// <summary>
			/// ローリング前進速度
			/// </summary>
			public const float RollMoveSpeed = 6.5f;

			/// <summary>
			/// ローリングジャンプ力
			/// </summary>
			public const float RollJumpSpeed = 0.02f;

			/// <summary>
			/// ローリング時間
			/// </summary>
			public const float RollingTime = 0.58f;

			/// <summary>
			/// ローリングの総クールタイム.
			/// </summary>
			public const float RollCoolTimeBase = 1.0f;

			/// <summary>
			/// ローリング時の無敵時間.
			/// </summary>
			public const float RollInvincibleTime = 0.68f;

			/// <summary>
			/// オーバーヘッドライフバーの描画オフセット
			/// </summary>
			public static readonly Vector3 OverheadLifebarOffset = new Vector3(0f, 2.2f, 0f);

			/// <summary>
			/// オーバーヘッドライフバーのゲージ変化スピード
			/// </summary>
			public const float OverheadLifebarLeapSpeed = 30f;
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// ロビーUI関連の変数
		/// </summary>
		public static class LobbyUIConst
		{
			/// <summary>
			/// デッキの最大数.
			/// </summary>
			public static int MaxDeckCount = 5;
			/// <summary>
			/// デッキに入れられるユニットの最大数.
			/// </summary>
			public static int MaxDeckNumber = 3;
			
			/// <summary>
			/// 足りているゲージの色.
			/// </summary>
			public static Color32 GaugeBlueColor = new Color32(0x5b, 0x9b, 0xd5, 0xff);
			
			/// <summary>
			/// 足りていないゲージの色.
			/// </summary>
			public static Color32 GaugeGreenColor = new Color32(0x9b, 0xd5, 0x5b, 0xff);
			
			/// <summary>
			/// レベルアップ素材がある時のカラー.
			/// </summary>
			public static Color32 LevelUpColor = new Color32(0xff, 0xff, 0xff, 0xff);
			
			/// <summary>
			/// レベルアップ素材がない時のカラー.
			/// </summary>
			public static Color32 NoneLevelUpColor = new Color32(0xff, 0x00, 0x00, 0xff);
			
			/// <summary>
			/// レベルアップ素材がある時のカラー.
			/// </summary>
			public static Color32 LevelUpWindowColor = new Color32(0x00, 0x80, 0x00, 0xff);
			
			/// <summary>
			/// レベルアップ素材がない時のカラー.
			/// </summary>
			public static Color32 NoneLevelUpWindowColor = new Color32(0x80, 0x80, 0x80, 0xff);
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// オプション設定
		/// </summary>
		public static class UserOption
		{
			/// <summary>
			/// SE(効果音)をミュート.
			/// </summary>
			public static bool isMuteSe = false;

			/// <summary>
			/// SE(効果音)の音量.
			/// </summary>
			public static float seVolume = 0.5f;
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// ゲーム内設定.
		/// </summary>
		public static class GameConfig
		{
			/// <summary>
			/// バトル中短縮ボタンが操作可能になっているか.
			/// </summary>
			public static bool defaultIsRotateEasyLock = false;

			/// <summary>
			/// This backing delegate is reached only through the accessors below.
			/// </summary>
			static Action<bool> m_onChangeScreenEasyLock;
			/// <summary>
			/// バトル中のカメラ回転ロック状態を変更された.
			/// </summary>
			public static event Action<bool> onChangeScreenEasyLock
			{
				// On a static event, Synchronized locks on the type, so adds and removes from
				// other threads do not lose handlers.
				[MethodImpl(MethodImplOptions.Synchronized)]
				add {
					m_onChangeScreenEasyLock += value;
				}
				[MethodImpl(MethodImplOptions.Synchronized)]
				remove {
					m_onChangeScreenEasyLock -= value;
				}
			}

			/// <summary>
			/// BGMの音量保存用キー.
			/// </summary>
			static string bgmVolumeKey = "BGM_VOLUME_KEY";

			/// <summary>
			/// BGMの音量(Default = 0.5f)
			/// </summary>
			public static float defaultBgmVolume = 0.5f;

			/// <summary>
			/// BGMの音量(Accessor)
			/// </summary>
			public static float bgmVolume
			{
				// The first read writes the default into PlayerPrefs, so the key exists from then
				// on.
				get { return PlayerPrefsExtension.Get(bgmVolumeKey, defaultBgmVolume); }
				set { PlayerPrefsExtension.Set(bgmVolumeKey, value); }
			}

			/// <summary>
			/// デフォルトの音量に戻す.
			/// </summary>
			public static void ResetBgmVolume()
			{
				// This is not saved to disk until SaveConfig runs.
				bgmVolume = defaultBgmVolume;
			}

			/// <summary>
			/// BGMの音量ミュート
			/// </summary>
			public static bool isMuteBgm
			{
				// Mute is worked out from the volume, so any volume at or below 0 counts as muted.
				get { return bgmVolume <= 0f; }
				set { if (value) bgmVolume = 0f; else if (bgmVolume <= 0f) bgmVolume = defaultBgmVolume; }
			}

			/// <summary>
			/// SEの音量保存用キー.
			/// </summary>
			static string seVolumeKey = "SE_VOLUME_KEY";

			/// <summary>
			/// SEの音量(Default = 0.5f)
			/// </summary>
			public static float defaultSeVolume = 0.5f;

			/// <summary>
			/// SEの音量(Accessor)
			/// </summary>
			public static float seVolume
			{
				get { return PlayerPrefsExtension.Get(seVolumeKey, defaultSeVolume); }
				set { PlayerPrefsExtension.Set(seVolumeKey, value); }
			}

			/// <summary>
			/// デフォルトの音量に戻す.
			/// </summary>
			public static void ResetSeVolume()
			{
				// Like the BGM reset, this needs SaveConfig to persist.
				seVolume = defaultSeVolume;
			}

			/// <summary>
			/// SEの音量ミュート
			/// </summary>
			public static bool isMuteSe
			{
				// As with BGM, there is no separate mute key. Mute is inferred from seVolume.
				get { return seVolume <= 0f; }
				set { if (value) seVolume = 0f; else if (seVolume <= 0f) seVolume = defaultSeVolume; }
			}

			/// <summary>
			/// カメラ操作感度の保存用キー.
			/// </summary>
			static string cameraDragSensitivityKey = "CAMERA_DRAG_SENSITIVITY_KEY";
			
			/// <summary>
			/// カメラ感度(Default = 0.5f)
			/// </summary>
			public static float defaultCameraDragSensitivity = 0.5f;

			/// <summary>
			/// カメラ操作感度(Accessor)
			/// </summary>
			public static float cameraDragSensitivity
			{
				// Stored under its own key. Resetting it leaves the pinch sensitivity untouched.
				get { return PlayerPrefsExtension.Get(cameraDragSensitivityKey, defaultCameraDragSensitivity); }
				set { PlayerPrefsExtension.Set(cameraDragSensitivityKey, value); }
				}

			/// <summary>
			/// デフォルトの感度に戻す.
			/// </summary>
			public static void ResetCameraDragSensitivity()
			{
				cameraDragSensitivity = defaultCameraDragSensitivity;
			}

			/// <summary>
			/// カメラ感度の保存用キー.
			/// </summary>
			static string cameraPinchSensitivityKey = "CAMERA_PINCH_SENSITIVITY_KEY";

			/// <summary>
			/// カメラ操作感度(Default = 0.5f)
			/// </summary>
			public static float defaultCameraPinchSensitivity = 0.5f;

			/// <summary>
			/// カメラ操作感度(Accessor)
			/// </summary>
			public static float cameraPinchSensitivity
			{
				// Separate from the drag sensitivity, although both default to 0.5.
				get { return PlayerPrefsExtension.Get(cameraPinchSensitivityKey, defaultCameraPinchSensitivity); }
				set { PlayerPrefsExtension.Set(cameraPinchSensitivityKey, value); }
			}

			/// <summary>
			/// デフォルトの感度に戻す.
			/// </summary>
			public static void ResetCameraPinchSensitivity()
			{
				cameraPinchSensitivity = defaultCameraPinchSensitivity;
			}

			/// <summary>
			/// オプションの自動調整を利用する.
			/// </summary>
			static string isUseAutoAdjustKey = "IS_USEAUTO_ADJUST_KEY";

			/// <summary>
			/// オプションの自動調整を利用する
			/// Default = true.
			/// </summary>
			public static bool defaultIsUseAutoAdjust = true;

			/// <summary>
			/// オプションの自動調整を利用する
			/// </summary>
			public static bool isUseAutoAdjust
			{
				// A bool is stored as a string through PlayerPrefsExtension.Set(string, bool).
				get { return PlayerPrefsExtension.Get(isUseAutoAdjustKey, defaultIsUseAutoAdjust); }
				set { PlayerPrefsExtension.Set(isUseAutoAdjustKey, value); }
			}

			/// <summary>
			/// デフォルトのオプションの自動調整に戻す
			/// </summary>
			public static void ResetIsUseAutoAdjust()
			{
				isUseAutoAdjust = defaultIsUseAutoAdjust;
			}

			/// <summary>
			/// Saved key for isRotateEasyLock. Its default comes from defaultIsRotateEasyLock.
			/// </summary>
			static string isRotateEasyLockKey = "IS_ROTATE_EASY_LOCK";

			/// <summary>
			/// 横画面ロック状態変更通知
			/// バトル中、画面回転移動を行っている多位置で横画面にロックされた場合は
			/// 画面回転を止める
			/// </summary>
			public static bool isRotateEasyLock
			{
				get { return PlayerPrefsExtension.Get(isRotateEasyLockKey, defaultIsRotateEasyLock); }
				set {
					// Write the value first, so the getter on the next line reads back the stored
					// value.
					PlayerPrefsExtension.Set(isRotateEasyLockKey, value);
					// Keeps DeviceRotateProvider in step on every set.
					DeviceRotateProvider.isLockRotate = isRotateEasyLock;
					if (m_onChangeScreenEasyLock != null) m_onChangeScreenEasyLock(isRotateEasyLock);
				}
			}

			/// <summary>
			/// 設定を保存する.
			/// </summary>
			public static void SaveConfig()
			{
				// The Set calls above only change PlayerPrefs in memory. This call writes them to
				// disk.
				PlayerPrefsExtension.Save();
			}
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// AIの設定.
		/// </summary>
		public static class AI
		{
			/// <summary>
			/// 移動の最低許容距離.
			/// </summary>
			public const float moveTolerateDistance = 2.0f;
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// バトルUI関連の定数.
		/// </summary>
		public static class BattleUIConst
		{
			/// <summary>
			/// エモーション表示を出せる最大数.
			/// </summary>
			public const int EmotionDispMaxCount = 20;
			/// <summary>
			/// エモーション表示の持続時間.
			/// </summary>
			public const float EmotionDispTimeSec = 2.0f;
			
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// カメラ関連.
		/// </summary>
		public static class Camera
		{
			#region comman values - ( landscape + portrait )
			/// <summary>
			/// 初期カメラ距離.
			/// </summary>
			/// <remarks>
			/// DistanceMin ↔ DistanceMax の距離(横持ち値)で正規化した値
			/// </remarks>
			public const float DistanceDefault01 = 0.75f;

			/// <summary>
			/// 初期カメラV回転.
			/// </summary>
			/// <remarks>
			/// RotateMinV ↔ RotateMaxV の距離(横持ち値)で正規化した値
			/// </remarks>
			public const float RotateDefaultV01 = 0.3f;

			/// <summary>
			/// ロックオンした際のカメラの復帰量の快適さ.
			/// </summary>
			public const float LockonAngleLoose = 0.017f;

			/// <summary>
			/// ロックオンした際のカメラの復帰量の最高速度.
			/// </summary>
			public const float LockonVelocity = 10f;

			/// <summary>
			/// Hカメラ操作の余裕値.
			/// </summary>
			public const float InputLooseH = 0.01f;

			/// <summary>
			/// Vカメラ操作の余裕値.
			/// </summary>
			public const float InputLooseV = 0.05f;

			/// <summary>
			/// カメラ操作を受け付ける最大距離.
			/// </summary>
			public const float InputMaxDist = 0.2f;

			/// <summary>
			/// Hカメラの最大回転速度.
			/// </summary>
			public const float RotateMaxSpeedH = 200f;

			/// <summary>
			/// Vカメラの最大回転速度.
			/// </summary>
			public const float RotateMaxSpeedV = 200f;

			/// <summary>
			/// 入力位置からカメラがどれだけ動くかの割合.
			/// </summary>
			public const float InputRotateRatio = 1.0f;

			/// <summary>
			/// ピンチによるカメラ位置の補正が行われる割合.
			/// </summary>
			public const float InputPinchRatio = 0.01f;

			/// <summary>
			/// カメラの回転が行われるまでの時間.
			/// </summary>
			public const float CameraMoveDelay = 10f;

			/// <summary>
			/// カメラのリセットスピード.
			/// </summary>
			public const float ResetSpeed = 8f;

			#endregion

			#region landscape value only
			/// <summary>
			/// カメラ距離の最小値(横持ち).
			/// </summary>
			public const float DistanceMinLandscape = 3f;

			/// <summary>
			/// カメラ距離の最大値(横持ち).
			/// </summary>
			public const float DistanceMaxLandscape = 10f;

			/// <summary>
			/// カメラVの回転最小値(横持ち).
			/// </summary>
			public const float RotateMinVLandscape = -10f;

			/// <summary>
			/// カメラVの回転最大値(横持ち).
			/// </summary>
			public const float RotateMaxVLandscape = 45f;

			/// <summary>
			/// 注視点オフセットH(横持ち).
			/// </summary>
			public const float LookAtOffsetHLandscape = 0.3f;

			/// <summary>
			/// 注視点オフセットV(横持ち).
			/// </summary>
			public const float LookAtOffsetVLandscape = 1.8f;

			/// <summary>
			/// カメラの視野角(横持ち).
			/// </summary>
			public const float CameraFOVLandscape = 45f;
			#endregion

			#region portrait value only
			/// <summary>
			/// カメラ距離の最小値(縦持ち).
			/// </summary>
			public const float DistanceMinPortrait = 4f;

			/// <summary>
			/// カメラ距離の最大値(縦持ち).
			/// </summary>
			public const float DistanceMaxPortrait = 11f;

			/// <summary>
			/// カメラVの回転最小値(縦持ち).
			/// </summary>
			public const float RotateMinVPortrait = 1.5f;

			/// <summary>
			/// カメラVの回転最大値(縦持ち).
			/// </summary>
			public const float RotateMaxVPortrait = 65f;

			/// <summary>
			/// 注視点オフセットH(縦持ち).
			/// </summary>
			public const float LookAtOffsetHPortrait = 0.3f;

			/// <summary>
			/// 注視点オフセットV(縦持ち).
			/// </summary>
			public const float LookAtOffsetVPortrait = 1.0f;

			/// <summary>
			/// カメラの視野角(縦持ち).
			/// </summary>
			public const float CameraFOVPortrait = 70f;
			#endregion

			/// <summary>
			/// 画面揺れ.
			/// </summary>
			public static class Shake
			{
				/// <summary>
				/// Camera-side shake, about ten times the amplitude of Unit.Shake, with the same
				/// timings.
				/// </summary>
				public const float DefaultTime = 0.2f;
				public const float DefaultAmpV = 0.5f;
				public const float DefaultAmpH = 1.5f;
				public const float DefaultIntervalV = 0.04f;
				public const float DefaultIntervalH = 0.05f;
			}
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// フェード関連.
		/// </summary>
		public static class Fade
		{
			/// <summary>
			/// Default = 1f.
			/// </summary>
			public const float DefaultFadeTime = 1f;
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// スキル関連.
		/// </summary>
		public static class Skill
		{
			/// <summary>
			/// SceneからのAutoAdjust中断猶予時間とスキル進行時間の比率.
			/// </summary>
			public const float AutoAdjustTimeoutRatio = 1.5f;

			/// <summary>
			/// SceneからのAutoAdjust中断猶予時間
			/// </summary>
			public const float AutoAdjustCollidedTime = 0.2f;

			/// <summary>
			/// スキル攻撃時の接近速度
			/// </summary>
			public const float AutApproachSpeed = 12f;

			/// <summary>
			/// 攻撃判定発生時の攻撃判定の中心オフセット
			/// </summary>
			public const float SkillHitCenterOffset = 0.9f;

			/// <summary>
			/// 攻撃判定発生時の攻撃判定の半径
			/// </summary>
			public const float SkillHitRadius = 0.9f;
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// 音に関する処理.
		/// </summary>
		public static class Sound
		{
			/// <summary>
			/// 合計数の制限値.
			/// </summary>
			public const int maxAllSoundPlay = 10;

			/// <summary>
			/// 特定のSEの制限値.
			/// </summary>
			public const int maxSameSoundPlay = 3;

			/// <summary>
			/// 最大距離.
			/// </summary>
			public const float maxSoundDistance = 25f;

			/// <summary>
			/// 最大距離.
			/// </summary>
			public const float maxSoundDistanceSqr = maxSoundDistance*maxSoundDistance;

			/// <summary>
			/// 範囲外.
			/// </summary>
			public const int soundPlayPriority = 125;

			/// <summary>
			/// BGMのデフォルトフェード時間.
			/// </summary>
			public const float defaultBgmFadeTime = 1f;
		}
	}

	public static partial class Environment
	{
		/// <summary>
		/// タッチエフェクトに関する処理.
		/// </summary>
		public static class TouchEffect
		{
			/// <summary>
			/// アルファ値開始.
			/// </summary>
			public const float AlphaStart = 1f;

			/// <summary>
			/// アルファ値終了.
			/// </summary>
			public const float AlphaEnd = 0.15f;

			/// <summary>
			/// 拡大開始.
			/// </summary>
			public const float ScaleStart = 0.55f;

			/// <summary>
			/// 拡大終了.
			/// </summary>
			public const float ScaleEnd = 1.75f;

			/// <summary>
			/// 時間.
			/// </summary>
			public const float Duration = 0.3f;
		}
	}
}
