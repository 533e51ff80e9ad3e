/*
 * Drives the in-battle scoreboard, which shows each team's kill score, the remaining time and the
 * player names, with the local player's team always on the left. Initialize reads
 * BattleSceneManager.instance when called, so the battle data and unit controller managers must
 * exist by then. It first sets placeholder texts and fills the names from the start packet's
 * account list. It then pushes the current time and scores once through TimeUpdate and
 * ScoreUpdate, and subscribes both to the data manager's events so later changes refresh the text.
 */
using UnityEngine;
using UnityEngine.UI;

using Solnemex;
using ZENVITEC.UI;
using DesignScriptEditor;
using UnityEngine.Events;
using System;

namespace ZENVITEC.UI.Battle
{
	public class BattleRecord : SolnemexBehaviour
	{
		[SerializeField] private Image	_backGround			= default;
		[SerializeField] private Text	_leftTeamKillScore	= null;
		[SerializeField] private Text	_leftTeamText		= null;
		[SerializeField] private Text	_versusText			= null;
		[SerializeField] private Text	_rightTeamKillScore	= null;
		[SerializeField] private Text	_rightTeamText		= null;
		[SerializeField] private Text	_timeText			= null;
		[SerializeField] private Text	_leftUserName		= null;
		[SerializeField] private Text	_rightUserName		= null;

		public Image	backGround			=> _backGround;
		public Text		leftTeamKillScore	=> _leftTeamKillScore;
		public Text		leftTeamText		=> _leftTeamText;
		public Text		versusText			=> _versusText;
		public Text		rightTeamKillScore	=> _rightTeamKillScore;
		public Text		rightTeamText		=> _rightTeamText;
		public Text		timeText			=> _timeText;
		public Text     leftUserName		=> _leftUserName;
		public Text     rightUserName		=> _rightUserName;


		public void Initialize()
		{
			var battleGameDataManager = BattleSceneManager.instance.battleGameDataManager;
			var	startCharacterList = BattleSceneManager.instance.battleGameDataManager.packetBattleStartCharacterList;

			leftTeamKillScore.text	= "0";
			leftTeamText.text		= "Kill";
			versusText.text			= "X";
			rightTeamKillScore.text	= "0";
			rightTeamText.text		= "Kill";
			timeText.text			= "--:--";

			leftUserName.text		= string.Empty;
			rightUserName.text		= string.Empty;

			foreach ( var item in startCharacterList.AccountList )
			{
				// Any account not on my team writes the right-hand name, so if either side has
				// more than one account, the last one in the list is the one shown.
				if ( item.TeamType == BattleSceneManager.instance.unitControllerManager.myTeamType )
				{
					leftUserName.text = item.Name;
				}
				else
				{
					rightUserName.text = item.Name;
				}
			}

			// The current values are applied here because the listeners below only fire on later
			// changes.
			TimeUpdate(battleGameDataManager.battleTimeData.remainingTimeSec);
			ScoreUpdate(battleGameDataManager.scoreData.teamScoreList);

			// Each call to Initialize adds another pair of listeners to these events.
			battleGameDataManager.battleTimeData.onTimeUpdateSec.AddListener(TimeUpdate);
			battleGameDataManager.scoreData.onTeamScoreChanged.AddListener(ScoreUpdate);
		}

		protected void TimeUpdate(int reaminingSec)
		{
			// The sign is dropped here and added back by the branch below. For example, 125 gives
			// "2:05" and -75 gives "-1:15". Only the Minutes component is printed, so 3661 seconds
			// shows as "1:01".
			var	timeSpan = System.TimeSpan.FromSeconds(Mathf.Abs(reaminingSec));
			if ( reaminingSec >= 0 )
			{
				timeText.text	= string.Format("{0}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
			}
			else
			{
				timeText.text	= string.Format("-{0}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
			}
		}

		public void ScoreUpdate(System.Collections.Generic.List<ScoreChangeStruct> teamScoreList)
		{
			// A TeamNo equal to myTeamType goes left and any other team goes right, so with more
			// than one other team the last entry in the list decides the right-hand score.
			foreach ( var item in teamScoreList )
			{
				if ( item.TeamNo == BattleSceneManager.instance.unitControllerManager.myTeamType )
				{
					leftTeamKillScore.text		= item.Score.ToString();
				}
				else
				{
					rightTeamKillScore.text		= item.Score.ToString();
				}
			}
		}
	}
}
