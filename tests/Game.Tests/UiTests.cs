using System.Collections.Generic;
using System.Reflection;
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
	// Prefabs are blank placeholders here, so each test fills in the serialized parts it needs, as the inspector would.
	[Collection("Engine")]
	public class UiTests
	{
		class CoroutineHost : MonoBehaviour { }

		static void Serialize(object target, string field, object value)
		{
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
		}

		static T PrefabPart<T>(string path) where T : Component
		{
			var prefab = Resources.Load<GameObject>(path);
			return prefab.GetComponent<T>() ?? prefab.AddComponent<T>();
		}

		// The battle's managers (GameFixture.BattleScene), with the stamps as the master data's only table.
		static GameFixture.BattleScene StartBattle(params (long key, string row)[] stamps)
		{
			GameFixture.Boot();
			Serialize(PrefabPart<BattleCanvasRoot>(ZENVITEC.Environment.Resource.battleCanvas), "_worldArea", new GameObject("world").AddComponent<RectTransform>());
			SystemManager.instance.masterDataManager = GameFixture.Master(("chatStanp", GameFixture.Pack(stamps)));
			return GameFixture.BattleScene.Make();
		}

		[Fact]
		public void OkPopupBlocksInputWhileOpenAndClosesOnOk()
		{
			EngineLoop.Reset();
			var blocker = new GameObject("blocker");
			var okButton = new GameObject("ok").AddComponent<Button>();
			var view = PrefabPart<OkPopupView>(ZENVITEC.Environment.Resource.okPopupView);
			view.popupTitleText = new GameObject("title").AddComponent<Text>();
			view.contentText = new GameObject("content").AddComponent<Text>();
			view.okButtonText = new GameObject("okText").AddComponent<Text>();
			view.okButton = okButton;
			view.blocker = blocker;

			var pressed = false;
			var host = new GameObject("host").AddComponent<CoroutineHost>();
			host.StartCoroutine(OkPopupView.Execute("title", "body", "OK", () => pressed = true, isBlocker: true));
			EngineLoop.RunFrame(0.05f);

			var popup = Object.FindObjectOfType<OkPopupView>();
			Assert.Equal("body", view.contentText.text);
			Assert.True(blocker.activeSelf);
			// The popup scales in from zero towards its own size.
			Assert.InRange(popup.transform.localScale.x, 0.01f, 0.99f);

			okButton.onClick.Invoke();
			EngineLoop.RunFrame(0.05f);
			Assert.True(pressed);
			Assert.False(blocker.activeSelf);
			Assert.True(popup.IsNull());
		}

		[Fact]
		public void DamageNumberAppearsWhereTheCameraSeesTheUnitThenClears()
		{
			var battle = StartBattle();
			var template = new GameObject("template").AddComponent<Text>();
			template.gameObject.SetActive(false);
			Serialize(PrefabPart<DamageIndicatorManager>(ZENVITEC.Environment.Resource.DamageIndicator), "_indicatorTemplate", template);
			battle.unitControllerManager.unitCamera = new GameObject("camera").AddComponent<Camera>();
			battle.battleCanvasManager.CreateFollowUI();

			var indicator = battle.battleCanvasManager.damageIndicator;
			indicator.DamageView(250, new Vector3(0f, 0f, 10f), DamageIndicatorManager.Attribute.Owner, true, 1f, 2, 1);
			var number = indicator.GetComponentInChildren<Text>();
			Assert.Equal("250", number.text);
			Assert.True(number.gameObject.activeSelf);
			// Straight ahead of the camera is the middle of the 1280x720 screen; a critical hit is drawn 1.5 times larger.
			Assert.Equal(new Vector3(640f, 360f, 0f), number.rectTransform.localPosition);
			Assert.Equal(1.5f, number.rectTransform.localScale.x);

			// Behind the camera nothing is shown.
			indicator.DamageView(10, new Vector3(0f, 0f, -10f), DamageIndicatorManager.Attribute.Heal, false, 1f, 2, 1);
			Assert.Single(indicator.GetComponentsInChildren<Text>());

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
			var buttons = new List<Button>();
			for (int i = 0; i < 3; i++)
			{
				buttons.Add(new GameObject("stamp" + i).AddComponent<Button>());
			}
			var menu = new GameObject("menu").AddComponent<EmotionMenu>();
			Serialize(menu, "_stampButtons", buttons);
			var viewer = new GameObject("viewer").AddComponent<EmotionViewer>();
			var playerStamp = new GameObject("player");
			Serialize(viewer, "_playerStampObj", playerStamp);
			Serialize(viewer, "_playerStampImage", playerStamp.AddComponent<Image>());
			Serialize(viewer, "_opponentStampObj", new GameObject("opponent"));
			Serialize(viewer, "_opponentStampImage", new GameObject("opponentImage").AddComponent<Image>());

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
			Assert.Equal("8", playerStamp.GetComponent<Image>().sprite.name);
			// That was the last use.
			Assert.False(buttons[0].interactable);

			// A stamp shows for 2 seconds (Context.GameData.UpdateStampData runs every battle frame).
			EngineLoop.RunFrame(2.5f);
			ZENVITEC.Context.GameData.UpdateStampData();
			Assert.False(playerStamp.activeSelf);
		}
	}
}
