using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ZENVITEC;
using ZENVITEC.Context;
using ZENVITEC.Unit;

namespace Game.Tests
{
	// The battle contexts (src/ZENVITEC/Context: Collision, MagicCard) and the AI modules (src/ZENVITEC/AI) on the battle managers, with the smallest scaffolding:
	// GameFixture.BattleScene's managers and a master data holding only the tables the tests read.
	[Collection("Engine")]
	public class BattleContextTests
	{
		// A unit without its asset: a bare GameObject for a model, and no skills.
		class TestUnit : UnitModule
		{
			class Model : UnitModel
			{
				public Model(Vector3 position)
				{
					transform = new GameObject("model").transform;
					transform.position = position;
					renderers = new Renderer[0];
				}
			}

			public TestUnit(int unitNo, int teamType, Vector3 position) : base(Info(unitNo, teamType), new Data.Unit(Unit), new Data.UnitLevel(Level))
			{
				skillController = new SkillController(new int[0], unitInfo.SkillLevel);
				unitModel = new Model(position);
			}

			static CharacterInfoStruct Info(int unitNo, int teamType)
			{
				var info = new CharacterInfoStruct { UnitNo = unitNo, MasterNo = 10, TeamType = teamType };
				info.Status.MaxHp = 100;
				return info;
			}

			// An attack-type unit (ai_base_type 2) that comes up to 2.5 m of its target.
			static readonly string Unit = ("{'id':10,'name':'','nickname':'','rare':1,'ability_type':1,'icon':'','image':'','detail_image':'','model_path':''"
				+ ",'sell_price':0,'description':'','active_skills':[],'passive_skills':[],'ai_base_type':2,'ai_leave_distance':2.5}").Replace('\'', '"');
			static readonly string Level = ("{'UnitMasterId':10,'level':1,'NeedExp':0,'NeedGold':0,'MaxHp':100,'MaxSp':10,'PhysicsMinAttack':1,'PhysicsMaxAttack':2"
				+ ",'MagicMinAttack':1,'MagicMaxAttack':2,'PhysicsDef':1,'MagicDef':1,'Critical':1,'MoveSpeed':4}").Replace('\'', '"');
		}

		// Skill chain 500 has hit group 600: one still sphere of radius 1, two metres in front of its owner, hitting enemies.
		static GameFixture.BattleScene Battle()
		{
			EngineLoop.Reset();
			string chain = "{'id':500,'skill_kind_type':1,'skill_derive_type':0,'derive_skill_id':0,'cost':0,'move_correct_type':0,'camera_correct_type':0"
				+ ",'range':3,'pray_duration':0,'spown_duration':0,'recoil_duration':0,'reload_duration':1,'hit_groups':[600],'skill_motions':[]"
				+ ",'is_ignore_collision':false,'is_fall_wait':false,'script':'','ideal_range_min':0,'ideal_range_max':3,'skill_feature_type':1048577}";
			string group = "{'id':600,'is_hit_stop':true,'hit_delete':false,'is_force_land':false,'hit_start':0,'hit_count':1,'hit_interval':0"
				+ ",'spown_origin_type':1,'spown_set_type':1,'spown_set_vector':{'x':0,'y':0,'z':2},'spown_direction_type':0"
				+ ",'spown_direction_vector':{'x':0,'y':0},'move_type':1,'move_option':'','move_speed':0,'collisions':[700]}";
			string collision = "{'id':700,'effect_id':0,'effect_start':0,'effect_duration':0,'sound_file':'','sound_start':0,'collision_start':0"
				+ ",'collision_duration':5,'shape_type':1,'shape_radius':1,'shape_length':0,'shape_cangle':0,'shape_vrotate':0,'shape_hrotate':0"
				+ ",'hit_target':1,'hit_generation':1,'damage_kind':1,'dam_edge':0,'damage_rate':1,'hit_effect_id':0,'hit_effect_start':0"
				+ ",'hit_effect_duration':0,'hit_sound_id':'','hit_sound_start':0,'rolling_invincible':false,'add_effect_cmd':''}";
			string magic = "{'id':7,'name':'MAGIC_7','detail':'','rare':1,'sell_price':10,'icon':'','card_icon':'','script':''}";
			string magicLevel = "{'id':7,'reload_duration':2,'available_num':3,'level':1,'NeedExp':0,'NeedGold':0,'PlayerExp':0,'script':'','param_desc_script':''}";

			SystemManager.instance.masterDataManager = GameFixture.Master(("skillChain", GameFixture.Pack((500, chain))), ("collisionGroup", GameFixture.Pack((600, group))),
				("collision", GameFixture.Pack((700, collision))), ("magicCard", GameFixture.Pack((7, magic))), ("magicCardLevel", GameFixture.Pack((7, magicLevel))));
			return GameFixture.BattleScene.Make();
		}

