/*
 * Starts the app from a scene object: on Start it runs one coroutine that builds the shared
 * SystemManager services in order and loads the server environment data. It then gates progress on
 * a forced update check, account login, the maintenance flag and the web review checks before it
 * connects to the lobby. Later steps read services created by earlier ones, such as the overlay
 * canvas and the localize manager, so the creation order matters. The loading bar advances twice
 * against a fixed maximum of two, and the coroutine ends with agreement confirmation and a change
 * to the lobby scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Solnemex;
using Solnemex.Extension.Standard;
using Data;
using com.garnorex.auth;

namespace ZENVITEC 
{
	public class SceneInit : SolnemexBehaviour
	{
		/// <summary>
		/// Counts finished loading stages; Awake resets it to zero and only UpdateProgress raises
		/// it.
		/// </summary>
		private int currentProgress { get; set; }
		/// <summary>
		/// Fixed total that matches the two UpdateProgress calls in InitializeTask, so adding a
		/// stage means raising this number as well.
		/// </summary>
		private int maxProgress { get { return 2; } }

		/// <summary>
		/// Increments before reporting, so the first call shows 1 of 2 and the second 2 of 2. It
		/// relies on loadingManager, which InitializeTask creates just before the asset bundle
		/// step, so it must not be called earlier.
		/// </summary>
		protected virtual void UpdateProgress()
		{
			++currentProgress;
			SystemManager.instance.loadingManager.UpdateProgress(currentProgress, maxProgress);
		}

		protected virtual void Awake()
		{
			this.currentProgress = 0;
		}

		protected virtual void Start()
		{
			StartCoroutine(InitializeTask());
		}

		/// <summary>
		/// Releases the system manager before reloading the init scene, so the new scene's
		/// SceneInit runs the whole setup again.
		/// </summary>
		public static void ChangeToInit()
		{
			SystemManager.Release();
			SceneManager.LoadScene(Environment.Scene.initSceneName);
		}

		//---------------------------------------------------------------------
		protected virtual IEnumerator InitializeTask()
		{
			//FPSを強制する
			//垂直同期を使うと、画面のリフレッシュレートである60fps付近で処理が実行されます。
			//垂直同期は毎回60回画面を書き換えるためGPU負荷が大きく、消費電力も大きくなってしまう。
			//そのため、適宜垂直同期無効に変更するのがいいと思われる。
			QualitySettings.vSyncCount = 0;
			// This only takes effect because vSyncCount is zero, since Unity ignores
			// targetFrameRate while vsync is on.
			Application.targetFrameRate = 15;

			SystemManager systemManager = SystemManager.instance;
			systemManager.coroutineManager = new CoroutineManager(systemManager);
			systemManager.canvasManager = new CanvasManager(systemManager);
			// The screen fade, touch effect and title logo all draw on the overlay canvas, so
			// CanvasManager has to be built first.
			systemManager.screenFade = new UI.ScreenFade(systemManager, systemManager.canvasManager.overlayCanvas);
			systemManager.touchEffect = new TouchEffectCtrl(systemManager.canvasManager.overlayCanvas);
			systemManager.titleLogo = Util.InstantiateUI(Environment.Resource.TitleLogo, systemManager.canvasManager.overlayCanvas);
			systemManager.downloadManager = new DownloadManager(systemManager);
			systemManager.appDataManager = new AppDataManager(systemManager);

			//サーバーからダウンロードした環境データ
			Data.Environment environment = null;
			// The callback stores the loaded file in the local, and the local is read only after
			// this yield completes.
			yield return Context.Load.LoadEnvironment((Data.Environment file) => { environment = file; });
			systemManager.appDataManager.environment = environment;
			systemManager.localizeManager = new LocalizeManager(systemManager);
			// Localization needs the environment's language file address, so it waits for the
			// environment load.
			yield return systemManager.localizeManager.SetupLanguage(null, systemManager.appDataManager.environment.langFileAddressFromLang);

#region ダウンロード条件確認
			// Repeats the prompt, the opened address and the reload until a freshly loaded
			// environment no longer demands an update; each pass replaces both the local and the
			// stored copy.
			while ( environment.CheckForceUpdate() )
			{
				yield return Context.Popup.RequireForceUpdate();
				Application.OpenURL(environment.forceUpdateJumpAddress.address);
				//Asoから環境データを取ってくる
				yield return Context.Load.LoadEnvironment(( Data.Environment file ) => { environment = file; });
				systemManager.appDataManager.environment = environment;
			};

			//GarnorexIDログイン
			AuthResultCode loginResult = AuthResultCode.SUCCESS;
			bool isChangeId = false;
			// The callback writes both results into locals before the switch reads them.
			yield return Context.GarnorexAuth.Login((AuthResultCode res_code, bool res_change) =>
			{
				loginResult = res_code;
				isChangeId = res_change;
			}, environment);

			// Two error codes quit the app; SUCCESS and INTENT_ACCESS_PERMISSION continue, and any
			// other code also continues because there is no default case.
			switch ( loginResult )
			{
				case AuthResultCode.ERROR_CANT_FIND_GOOGLE_ACCOUNT:
					Application.Quit();
					break;

				case AuthResultCode.ERROR_PERMISSION_CANCELLED:
					//認証を求めるポップアップを表示する
					yield return Context.Popup.GarnorexAuthErrorPermissionCancel();
					Application.Quit();
					break;

				case AuthResultCode.SUCCESS:
					break;

				case AuthResultCode.INTENT_ACCESS_PERMISSION:
					break;
			}

			//ロビーサーバーのアドレスをランダム抽出
			int randomIndex = UnityEngine.Random.Range(0, environment.lobby_server_map.Length);
			ServerAddress selectServer = environment.lobby_server_map[randomIndex];
			ZENVITEC.Environment.lobbyIp = selectServer.address;
			ZENVITEC.Environment.lobbyPort = selectServer.port;

			// Follows the same loop pattern as the forced update check, keyed on the maintenance
			// flag of each reloaded environment.
			while ( environment.maintenances_flag )
			{
				yield return Context.Popup.AuthMaintenance();
				Application.OpenURL(environment.webUriFromLang);
				//Asoから環境データを取ってくる
				yield return Context.Load.LoadEnvironment(( Data.Environment file ) => { environment = file; });
				systemManager.appDataManager.environment = environment;
			};
#endregion ダウンロード条件確認
#region Web_API |
			string webOfficalUri = systemManager.appDataManager.environment.webUriFromLang;
			com.garnorex.auth.GarnorexAuth garnorexAuth = SolnemexSingletonBehaviour<com.garnorex.auth.GarnorexAuth>.instance;

			Web.WebAPI.ReviewInformationResult reviewInformationResult = null;

			yield return Web.WebAPI.ReviewInformation((Web.WebAPI.ReviewInformationResult response) => { reviewInformationResult = response; }, webOfficalUri, garnorexAuth.GarnorexID, garnorexAuth.GarnorexToken, Web.PlatformCode.Android, Web.DistributionCode.GooglePlay);

			// A null result or a non-OK code skips every web check and goes straight to the lobby
			// connection.
			if ( reviewInformationResult != null )
			{
				if ( reviewInformationResult.resultCode == Web.WebAPIResultCode.OK )
				{
					// Review mode needs both the server's review flag and a review version equal
					// to this build's version; in that mode the maintenance and browser checks are
					// skipped.
					bool isReviewing = (reviewInformationResult.is_under_review && reviewInformationResult.review_version == Environment.appVersion);
					if ( isReviewing )
					{
						yield return Web.WebAPI.RegisterReviewUser(( Web.WebAPI.RegisterReviewUserResult response ) => { /*noop*/ }, webOfficalUri, garnorexAuth.GarnorexID, garnorexAuth.GarnorexToken, Web.PlatformCode.Android, Web.DistributionCode.GooglePlay, reviewInformationResult.review_version);
					}
					else
					{
						Web.WebAPI.CheckGameMaintenanceResult checkGameMaintenanceResult = null;
						yield return Web.WebAPI.CheckGameMaintenance(( Web.WebAPI.CheckGameMaintenanceResult response ) => { checkGameMaintenanceResult = response; }, webOfficalUri, garnorexAuth.GarnorexID, garnorexAuth.GarnorexToken, Web.PlatformCode.Android, Web.DistributionCode.GooglePlay);

						if ( checkGameMaintenanceResult != null )
						{
							if ( checkGameMaintenanceResult.is_game_maintenance )
							{
								yield return Context.Popup.WebMaintenance();
								Application.Quit();
								// Ends the coroutine so that no lobby connection starts after the
								// quit request.
								yield break;  
							}

							Web.WebAPI.CheckOpenBrowserResult checkOpenBrowserResult = null;
							yield return Web.WebAPI.CheckOpenBrowser(( Web.WebAPI.CheckOpenBrowserResult response ) => { checkOpenBrowserResult = response; }, webOfficalUri, garnorexAuth.GarnorexID, garnorexAuth.GarnorexToken, Web.PlatformCode.Android, Web.DistributionCode.GooglePlay);

							if ( checkOpenBrowserResult != null )
							{
								Web.WebAPI.CheckDisplayTitleResult checkDisplayTitleResult = null;
								yield return Web.WebAPI.CheckDisplayTitle(( Web.WebAPI.CheckDisplayTitleResult response ) => { checkDisplayTitleResult = response; }, webOfficalUri, garnorexAuth.GarnorexID, garnorexAuth.GarnorexToken, Web.PlatformCode.Android, Web.DistributionCode.GooglePlay);
							}
						}
					}
				}
			}
