/*
 * Holds inspector-set references to the result screen's elements and exposes them read-only for
 * ResultControl to fill. These cover the outcome banners, the OK and timeline buttons with their
 * labels, a slot list for each side, the kill and death labels, and the gold and chest reward
 * areas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Solnemex;
using DesignScriptEditor;

namespace ZENVITEC.UI.Battle.Result
{
	public class ResultPanel : SolnemexBehaviour
	{
		[SerializeField] private GameObject	_winObj					= null;
		[SerializeField] private GameObject	_loseObj				= null;
		[SerializeField] private GameObject	_drawObj				= null;
		[SerializeField] private GameObject	_timeupObj				= null;
		[SerializeField] private Button		_okButton				= null;
		[SerializeField] private Text		_okButtonText			= null;
		[SerializeField] private Button 	_timeLineButton			= null;
		[SerializeField] private Text		_timeLineText			= null;
		/// <summary>
		/// The number of slots in each list is the most units that side can show, and ResultControl
		/// skips any units beyond it.
		/// </summary>
		[SerializeField] private List<UnitInfo> _leftUnitInfoList	= null;
		[SerializeField] private List<UnitInfo> _rightUnitInfoList	= null;
		/// <summary>
		/// ResultControl overwrites every entry of these arrays with fixed "kill" and "death"
		/// labels.
		/// </summary>
		[SerializeField] private Text[]		_killTexts				= null;
		[SerializeField] private Text[]		_deathTexts				= null;
		[SerializeField] private Text		_goldText				= null;
		/// <summary>
		/// Kept as a Transform so reward icons can be parented under it, and shown or hidden
		/// through its gameObject.
		/// </summary>
		[SerializeField] private Transform	_chestArea				= null;
		[SerializeField] private GameObject	_goldArea				= null;
		[SerializeField] private Text		_chestText				= null;

		public GameObject			winObj					{ get { return _winObj; } }
		public GameObject			loseObj					{ get { return _loseObj; } }
		public GameObject			drawObj					{ get { return _drawObj; } }
		public GameObject			timeupObj				{ get { return _timeupObj; } }
		public Button				okButton				{ get { return _okButton; } }
		public Text					okButtonText			{ get { return _okButtonText; } }
		public Button				timeLineButton			{ get { return _timeLineButton; } }
		public Text					timeLineText			{ get { return _timeLineText; } }
		public List<UnitInfo>		leftUnitInfoList		{ get { return _leftUnitInfoList; } }
		public List<UnitInfo>		rightUnitInfoList		{ get { return _rightUnitInfoList; } }
		public Text[]				killTexts				{ get { return _killTexts; } }
		public Text[]				deathTexts				{ get { return _deathTexts; } }
		public Text					goldText				{ get { return _goldText; } }
		public Transform			chestArea				{ get { return _chestArea; } }
		public GameObject			goldArea				{ get { return _goldArea; } }
		public Text					chestText				{ get { return _chestText; } }
	}
}