		// Skill 1: ground chain 501, and air chain 502 that waits for the landing; skill 2: chain 503.
		[Fact]
		public void SkillReservedInTheAirStartsItsGroundChainOnLandingAndTheSequencesNextSkillApproaches()
		{
			EngineLoop.Reset();
			string Chain(int id, string fallWait) => "{'id':" + id + ",'skill_kind_type':1,'skill_derive_type':0,'derive_skill_id':0,'cost':0,'move_correct_type':0"
				+ ",'camera_correct_type':0,'range':3,'pray_duration':0,'spown_duration':0,'recoil_duration':0,'reload_duration':1,'hit_groups':[],'skill_motions':[0]"
				+ ",'is_ignore_collision':false,'is_fall_wait':" + fallWait + ",'script':'','ideal_range_min':0,'ideal_range_max':3,'skill_feature_type':0}";
			string Skill(int id, int chain, int jumpChain) => "{'id':" + id + ",'skill_name':'','icon':'','level':1,'player_exp':0,'skill_detail':'','param_desc_script':''"
				+ ",'use_type':1,'need_exp':0,'need_gold':0,'need_unit_level':1,'script':'','mod_script':'','skill_chains':[{'charge_time':0,'skill_id':" + chain
				+ ",'jump_skill_id':" + jumpChain + "}]}";
			SystemManager.instance.masterDataManager = GameFixture.Master(("skill", GameFixture.Pack((1, Skill(1, 501, 502)), (2, Skill(2, 503, 503)))),
				("skillChain", GameFixture.Pack((501, Chain(501, "false")), (502, Chain(502, "true")), (503, Chain(503, "false")))), ("skillMotion", "[]"));
			var skills = new SkillController(new[] { 1, 2 }, new List<CharacterSkillLevelStruct>());
			Assert.Equal(SkillController.SkillState.Forbid, skills.CheckStartReserveSkill(true, 10, 1f, 1f));

			skills.skillInstances[0].StartChargeTimer();
			Assert.True(skills.ReserveSkill(0, false));
			Assert.Equal(SkillController.SkillState.Forbid, skills.CheckStartReserveSkill(false, 10, 1f, 1f));
			Assert.Equal(SkillController.SkillState.Cast, skills.CheckStartReserveSkill(true, 10, 1f, 1f));
			Assert.Equal(501, skills.currentSkillChain.id);

			// Chained while the first stiffens: not the sequence's first skill, so it goes through Approach.
			skills.state = SkillController.SkillState.Rigid;
			skills.skillInstances[1].StartChargeTimer();
			Assert.True(skills.ReserveSkill(1, true));
			Assert.Equal(SkillController.SkillState.Approach, skills.CheckStartReserveSkill(true, 10, 1f, 1f));
			Assert.Equal(503, skills.currentSkillChain.id);
		}

