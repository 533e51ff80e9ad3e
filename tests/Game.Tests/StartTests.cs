using System.Linq;
using com.garnorex.auth;
using Xunit;
using ZENVITEC;
using ZENVITEC.Context;
using ZENVITEC.Web;
using GarnorexAuth = com.garnorex.auth.GarnorexAuth;

namespace Game.Tests
{
	// The steps of SceneInit.InitializeTask, each through the game's own calls, against the servers' stand-in.
	[Collection("Engine")]
	public class StartTests
	{
		/// <summary>
		/// The environment arrives through a callback that stores it on the app data manager, and
		/// it is read back from there.
		/// </summary>
		static Data.Environment LoadEnvironment(SystemManager system)
		{
			GameFixture.Run(() => Load.LoadEnvironment(file => system.appDataManager.environment = file));
			return system.appDataManager.environment;
		}

		[Fact]
		public void EnvironmentComesFromTheResourceServerWithItsAddresses()
		{
			Data.Environment environment = LoadEnvironment(GameFixture.Boot());
			Assert.Equal("127.0.0.1", environment.lobby_server_map[0].address);
			Assert.Equal(GameFixture.Server.LobbyPort, environment.lobby_server_map[0].port);
			Assert.Equal("https://127.0.0.1:" + GameFixture.Server.HttpsPort + "/web/", environment.webUriFromLang);
			Assert.False(environment.maintenances_flag);
			Assert.False(environment.CheckForceUpdate());
		}

		[Fact]
		public void LanguageTableGivesTheTextsOfTheDeviceLanguage()
		{
			SystemManager system = GameFixture.Boot();
			Data.Environment environment = LoadEnvironment(system);
			system.localizeManager = new LocalizeManager(system);
			GameFixture.Run(() => system.localizeManager.SetupLanguage(null, environment.langFileAddressFromLang));
			// A known key must give a translated text, not the key itself. An unknown key comes
			// back unchanged.
			string text = system.localizeManager.LocalizeConstString("UI_beginning_013");
			Assert.False(string.IsNullOrEmpty(text));
			Assert.NotEqual("UI_beginning_013", text);
			Assert.Equal("no_such_key", system.localizeManager.LocalizeConstString("no_such_key"));
		}

		[Fact]
		public void SignInAndTheWebChecksAnswerForTheAccount()
		{
			SystemManager system = GameFixture.Boot();
			Data.Environment environment = LoadEnvironment(system);
			AuthResultCode login = AuthResultCode.UNKNOWN;
			GameFixture.Run(() => ZENVITEC.Context.GarnorexAuth.Login((code, changed) => login = code, environment));
			var auth = GarnorexAuth.instance;
			Assert.Equal(AuthResultCode.SUCCESS, login);

			string web = environment.webUriFromLang;
			WebAPI.ReviewInformationResult review = null;
			GameFixture.Run(() => WebAPI.ReviewInformation(r => review = r, web, auth.GarnorexID, auth.GarnorexToken, PlatformCode.Android, DistributionCode.GooglePlay));
			Assert.Equal(WebAPIResultCode.OK, review.resultCode);
			Assert.False(review.is_under_review);
			WebAPI.CheckDisplayTitleResult title = null;
			GameFixture.Run(() => WebAPI.CheckDisplayTitle(r => title = r, web, auth.GarnorexID, auth.GarnorexToken, PlatformCode.Android, DistributionCode.GooglePlay));
			Assert.True(title.is_display_title);

			WebAPI.CheckGameMaintenanceResult maintenance = null;
			// Maintenance is switched on for this one call only. It is reset in finally so later
			// tests against the same server see it off.
			GameFixture.Server.Options.WebMaintenance = true;
			try { GameFixture.Run(() => WebAPI.CheckGameMaintenance(r => maintenance = r, web, auth.GarnorexID, auth.GarnorexToken, PlatformCode.Android, DistributionCode.GooglePlay)); }
			finally { GameFixture.Server.Options.WebMaintenance = false; }
			Assert.True(maintenance.is_game_maintenance);

			WebAPI.CheckOpenBrowserResult browser = null;
			// An empty token must be refused with ErrorAuthFail.
			GameFixture.Run(() => WebAPI.CheckOpenBrowser(r => browser = r, web, auth.GarnorexID, "", PlatformCode.Android, DistributionCode.GooglePlay));
			Assert.Equal(WebAPIResultCode.ErrorAuthFail, browser.resultCode);
		}

		[Fact]
		public void LobbyConnectAuthenticatesSendsKpiAndLoadsTheMasterData()
		{
			// StartToLobby has already run every step up to the lobby connection, so the account
			// and master data are in place.
			SystemManager system = GameFixture.StartToLobby();
			Assert.Equal(0, system.appDataManager.lastLobbyAuthResult.error_code);
			Assert.Equal(Packet.CryptLevel.Default, system.cryptInfo.crypt_level);
			PacketAccountInfo account = system.appDataManager.packetAccountInfo;
			Assert.NotEmpty(account.UnitList);
			Assert.Equal(3, account.DeckList.Count);
			Assert.NotNull(system.masterDataManager.arena.Find(account.ArenaLevel));
			Assert.NotNull(system.masterDataManager.unit.Find(account.UnitList[0].UnitMasterNo));

			// The KPI send gives no reply, so the test waits until the server log shows it.
			LobbyServerAPI.SendKpiGameSetup();
			GameFixture.Pump(() => GameFixture.ServerLog.Any(line => line.Contains("KPI GAMESETUP")));

			// A second sign-in of a refused id is answered with its error code.
			string id = GarnorexAuth.instance.GarnorexID;
			// The ban is lifted in finally so the shared server lets this id sign in again in
			// other tests.
			GameFixture.Server.Store.Banned.Add(id);
			PacketAuthResult refused = null;
			try { GameFixture.Run(() => LobbyServerAPI.ServerAuthStart(r => refused = r, id, GarnorexAuth.instance.GarnorexToken, ZENVITEC.Environment.appVersion)); }
			finally { GameFixture.Server.Store.Banned.Remove(id); }
			Assert.Equal((int)PacketAuthResult.Result.ERROR_BAN, refused.error_code);
		}

		[Fact]
		public void AgreementLoadsTheTermsAndTheNameIsSetOrRefused()
		{
			SystemManager system = GameFixture.StartToLobby();
			string terms = null;
			GameFixture.Run(() => Load.LoadAgreement(text => terms = text, system.appDataManager.environment.agreementAddressFromLang));
			Assert.False(string.IsNullOrEmpty(terms));

			bool? accepted = null;
			// The name "Hero" is accepted and "gm_hero" is refused.
			GameFixture.Run(() => system.StartCoroutine(AgreementconfirmationContext.ClickOkButton("Hero", true, (ok, check, cancel) => accepted = ok, false)));
			Assert.True(accepted);
			GameFixture.Run(() => system.StartCoroutine(AgreementconfirmationContext.ClickOkButton("gm_hero", true, (ok, check, cancel) => accepted = ok, false)));
			Assert.False(accepted);

			// With a name and the terms' version accepted, the agreement step shows nothing and goes on.
			system.appDataManager.packetAccountInfo.Name = "Hero";
			AgreementconfirmationContext.TermsVerFlag = system.appDataManager.environment.agreementAddressFromLang.version;
			GameFixture.Run(() => system.StartCoroutine(AgreementconfirmationContext.AgreementExec(agreed => { })));
		}
	}
}
