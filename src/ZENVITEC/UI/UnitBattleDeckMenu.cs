/*
 * Holds the Inspector-assigned references for the battle deck screen: a practice button, the deck
 * switch buttons, the magic-card button and its images, a cancel button, label texts, and the
 * positions where units are placed. Each member pairs a serialized private field with a virtual
 * property. Other code reads these through the properties and does the layout and event wiring
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Solnemex;
using Solnemex.Extension.Standard;
using DesignScriptEditor;

using ZENVITEC.Context;


namespace ZENVITEC.UI
{
	/// <summary>
	/// <para>パネルデータを扱います</para>
	/// </summary>
	public class UnitBattleDeckMenu : SolnemexBehaviour , IDesignScript
	{
		[SerializeField]
		private Button _practiceButton;
		public virtual Button practiceButton{ get{ return _practiceButton; }set{ _practiceButton = value; } }
		/// <summary>
		/// Array of switch buttons; its length comes from the prefab assignment.
		/// </summary>
		[SerializeField]
		private DeckSwitchButton[] _deckSwitchButton;
		public virtual DeckSwitchButton[] deckSwitchButton{ get{ return _deckSwitchButton; }set{ _deckSwitchButton = value; } }
		[SerializeField]
		private Button _magicCardButton;
		public virtual Button magicCardButton{ get{ return _magicCardButton; }set{ _magicCardButton = value; } }
		/// <summary>
		/// Array of magic-card button images, sized in the Inspector.
		/// </summary>
		[SerializeField]
		private MagicButtonImage[] _magicButtonImage;
		public virtual MagicButtonImage[] magicButtonImage{ get{ return _magicButtonImage; }set{ _magicButtonImage = value; } }
		[SerializeField]
		private Button _cancelButton;
		public virtual Button cancelButton{ get{ return _cancelButton; }set{ _cancelButton = value; } }
		[SerializeField]
		private Text _deckText;
		public virtual Text deckText{ get{ return _deckText; }set{ _deckText = value; } }
		[SerializeField]
		private Text _leaderText;
		public virtual Text leaderText{ get{ return _leaderText; }set{ _leaderText = value; } }
		[SerializeField]
		private Text _aiText;
		public virtual Text aiText{ get{ return _aiText; }set{ _aiText = value; } }
		[SerializeField]
		private Text _subText;
		public virtual Text subText{ get{ return _subText; }set{ _subText = value; } }
		[SerializeField]
		private Text _magicText;
		public virtual Text magicText{ get{ return _magicText; }set{ _magicText = value; } }
		/// <summary>
		/// Array of placement GameObjects; code indexing it must stay within the length assigned in
		/// the Inspector.
		/// </summary>
		[SerializeField]
		private GameObject[] _unitSetPos;
		public virtual GameObject[] unitSetPos{ get{ return _unitSetPos; }set{ _unitSetPos = value; } }
	}
}