		[Fact]
		public void SkillHitGroupHitsAnEnemyInsideItsSphereButNotOneJustOutsideNorAnAlly()
		{
			var battle = Battle();
			var owner = new GameObject("owner").transform;
			Collision.StartSkillCollision(500, 1, 1, owner, owner.position + owner.forward);
			// The group spawns its collision on the manager's first update.
			EngineLoop.RunFrame(0.1f);

			var manager = battle.skillCollisionManager;
			// The sphere sits at (0, 0, 2) with radius 1; a target of radius 0.9 reaches it below 1.9 m.
			Assert.Empty(manager.hitTest(new Sphere3(new Vector3(0f, 0f, 3.95f), 0.9f), false, 2, 2));
			Assert.Empty(manager.hitTest(new Sphere3(new Vector3(0f, 0f, 2.5f), 0.9f), false, 3, 1));
			var hits = manager.hitTest(new Sphere3(new Vector3(0f, 0f, 3.8f), 0.9f), false, 2, 2);
			Assert.Single(hits);
			Assert.Equal(1, hits[0].ownerUnitId);
			Assert.Equal(500, hits[0].skillChain.id);
		}

		[Fact]
		public void MagicUsedByTheServerSpendsTheOwnTeamsCardOnly()
		{
			var battle = Battle();
			battle.unitControllerManager.myTeamType = 1;
			var list = new PacketBattleStartCharacterList { YourTeamType = 1 };
			list.MagicList.Add(new BattleMagicInfoStruct { TeamType = 1, MasterNo = 7, Level = 1, OpenedFlg = 1 });
			list.MagicList.Add(new BattleMagicInfoStruct { TeamType = 1, MasterNo = 0, Level = 0, OpenedFlg = 1 });
			list.MagicList.Add(new BattleMagicInfoStruct { TeamType = 1, MasterNo = 0, Level = 0, OpenedFlg = 0 });
			list.MagicList.Add(new BattleMagicInfoStruct { TeamType = 2, MasterNo = 7, Level = 1, OpenedFlg = 1 });
			MagicCard.Initialize(list);

			var slots = battle.battleGameDataManager.magicDataArray;
			Assert.Equal(new[] { MagicCardData.MagicState.Ready, MagicCardData.MagicState.EmptySlot, MagicCardData.MagicState.Locked }, slots.Select(s => s.state));
			var card = battle.magicCardManager.GetMagic(7);
			Assert.Equal(3, card.remainNum);

			MagicCard.UseMagicExec(new PacketBattleMagicResponse { TeamType = 2, MasterNo = 7 });
			Assert.Equal(3, card.remainNum);

			MagicCard.UseMagicExec(new PacketBattleMagicResponse { TeamType = 1, MasterNo = 7 });
			Assert.Equal(2, card.remainNum);
			Assert.Equal(MagicCardData.MagicState.Cool, card.state);
		}

		[Fact]
		public void AttackAiStepsTowardTheNearestEnemyAndStopsWithinItsLeaveDistance()
		{
			var battle = Battle();
			var units = battle.unitControllerManager;
			units.myTeamType = 1;
			units.isMovable = true;
			var self = new TestUnit(1, 1, Vector3.zero);
			var enemy = new TestUnit(2, 2, new Vector3(0f, 0f, 5f));
			var far = new TestUnit(3, 2, new Vector3(-9f, 0f, 0f));
			units.AddModule(self);
			units.AddModule(enemy);
			units.AddModule(far);
			var input = new VirtualInputter();
			var controller = new AIUnitController(input, input.GetInputSetter());
			controller.BindModule(self);

			Assert.IsType<ZENVITEC.AI.AttackModule>(controller.aiController);
			// The first update only creates the logic; each later one runs one step of it.
			controller.aiController.Update();
			controller.aiController.Update();
			Assert.Equal(new Vector2(0f, 1f), input.GetMoveAxis());

			enemy.transform.position = new Vector3(0f, 0f, 2f);
			controller.aiController.Update();
			Assert.Equal(Vector2.zero, input.GetMoveAxis());
		}
	}
}
