/*
 * Holds one unit slot on the result screen, with its icon, kill count and death count, which
 * ResultControl fills and activates for each unit that fits a side's slot list.
 */
using UnityEngine;
using UnityEngine.UI;

using Solnemex;
using DesignScriptEditor;

namespace ZENVITEC.UI.Battle.Result
{
	public class UnitInfo : SolnemexBehaviour
	{
		[SerializeField] private Image _characterIcon;
		[SerializeField] private Text _deathCount;
		[SerializeField] private Text _killCount;

		public Image characterIcon { get { return _characterIcon; } }
		public Text deathCount { get { return _deathCount; } }
		public Text killCount { get { return _killCount; } }
	}
}
