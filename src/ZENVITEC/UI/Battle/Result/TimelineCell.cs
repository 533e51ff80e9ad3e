/*
 * Holds references to one row of the battle timeline: the time, the running points for each side,
 * the attacker and victim names, the direction arrow, the kill skill texts and the background.
 * TimelineControl fills these for each cloned row.
 */
using UnityEngine;
using UnityEngine.UI;

using Solnemex;
using DesignScriptEditor;

namespace ZENVITEC.UI.Battle.Result
{
	public class TimelineCell : SolnemexBehaviour
	{
		[SerializeField] private Text _timeText;
		[SerializeField] private Text _leftPoints;
		[SerializeField] private Text _rightPoints;
		[SerializeField] private Text _leftName;
		[SerializeField] private Text _rightName;
		[SerializeField] private Text _centerText;
		[SerializeField] private Text _leftKillSkill;
		[SerializeField] private Text _rightKillSkill;
		/// <summary>
		/// Tinted per row to tell kills by the local team from kills by the opposing team.
		/// </summary>
		[SerializeField] private Image _background;

		public Text timeText { get { return _timeText; } }
		public Text leftPoints { get { return _leftPoints; } }
		public Text rightPoints { get { return _rightPoints; } }
		public Text leftName { get { return _leftName; } }
		public Text rightName { get { return _rightName; } }
		public Text centerText { get { return _centerText; } }
		public Text leftKillSkill { get { return _leftKillSkill; } }
		public Text rightKillSkill { get { return _rightKillSkill; } }
		public Image background { get { return _background; } }
	}
}
