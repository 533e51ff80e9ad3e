/*
 * Holds inspector-set references for the timeline screen and exposes them through virtual get/set
 * properties, so a subclass can override them or code can replace a reference at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

using Solnemex;
using DesignScriptEditor;

namespace ZENVITEC.UI.Battle.Result
{
	public class TimelinePanel : SolnemexBehaviour, IDesignScript
	{
		[SerializeField] private Button _closeButton;
		[SerializeField] private Text _titleText;
		/// <summary>
		/// The parent for every cloned timeline row.
		/// </summary>
		[SerializeField] private RectTransform _contentArea;
		[SerializeField] private Text _timeLabel;
		[SerializeField] private Text _leftPointLabel;
		[SerializeField] private Text _rightPointLabel;
		/// <summary>
		/// These templates are cloned once per kill: the ally template for kills by the local team
		/// and the enemy template for all other kills.
		/// </summary>
		[SerializeField] private TimelineCell _allyKillCellMaster;
		[SerializeField] private TimelineCell _enemyKillCellMaster;

		public virtual Button closeButton { get { return _closeButton; } set { _closeButton = value; } }
		public virtual Text titleText { get { return _titleText; } set { _titleText = value; } }
		public virtual RectTransform contentArea { get { return _contentArea; } set { _contentArea = value; } }
		public virtual Text timeLabel { get { return _timeLabel; } set { _timeLabel = value; } }
		public virtual Text leftPointLabel { get { return _leftPointLabel; } set { _leftPointLabel = value; } }
		public virtual Text rightPointLabel { get { return _rightPointLabel; } set { _rightPointLabel = value; } }
		public virtual TimelineCell allyKillCellMaster { get { return _allyKillCellMaster; } set { _allyKillCellMaster = value; } }
		public virtual TimelineCell enemyKillCellMaster { get { return _enemyKillCellMaster; } set { _enemyKillCellMaster = value; } }
	}
}
