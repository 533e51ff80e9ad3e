using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZENVITEC.DebugScene;
using Env = ZENVITEC.Environment;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// The debug scene (src/ZENVITEC/DebugScene) as the Player builds it: its views and its settings asset are blank scene parts.
	[Collection("Engine")]
	public class DebugSceneTests
	{
		[Fact]
		public void ChosenSettingsGoToEnvironmentAndTheSceneLeavesForInit()
		{
			EngineLoop.Reset();
			bool enableAI = Env.Debug.isEnableAI, playerAI = Env.Debug.isPlayerAI, showHit = Env.Debug.isShowHitCollision, logWindow = Env.Debug.isDeviceLogWindow;
			int mapNo = Env.Debug.forceLoadMapNo, unitCount = Env.battleUnitCount, lobbyPort = Env.lobbyPort;
			string lobbyIp = Env.lobbyIp, resourceServer = Env.Path.resourceServerAddress;
			try
			{
				SceneManager.sceneBuilder = Player.BuildScene;
				SceneManager.LoadScene("SceneDebug");
				EngineLoop.RunFrame(0f);
				var scene = Object.FindObjectOfType<SceneDebug>();
				// The servers that the settings asset lists (its content, which Start reads).
				scene.debugSetting.gameServerAddressList = new[] { new GameServerAddress("dev", "10.0.0.1", 31001), new GameServerAddress("qa", "10.0.0.2", 31002) };
				scene.debugSetting.resServerAddressList = new[] { new ResServerAddress("local", "127.0.0.1:8080/assets") };
				scene.battleUnitCount.value = 2;
				EngineLoop.RunFrame(0f);

				// The user picks "qa" in the game server list, turns the hit shapes on (AI stays off), and counts the map up to 2.
				Transform cells = scene.gameSeverTable.transform.Find("_cellContentObject");
				Assert.Equal(2, cells.childCount);
				cells.GetChild(1).GetComponentInChildren<Button>().onClick.Invoke();
				scene.hitShapeVisibleToggle.isOn = true;
				scene.debugMapNo.upButton.onClick.Invoke();
				scene.debugMapNo.upButton.onClick.Invoke();
				Assert.Equal("qa", scene.gameSeverTable.selectItemTitle.text);

				scene.OnStartButton();
				EngineLoop.RunFrame(0.1f);

				Assert.Equal("SceneInit", SceneManager.GetActiveScene().name);
				Assert.True(Env.Debug.isShowHitCollision);
				Assert.False(Env.Debug.isEnableAI);
				Assert.Equal(2, Env.Debug.forceLoadMapNo);
				Assert.Equal(2, Env.battleUnitCount);
				Assert.Equal("10.0.0.2", Env.lobbyIp);
				Assert.Equal(31002, Env.lobbyPort);
				Assert.Equal("127.0.0.1:8080/assets", Env.Path.resourceServerAddress);
			}
			finally
			{
				Env.Debug.isEnableAI = enableAI; Env.Debug.isPlayerAI = playerAI; Env.Debug.isShowHitCollision = showHit; Env.Debug.isDeviceLogWindow = logWindow;
				Env.Debug.forceLoadMapNo = mapNo; Env.battleUnitCount = unitCount; Env.lobbyPort = lobbyPort;
				Env.lobbyIp = lobbyIp; Env.Path.resourceServerAddress = resourceServer;
				SceneManager.sceneBuilder = null;
			}
		}
	}
}
