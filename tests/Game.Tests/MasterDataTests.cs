using System.Text;
using Xunit;

namespace Game.Tests
{
	// The master data (Data.Master and its packs, master.pack as data-loading.md §7 describes it) and the environment
	// file (Data.Environment, environment.pack).
	public class MasterDataTests
	{
		// JSON written with ' for ".
		static string Q(string json)
		{
			// Turns every ' into ", so no JSON below may hold a literal apostrophe.
			return json.Replace('\'', '"');
		}

		static string MasterPack()
		{
			var constData = new StringBuilder("{'BattleTime':180,'BattleColdScore':3,'BattleRespawnTime':0.5,'BattleRespawnType':1,'BattleRespawnFriendSize':2");
			// 4 ends times X, Y, Z and H give 16 BattleRespawnFixPosition keys.
			foreach (var end in new[] { "Start1", "End1", "Start2", "End2" })
			{
				foreach (var axis in "XYZH")
				{
					constData.Append(",'BattleRespawnFixPosition" + end + axis + "':1");
				}
			}
			constData.Append(",'FirstUnit':[10],'TrophyAddBaseWin':30,'TrophyAddBaseLose':20,'TrophyBonusWinCount':[3],'TrophyBonusPoint':[1.5]"
				+ ",'TrophyBonusBorderScore':5,'TrophyBonusBorderScorePoint':2,'MatchingBaseRate':1,'MatchingRangeTime':[10],'MatchingRangeRate':[0.5]"
				+ ",'TrophyMax':5000,'MatchingLowRankA':1,'MatchingLowRankB':2,'MatchingLowRankC':3,'MatchingLowRankBRange':2"
				+ ",'UpperTrophyDiffBonusBorder':[100],'UpperTrophyDiffBonusPoint':[5],'LowerTrophyDiffBonusBorder':[100.5],'LowerTrophyDiffBonusPoint':[5]"
				+ ",'UnitSpawnPos':[{'x':1,'y':0,'z':-2.5}],'BattleReadyWaitTime':3,'FirstMagic':[7],'FirstMagicIndexOpenCount':2}");

			string unit = "{'id':10,'name':'UNIT_10','nickname':'NICK_10','rare':2,'ability_type':1,'icon':'icon/10','image':'image/10','detail_image':'detail/10'"
				+ ",'model_path':'model/10','sell_price':150,'description':'DESC_10','active_skills':[100,101],'passive_skills':[200],'ai_base_type':2,'ai_leave_distance':2.5}";
			// Every # becomes the level digit, so level 2 has MaxHp 2000, PhysicsMaxAttack 29 and
			// NeedGold 200; MOVE and RELOAD are set apart because they differ by level.
			string level = "{'UnitMasterId':10,'level':#,'NeedExp':#0,'NeedGold':#00,'MaxHp':#000,'MaxSp':#0,'PhysicsMinAttack':#1,'PhysicsMaxAttack':#9"
				+ ",'MagicMinAttack':#2,'MagicMaxAttack':#8,'PhysicsDef':#3,'MagicDef':#4,'Critical':#,'MoveSpeed':MOVE}";
			string magicLevel = "{'id':7,'reload_duration':RELOAD,'available_num':3,'level':#,'NeedExp':#0,'NeedGold':#00,'PlayerExp':#,'script':'','param_desc_script':''}";

			return Q("{'Effect':[],'Motion':" + GameFixture.Pack((1, "{'id':1,'motion_file':'m1','move_motion':[2],'start_time':1,'is_ignore_gravity':false,'fall_speed':0.5,'fall_duration':2}"))
				+ ",'MoveMotion':[],'CollisionGroup':[],'Collision':[],'Skill':[],'SkillChain':[],'SkillMotion':[]"
				+ ",'UnitRare':" + GameFixture.Pack((1, "{'id':1,'name':'RARE_1'}"), (2, "{'id':2,'name':'RARE_2'}"))
				+ ",'AbilityType':" + GameFixture.Pack((1, "{'id':1,'name':'ABILITY_1','icon':'ability/1'}"))
				+ ",'Unit':" + GameFixture.Pack((10, unit))
				+ ",'UnitLevel':" + GameFixture.Pack((10, level.Replace("#", "1").Replace("MOVE", "4")), (10, level.Replace("#", "2").Replace("MOVE", "4.5")))
				+ ",'SkillLevelCap':[]"
				+ ",'MagicCard':" + GameFixture.Pack((7, "{'id':7,'name':'MAGIC_7','detail':'','rare':1,'sell_price':10,'icon':'','card_icon':'','script':''}"))
				+ ",'MagicCardLevel':" + GameFixture.Pack((7, magicLevel.Replace("#", "1").Replace("RELOAD", "3")), (7, magicLevel.Replace("#", "2").Replace("RELOAD", "2.5")))
				+ ",'TreasureBoxType':" + GameFixture.Pack((3, "{'id':3,'name':'BOX_3','unlock_sec':3600,'gold_min':10,'gold_max':20,'unit_count':2,'rare1_count':1"
					+ ",'rare2_count':1,'rare3_count':0,'image':'box3','icon_shake':'s','icon_wait':'w','icon_open':'o'}"))
				+ ",'TreasureBoxOrder':[],'ChatStanp':[],'BuffIcon':[],'ConstData':" + constData + ",'MaterialSkill':[],'Arena':[]"
				+ ",'InitializeSetting':{'unit_list':[{'id':10,'lv':1,'provisional_id':1}],'deck1':[1],'deck2':[],'deck3':[],'mskill_list':[]}"
				+ ",'GachaProduct':[],'PlayerRank':[],'StatusDefine':[]}");
		}