#endregion

			//---------------------------------------------------------------------

			yield return SceneLobby.ConnectToLobbyServer();
			//Kpi ゲーム開始時に一度だけ流す
			Context.LobbyServerAPI.SendKpiGameSetup();

			// UpdateProgress depends on this manager, so both progress calls come after this
			// point.
			systemManager.loadingManager = new LoadingManager(systemManager, systemManager.canvasManager.overlayCanvas);
			systemManager.loadingManager.Create();
			systemManager.loadingManager.SetLabel(SystemManager.instance.localizeManager.LocalizeConstString("UI_beginning_013"));
			systemManager.bgmManager = new BgmManager(systemManager);

			systemManager.assetBundleManager = new AssetBundleManager(systemManager);
			yield return systemManager.assetBundleManager.InitializeFromUrl(Environment.Path.singleManifestZipFile);
			UpdateProgress();

			ZENVITEC.Context.Sound.FadeInBGM("bgm/001_BGM_TITLE.unity3d", 1f);

			systemManager.soundManager = new SoundManager(systemManager);
			systemManager.soundManager.Initialize();

			systemManager.masterDataManager = new MasterDataManager(systemManager);
			yield return systemManager.masterDataManager.Initialize();
			UpdateProgress();

			systemManager.StartWork();
			yield return null;

			//デバッグ用ログ
			if ( Environment.Debug.isDeviceLogWindow )
			{
				systemManager.logManager = new DeviceDebugManager(systemManager);
				systemManager.logManager.Initialize();
			}

			// Awaited through the coroutine manager; a refusal requests quitting and skips the
			// setup KPI, while acceptance sends it once.
			yield return systemManager.coroutineManager.StartCoroutine(ZENVITEC.Context.AgreementconfirmationContext.AgreementExec((bool isAgreenment) =>
			{
				if ( !isAgreenment )
				{
					Application.Quit();
					return;
				}

				//Kpi
				ZENVITEC.Context.LobbyServerAPI.SendKpiMakingSetup();
			}));

			//---------------------------------------------------------------------
			yield return SceneLobby.ChangeToLobby();
		}
	}
}
