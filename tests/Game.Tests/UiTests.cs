using System.Collections.Generic;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENVITEC;
using ZENVITEC.UI;
using ZENVITEC.UI.Battle;
using ZENVITEC.UI.Battle.Hud;

namespace Game.Tests
{
	// The UI parts (src/ZENVITEC/UI): popups as Context.Popup opens them, and the battle's damage numbers and stamps.
	// Prefabs and the HUD's parts are the engine stand-in's blank ones.
	[Collection("Engine")]
	public class UiTests
	{
		class CoroutineHost : MonoBehaviour { }

		// The battle's managers (GameFixture.BattleScene), with the stamps as the master data's only table.
		static GameFixture.BattleScene StartBattle(params (long key, string row)[] stamps)
		{
			GameFixture.Boot();
			SystemManager.instance.masterDataManager = GameFixture.Master(("chatStanp", GameFixture.Pack(stamps)));
			return GameFixture.BattleScene.Make();
		}

		[Fact]
		public void OkPopupBlocksInputWhileOpenAndClosesOnOk()
		{
			EngineLoop.Reset();
			var pressed = false;
			var host = new GameObject("host").AddComponent<CoroutineHost>();
			host.StartCoroutine(OkPopupView.Execute("title", "body", "OK", () => pressed = true, isBlocker: true));
			EngineLoop.RunFrame(0.05f);

			var popup = Object.FindObjectOfType<OkPopupView>();
			var blocker = popup.blocker;
			Assert.Equal("body", popup.contentText.text);
			Assert.True(blocker.activeSelf);
			// The popup scales in from zero towards its own size.
			Assert.InRange(popup.transform.localScale.x, 0.01f, 0.99f);

			popup.okButton.onClick.Invoke();
			EngineLoop.RunFrame(0.05f);
			Assert.True(pressed);
			Assert.False(blocker.activeSelf);
			Assert.True(popup.IsNull());
		}

		[Fact]
		public void DamageNumberAppearsWhereTheCameraSeesTheUnitThenClears()
		{
			var battle = StartBattle();
			battle.unitControllerManager.unitCamera = new GameObject("camera").AddComponent<Camera>();
			battle.battleCanvasManager.CreateFollowUI();

			var indicator = battle.battleCanvasManager.damageIndicator;
			indicator.DamageView(250, new Vector3(0f, 0f, 10f), DamageIndicatorManager.Attribute.Owner, true, 1f, 2, 1);
			int shown = indicator.transform.childCount;
			var number = indicator.transform.GetChild(shown - 1).GetComponent<Text>();
			Assert.Equal("250", number.text);
			Assert.True(number.gameObject.activeSelf);
			// Straight ahead of the camera is the middle of the 1280x720 screen; a critical hit is drawn 1.5 times larger.
			Assert.Equal(new Vector3(640f, 360f, 0f), number.rectTransform.localPosition);
			Assert.Equal(1.5f, number.rectTransform.localScale.x);

			// Behind the camera nothing is shown.
			indicator.DamageView(10, new Vector3(0f, 0f, -10f), DamageIndicatorManager.Attribute.Heal, false, 1f, 2, 1);
			Assert.Equal(shown, indicator.transform.childCount);

			for (int i = 0; i < 12; i++)
			{
				EngineLoop.RunFrame(0.1f);
			}
			Assert.True(number.IsNull());
		}

		[Fact]
		public void StampMenuAsksToSendTheTappedStampAndTheViewerShowsItUntilItsTimeRunsOut()
		{
			var battle = StartBattle((5, "{'id':5,'stanp_path':'stamp/5'}"), (8, "{'id':8,'stanp_path':'stamp/8'}"));
			var menu = Blank.SceneObject("menu", typeof(EmotionMenu)).GetComponent<EmotionMenu>();
			var buttons = menu.stampButtons;
			var viewer = Blank.SceneObject("viewer", typeof(EmotionViewer)).GetComponent<EmotionViewer>();
			var playerStamp = viewer.playerStampObj;

			var stampData = battle.battleGameDataManager.stampData;
			var requested = new List<int>();
			// The battle sends the asked stamp and keeps it as the player's (Context.EventContext.StampSendExec).
			battle.battleGameDataManager.onSendStampRequest.AddListener(no => { requested.Add(no); stampData.SetPlayerStamp(no); });
			stampData.remainingQuantity = 1;
			menu.Initialize();
			viewer.Initialize();
			Assert.False(playerStamp.activeSelf);
			Assert.False(buttons[2].gameObject.activeSelf);

			buttons[1].onClick.Invoke();
			Assert.Equal(new[] { 8 }, requested);
			EngineLoop.RunFrame(0.1f);
			Assert.True(playerStamp.activeSelf);
			Assert.Equal("8", viewer.playerStampImage.sprite.name);
			// That was the last use.
			Assert.False(buttons[0].interactable);

			// A stamp shows for 2 seconds (Context.GameData.UpdateStampData runs every battle frame).
			EngineLoop.RunFrame(2.5f);
			ZENVITEC.Context.GameData.UpdateStampData();
			Assert.False(playerStamp.activeSelf);
		}
	}
}