		[Fact]
		public void MasterParsesEveryTableAndFindsItsRows()
		{
			var master = new Data.Master(MasterPack());

			Data.Unit unit = master.unit.Find(10);
			Assert.Equal("NICK_10", unit.nickname);
			Assert.Equal(150, unit.sell_price);
			Assert.Equal(new[] { 100, 101 }, unit.active_skills);
			Assert.Equal(Data.AIBaseType.Attack, unit.ai_base_type);
			Assert.Equal(2.5f, unit.ai_leave_distance);
			// An id with no row gives null.
			Assert.Null(master.unit.Find(11));
			// rare 2 and ability_type 1 in the unit row are ids into UnitRare and AbilityType.
			Assert.Equal("RARE_2", master.unitRare.Find(unit.rare).name);
			Assert.Equal("ABILITY_1", master.abilityType.Find(unit.ability_type).name);

			Assert.Equal(2, master.unitLevel.Finds(10).Length);
			Data.UnitLevel level2 = master.unitLevel.Find(10, 2);
			Assert.Equal(2000, level2.MaxHp);
			Assert.Equal(29, level2.PhysicsMaxAttack);
			Assert.Equal(4.5f, level2.MoveSpeed);
			Assert.Equal(4f, master.unitLevel.Find(10, 1).MoveSpeed);

			Assert.Equal(2.5f, master.magicCardLevel.Find(7, 2).reload_duration);
			Assert.Equal(3f, master.magicCardLevel.Find(7, 1).reload_duration);
			Assert.Equal(3600, master.treasureBoxType.Find(3).unlock_sec);
			// start_time is read as a double, fall_speed as a float.
			Assert.Equal(1.0, master.motion.Find(1).start_time);
			Assert.Equal(0.5f, master.motion.Find(1).fall_speed);
			Assert.Equal(0.5f, master.constData.BattleRespawnTime);
			Assert.Equal(1.0, master.constData.MatchingBaseRate);
			// The negative z of UnitSpawnPos checks that signed fractions survive parsing.
			Assert.Equal(-2.5f, master.constData.UnitSpawnPos[0].z);
		}

		static Data.Environment EnvironmentFile(bool forceUpdate, string supportVersion)
		{
			return new Data.Environment(Q("{'review_version':'1.0.0','review_flag':false,'ios_review_version':'1.0.0','ios_review_flag':false"
				+ ",'run_min_version':'1.0.0','force_update_flag':false,'maintenances_flag':false,'ios_support_min_version':'1.0.0'"
				+ ",'ios_force_update_flag':false,'ios_force_update_web_links':[],'android_support_min_version':'" + supportVersion + "'"
				+ ",'android_force_update_flag':" + (forceUpdate ? "true" : "false")
				+ ",'android_force_update_web_links':[{'lang':'en','address':'https://store.example/app'}]"
				+ ",'lobby_server_map':[{'address':'127.0.0.1','port':31001}]"
				+ ",'web_server_map':[{'lang':'ja','address':'web.example/ja'},{'lang':'en','address':'web.example/en'}]"
				+ ",'web_QandA_address':'faq/','web_contact_address':'contact/','web_info_address':'info/'"
				+ ",'agreement_address':[],'lang_file_address':[],'banner_infos':[]}"));
		}

		[Fact]
		public void EnvironmentAnswersLobbyAndWebAddresses()
		{
			Data.Environment env = EnvironmentFile(false, "1.0.0");

			Assert.Equal("127.0.0.1", env.lobby_server_map[0].address);
			Assert.Equal(31001, env.lobby_server_map[0].port);
			Assert.Equal("https://web.example/en", env.webUriFromLang);
			Assert.Equal("https://web.example/ja", env.WebUriFromLang("ja"));
			Assert.Equal("https://web.example/en", env.WebUriFromLang("ko"));
			// The Q&A and contact addresses come back as written, with no prefix.
			Assert.Equal("faq/", env.webQandAUri);
			Assert.Equal("contact/", env.webContactUri);
			Assert.Equal("https://store.example/app", env.forceUpdateJumpAddress.address);
		}

		[Fact]
		public void ForceUpdateIsAskedOnlyWhenFlaggedAndTheAppIsOlder()
		{
			// Without the flag there is never a forced update, even against a minimum of 999.0.0.
			Assert.False(EnvironmentFile(false, "999.0.0").CheckForceUpdate());
			Assert.True(EnvironmentFile(true, "999.0.0").CheckForceUpdate());
			// Flagged, but a minimum of 0.0.0 is never above the app's version.
			Assert.False(EnvironmentFile(true, "0.0.0").CheckForceUpdate());
		}
	}
}
