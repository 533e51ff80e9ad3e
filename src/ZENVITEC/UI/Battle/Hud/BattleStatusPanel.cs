/*
 * Groups the battle HUD's scoreboard and emotion widgets and initializes them in a fixed order:
 * the scoreboard first, then the emotion viewer, then the emotion menu.
 */
using UnityEngine;
using DesignScriptEditor;

namespace ZENVITEC.UI.Battle.Hud
{
	public class BattleStatusPanel : UIPanel
	{
		[SerializeField] private EmotionViewer	_emotionView = default;
		[SerializeField] private BattleRecord	_battleRecord = default;
		[SerializeField] private EmotionMenu	_emotionMenu = default;

		public EmotionViewer	emotionView		=> _emotionView;
		public BattleRecord		battleRecord	=> _battleRecord;
		public EmotionMenu emotionMenu => _emotionMenu;

		public virtual void Initialize()
		{
			battleRecord.Initialize();
			emotionView.Initialize();
			emotionMenu.Initialize();
		}
	}
}
