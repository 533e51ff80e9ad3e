/*
 * Holds inspector-set references for the pre-battle screen's opponent name, level, guild and
 * trophy texts and a timer text, exposed through virtual get/set properties. Nothing in this class
 * writes to these texts.
 */
using UnityEngine;
using UnityEngine.UI;

using Solnemex;
using DesignScriptEditor;

namespace ZENVITEC.UI
{
	public class BeforeBattle : SolnemexBehaviour, IDesignScript
	{
		[SerializeField] private Text _opponentName		= null;
		[SerializeField] private Text _opponentLevel	= null;
		[SerializeField] private Text _opponentGuild	= null;
		[SerializeField] private Text _opponentTrophy	= null;
		[SerializeField] private Text _timer			= null;

		public virtual Text opponentName	{ get { return _opponentName; } set { _opponentName = value; } }
		public virtual Text opponentLevel	{ get { return _opponentLevel; } set { _opponentLevel = value; } }
		public virtual Text opponentGuild	{ get { return _opponentGuild; } set { _opponentGuild = value; } }
		public virtual Text opponentTrophy	{ get { return _opponentTrophy; } set { _opponentTrophy = value; } }
		public virtual Text timer			{ get { return _timer; } set { _timer = value; } }
	}
}
