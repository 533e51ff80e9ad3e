using UnityEngine;
using Xunit;
using ZENVITEC;

namespace Game.Tests
{
	// The hub: SystemManager's per-frame work (the lobby's and the battle's scene managers run in LobbyTests and BattleTests).
	[Collection("Engine")]
	public class HubTests
	{
		class CountingSound : SoundManager
		{
			public int updates;
			public CountingSound(MonoBehaviour owner) : base(owner) { }
			public override void Update() { this.updates++; base.Update(); }
		}

		[Fact]
		public void StartWorkMakesTheManagersUpdateRunEveryFrame()
		{
			SystemManager system = GameFixture.Boot();
			var sound = new CountingSound(system);
			system.soundManager = sound;
			for(int i = 0; i < 3; i++) { EngineLoop.RunFrame(0.03f); }
			Assert.Equal(0, sound.updates);
			system.StartWork();
			for(int i = 0; i < 3; i++) { EngineLoop.RunFrame(0.03f); }
			Assert.Equal(3, sound.updates);
		}
	}
}
