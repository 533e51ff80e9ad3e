using System;
using UnityEngine;
using Xunit;
using ZENVITEC;
using ZENVITEC.Context;
using ZENVITEC.Unit;

namespace Game.Tests
{
	// The battle's units (Context.UnitContext) built from a character list and driven by the server's relays.
	// Asset bundles come from the servers' stand-in; the master data holds one unit without skills.
	[Collection("Engine")]
	public class BattleUnitTests
	{
		class Match : SceneBattle.ImatchingData
		{
			public string host { get { return "127.0.0.1"; } }
			public int port { get { return 0; } }
			public long matchingNo { get { return 1; } }
			public int battleTime { get { return 180; } }
			public int arenaNo { get { return 1; } }
		}

		static CharacterInfoStruct Chara(int unitNo, int teamType)
		{
			var chara = new CharacterInfoStruct { UnitNo = unitNo, MasterNo = 10, TeamType = teamType };
			chara.Status.MaxHp = 100;
			chara.Status.MaxSp = 50;
			chara.Status.Level = 1;
			return chara;
		}

		// Player 1 and bench 2 on team 1, enemy 3 on team 2.
		static UnitControllerManager StartBattle()
		{
			var system = GameFixture.Boot();
			system.masterDataManager = GameFixture.Master(
				("unit", GameFixture.Pack((10, "{'id':10,'name':'U','nickname':'U','rare':1,'ability_type':1,'icon':'','image':'','detail_image':'','model_path':'unit/u1001'"
					+ ",'sell_price':0,'description':'','active_skills':[],'passive_skills':[],'ai_base_type':0,'ai_leave_distance':2}"))),
				("unitLevel", GameFixture.Pack((10, "{'UnitMasterId':10,'level':1,'NeedExp':0,'NeedGold':0,'MaxHp':100,'MaxSp':50,'PhysicsMinAttack':1"
					+ ",'PhysicsMaxAttack':2,'MagicMinAttack':1,'MagicMaxAttack':2,'PhysicsDef':1,'MagicDef':1,'Critical':1,'MoveSpeed':4}"))),
				("arena", GameFixture.Pack((1, "{'id':1,'name':'A','short_name':'A','battle_bgm':'','map':'map/arena01.unity3d','background':'','need_trophy':0}"))),
				("effect", "[]"), ("skill", "[]"), ("constData", new Data.Const()));
			system.assetBundleManager = new AssetBundleManager(system);
			GameFixture.Run(() => system.assetBundleManager.InitializeFromUrl(ZENVITEC.Environment.Path.singleManifestZipFile));
			var battle = BattleSceneManager.instance;
			var init = battle.Initialize(new Match());
			while (init.MoveNext()) { }

			var packet = new PacketBattleStartCharacterList { YourTeamType = 1 };
			packet.CharacterList.AddRange(new[] { Chara(1, 1), Chara(2, 1), Chara(3, 2) });
			var done = false;
			system.coroutineManager.StartCoroutine(Run(UnitContext.Initialize(packet, new GameObject("camera", typeof(Camera)).GetComponent<Camera>(), null), () => done = true));
			GameFixture.Pump(() => done);
			return battle.unitControllerManager;
		}

		static System.Collections.IEnumerator Run(Coroutine routine, Action finished)
		{
			yield return routine;
			finished();
		}

		static void RunUnits(int frames)
		{
			for (var i = 0; i < frames; i++)
			{
				EngineLoop.RunFrame(0.05f);
				UnitContext.UpdateUnits();
			}
		}

		[Fact]
		public void BuildsBothTeamsAndMovesTheEnemyByTheServersRelay()
		{
			var units = StartBattle();

			Assert.IsType<PlayerUnitController>(units.playerUnitNow);
			Assert.Equal(1, units.playerUnitNow.unitNo);
			Assert.IsType<StandbyUnitController>(units.Find(2));
			Assert.True(units.Find(2).isSystemHide);
			Assert.IsType<EnemyUnitController>(units.Find(3));
			Assert.True(units.IsEnemyUnit(3));

			units.isMovable = true;
			// The first relay puts the unit in place, a later one within reach makes it run there.
			UnitContext.UnitMove(new PacketCharacterPosition { UnitNo = 3, Position = new Vector3(0f, 0f, 10f) });
			UnitContext.UnitMove(new PacketCharacterPosition { UnitNo = 3, Position = new Vector3(3f, 0f, 10f) });
			RunUnits(3);
			var enemy = units.Find(3).transform.position;
			Assert.InRange(enemy.x, 0.1f, 2.9f);
			Assert.Equal(UnitGameData.UnitState.Run, units.Find(3).state);
			RunUnits(30);
			Assert.Equal(3f, units.Find(3).transform.position.x, 1);
			Assert.Equal(UnitGameData.UnitState.Standby, units.Find(3).state);
		}

		[Fact]
		public void DamageLowersHpKillsAtZeroAndRespawnBringsTheUnitBack()
		{
			var units = StartBattle();
			var enemy = units.Find(3);

			UnitContext.TakeDamage(new PacketDamage { TargetUnitNo = 3, AttackUnitNo = 1, Damage = 30, LostHp = 70 });
			Assert.Equal(70, enemy.hp);
			Assert.Equal(UnitGameData.UnitState.KnockBack, enemy.state);
			// A hit's shake moves the model's hips each frame, and is taken off again after a kill between frames.
			units.isMovable = true;
			var hips = enemy.hipsTransform.localPosition;
			enemy.SetShake(1f, 0.2f, 0.1f, 0.2f, 0.1f);
			RunUnits(2);
			Assert.NotEqual(hips, enemy.hipsTransform.localPosition);

			UnitContext.TakeDamage(new PacketDamage { TargetUnitNo = 3, AttackUnitNo = 1, Damage = 70, LostHp = 0 });
			Assert.Equal(0, enemy.hp);
			Assert.Equal(UnitGameData.UnitState.Dead, enemy.state);
			RunUnits(1);
			Assert.Equal(hips, enemy.hipsTransform.localPosition);
			// A dead unit takes no more hits.
			UnitContext.TakeDamage(new PacketDamage { TargetUnitNo = 3, AttackUnitNo = 1, Damage = 10, LostHp = 40 });
			Assert.Equal(0, enemy.hp);

			UnitContext.RespawnUnit(new PacketRespawn { UnitNo = 3, Position = new Vector3(5f, 0f, 5f), Hp = 100 });
			Assert.Equal(100, enemy.hp);
			Assert.Equal(UnitGameData.UnitState.Standby, enemy.state);
			Assert.Equal(new Vector3(5f, 0f, 5f), enemy.transform.position);
			Assert.True(enemy.unitModule.isRespawnInvincible);
		}
	}
}
