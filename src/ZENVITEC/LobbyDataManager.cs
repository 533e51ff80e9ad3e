/*
 * Acts as the shared data and event hub for the lobby screens. Player state lives in one LobbyData
 * instance. Most properties pass reads straight through to it, and many setters write the value,
 * then invoke a matching UnityEvent with the stored result, so listeners always read the new
 * state. The many button-click UnityEvents are only exposed, never raised here, so the views that
 * invoke them and the handlers that listen stay apart. Friend-battle packets, matching time and
 * unit-sell values are kept as plain fields or auto-properties beside it. The active deck number
 * picks which DeckStruct the deck helpers read and write.
 */
using System.Collections.Generic;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.Events;

namespace ZENVITEC {
	/// <summary>
	/// Each event field is created in its initializer and exposed only through a get-only property.
	/// Subscribers therefore never meet a null event and cannot swap the instance; they can only
	/// add or remove listeners and invoke it.
	/// </summary>
	public class LobbyDataManager : LobbyManagerAbstract {
		//////  01 UnitMenu  //////
		#region

		//////////// SelectUnit ////////////
		private int selectUnitNo = default;
		/// <summary>
		/// Starts at 0 like selectUnitNo. The SelectMagicNo setter is the only place in this class
		/// that writes it.
		/// </summary>
		private int selectMagicNo = default;

		public class SetSelectUnit : UnityEvent<int> { }

		/// <summary>
		/// Nothing in this class raises this event, and the SelectUnitNo setter changes the number
		/// without notifying anyone. Whoever changes the selection must invoke it to tell
		/// listeners.
		/// </summary>
		private SetSelectUnit onSelectUnit = new SetSelectUnit();

		public class SetSelectMagic : UnityEvent<int> { }

		private SetSelectMagic onSetSelectMagic = new SetSelectMagic();

		/// <summary>
		/// Any negative index falls back to 0 and every other value is kept. For example, -1 is
		/// stored as 0 and 7 is stored as 7.
		/// </summary>
		public int SelectUnitNo {
			get {
				return this.selectUnitNo;
			}
			set {
				// Clamping here means callers can read SelectUnitNo as an index without a negative
				// check. They still have to check the upper bound themselves.
				this.selectUnitNo = (value >= 0) ? value : 0;
			}
		}

		/// <summary>
		/// Unlike SelectUnitNo, this keeps values down to -3. So -2 is stored as -2, but -4 becomes
		/// 0 rather than -3.
		/// </summary>
		public int SelectMagicNo {
			get {
				return this.selectMagicNo;
			}
			set {
				// Values below -3 go to 0, not to the lower bound. Anything that relies on -3..-1
				// must pass those values exactly.
				selectMagicNo = (value >= -3) ? value : 0;
			}
		}

		public SetSelectUnit OnSetSelectUnit {
			get {
				return this.onSelectUnit;
			}
		}

		public SetSelectMagic OnSetSelectMagic {
			get {
				return this.onSetSelectMagic;
			}
		}
		//////////// InspectedUnit ////////////
		public class InspectedUnit : UnityEvent<UnitStruct> {
		}

		/// <summary>
		/// Carries a whole UnitStruct rather than an index, so listeners get the unit data itself
		/// and need no separate lookup in UnitList.
		/// </summary>
		private InspectedUnit _onIinspectedUnit = new InspectedUnit();

		public InspectedUnit OnInspectedUnit {
			get {
				return this._onIinspectedUnit;
			}
		}
		//////////// Button Eventes ////////////
		public class SelectUnitEvent : UnityEvent<int> {
		}

		/// <summary>
		/// Both unit-menu events carry one int chosen by the code that invokes them. They are
		/// separate instances, so a listener on one never fires for the other.
		/// </summary>
		private SelectUnitEvent _onClickUnitMenu_SelectUnit = new SelectUnitEvent();
		private SelectUnitEvent _onClickUnitMenu_ToUnitDetail = new SelectUnitEvent();

		public SelectUnitEvent onClickUnitMenu_SelectUnit {
			get {
				return _onClickUnitMenu_SelectUnit;
			}
		}
		public SelectUnitEvent onClickUnitMenu_ToUnitDetail {
			get {
				return _onClickUnitMenu_ToUnitDetail;
			}
		}
		//----------------------------------------------------
		public class ButtonClickEvent : UnityEvent {
		}

		private ButtonClickEvent _onClickUnitMenu_ChangeUnitSort = new ButtonClickEvent();
		private ButtonClickEvent _onClickUnitMenu_ToMagicMenu = new ButtonClickEvent();
		private ButtonClickEvent _onClickUnitMenu_CancelUnit = new ButtonClickEvent();
		private ButtonClickEvent _onClickUnitMenu_ToPractice = new ButtonClickEvent();

		public ButtonClickEvent onClickUnitMenu_ChangeUnitSort {
			get {
				return _onClickUnitMenu_ChangeUnitSort;
			}
		}
		public ButtonClickEvent onClickUnitMenu_ToMagicMenu {
			get {
				return this._onClickUnitMenu_ToMagicMenu;
			}
		}
		public ButtonClickEvent onClickUnitMenu_CancelUnit {
			get {
				return this._onClickUnitMenu_CancelUnit;
			}
		}
		public ButtonClickEvent onClickUnitMenu_ToPractice {
			get {
				return _onClickUnitMenu_ToPractice;
			}
		}
		//----------------------------------------------------
		public class SelectDeckEvent : UnityEvent<int> {
		}

		private SelectDeckEvent _onClickUnitMenu_SelectDeck = new SelectDeckEvent();

		public SelectDeckEvent onClickUnitMenu_SelectDeck {
			get {
				return _onClickUnitMenu_SelectDeck;
			}
		}

		#endregion
		//////  02 UnitDeatil  //////
		#region
		private SelectUnitEvent _onClickUnitDetail_LevelUp = new SelectUnitEvent();
		public SelectUnitEvent onClickUnitDetail_LevelUp {
			get {
				return this._onClickUnitDetail_LevelUp;
			}
		}
		/// <summary>
		/// Carries two ints passed through unchanged to listeners. The skill level-up and skill
		/// preview events share this type but are distinct instances.
		/// </summary>
		public class SelectSkillEvent : UnityEvent<int, int> {
		}
		private SelectSkillEvent _onClickUnitDetail_SkillLevelUp = new SelectSkillEvent();
		public SelectSkillEvent onClickUnitDetail_SkillLevelUp {
			get {
				return this._onClickUnitDetail_SkillLevelUp;
			}
		}
		//----------------------------------------------------
		private ButtonClickEvent _onClickUnitDetail_ToUnitMenu = new ButtonClickEvent();
		private SelectUnitEvent _onClickUnitDetail_ToUnitImage = new SelectUnitEvent();
		private SelectUnitEvent _onClickUnitDetail_ToChangeShortcut = new SelectUnitEvent();
		private SelectSkillEvent _onClickUnitDetail_ToSkillPreview = new SelectSkillEvent();
		public ButtonClickEvent onClickUnitDetail_ToUnitMenu {
			get {
				return this._onClickUnitDetail_ToUnitMenu;
			}
		}
		public SelectUnitEvent onClickUnitDetail_ToUnitImage {
			get {
				return _onClickUnitDetail_ToUnitImage;
			}
		}
		public SelectUnitEvent onClickUnitDetail_ToChangeShortcut {
			get {
				return _onClickUnitDetail_ToChangeShortcut;
			}
		}
		public SelectSkillEvent onClickUnitDetail_ToSkillPreview {
			get {
				return _onClickUnitDetail_ToSkillPreview;
			}
		}
		#endregion
		//////  03 UnitLevelUp //////
		private ButtonClickEvent _onClickUnitLevelUp_ToUnitDetail = new ButtonClickEvent();
		public ButtonClickEvent onClickUnitLevelUp_ToUnitDetail {
			get {
				return this._onClickUnitLevelUp_ToUnitDetail;
			}
		}
		//////  04 SkillLevelUp //////
		private ButtonClickEvent _onClickSkillLevelUp_ToUnitDetail = new ButtonClickEvent();
		public ButtonClickEvent onClickSkillLevelUp_ToUnitDetail {
			get {
				return this._onClickSkillLevelUp_ToUnitDetail;
			}
		}
		//////  05 UnitImage //////
		private ButtonClickEvent _onClickUnitImage_ToUnitDetail = new ButtonClickEvent();
		public ButtonClickEvent onClickUnitImage_ToUnitDetail {
			get {
				return this._onClickUnitImage_ToUnitDetail;
			}
		}
		//////  06 MagicMenu //////
		#region
		private SelectMagicEvent _onClickMagicMenu_SelectMagic = new SelectMagicEvent();

		public SelectMagicEvent onClickMagicMenu_SelectMagic {
			get {
				return _onClickMagicMenu_SelectMagic;
			}
		}
		//----------------------------------------------------
		public class SelectMagicEvent : UnityEvent<int> {
		}

		private ButtonClickEvent _onClickMagicMenu_ChangeMagicSort = new ButtonClickEvent();
		/// <summary>
		/// This type is also used by the two slot events in the later section. Each field is still
		/// its own instance, so each is invoked and listened to separately.
		/// </summary>
		public class OpenMagicSlotEvent : UnityEvent<int> {
		}
		private OpenMagicSlotEvent _onClickMagicMenu_OpenMagicSlot = new OpenMagicSlotEvent();
		private ButtonClickEvent _onClickMagicMenu_ToUnitMenu = new ButtonClickEvent();

		public ButtonClickEvent onClickMagicMenu_ChangeMagicSort {
			get {
				return _onClickMagicMenu_ChangeMagicSort;
			}
		}
		public OpenMagicSlotEvent onClickMagicMenu_OpenMagicSlot {
			get {
				return _onClickMagicMenu_OpenMagicSlot;
			}
		}
		public ButtonClickEvent onClickMagicMenu_ToUnitMenu {
			get {
				return this._onClickMagicMenu_ToUnitMenu;
			}
		}
		//----------------------------------------------------
		private SelectDeckEvent _onClickMagicMenu_ChangeMagicDeck = new SelectDeckEvent();
		public SelectDeckEvent onClickMagicMenu_ChangeMagicDeck {
			get {
				return _onClickMagicMenu_ChangeMagicDeck;
			}
		}
		//----------------------------------------------------
		private SelectMagicEvent _onClickMagicMenu_ToMagicDetail = new SelectMagicEvent();
		private ButtonClickEvent _onClickMagicMenu_ToPractice = new ButtonClickEvent();

		public SelectMagicEvent onClickMagicMenu_ToMagicDetail {
			get {
				return _onClickMagicMenu_ToMagicDetail;
			}
		}
		public ButtonClickEvent onClickMagicMenu_ToPractice {
			get {
				return this._onClickMagicMenu_ToPractice;
			}
		}
		#endregion
		//////  07 その他  //////
		#region

		private OpenMagicSlotEvent _onClickOpenMagicSlot_OpenSlot = new OpenMagicSlotEvent();
		private ButtonClickEvent _onClickOpenMagicSlot_ToMagicMenu = new ButtonClickEvent();
		private ButtonClickEvent _onClickOpenedMagicSlot_ToMagicMenu = new ButtonClickEvent();

		public OpenMagicSlotEvent onClickOpenMagicSlot_OpenSlot {
			get {
				return _onClickOpenMagicSlot_OpenSlot;
			}
		}
		public ButtonClickEvent onClickOpenMagicSlot_ToMagicMenu {
			get {
				return this._onClickOpenMagicSlot_ToMagicMenu;
			}
		}
		public ButtonClickEvent onClickOpenedMagicSlot_ToMagicMenu {
			get {
				return this._onClickOpenedMagicSlot_ToMagicMenu;
			}
		}
		#endregion
		//////  08 MagicDetail  //////
		#region

		private SelectMagicEvent _onClickMagicDetail_LevelUpMagic = new SelectMagicEvent();
		public SelectMagicEvent onClickMagicDetail_LevelUpMagic {
			get {
				return this._onClickMagicDetail_LevelUpMagic;
			}
		}
		private ButtonClickEvent _onClickMagicDetail_ToMagicMenu = new ButtonClickEvent();
		public ButtonClickEvent onClickMagicDetail_ToMagicMenu {
			get {
				return this._onClickMagicDetail_ToMagicMenu;
			}
		}
		#endregion
		//////  09 MagicLevelUp //////
		private ButtonClickEvent _onClickMagicLevelUp_ToMagicDetail = new ButtonClickEvent();
		public ButtonClickEvent onClickMagicLevelUp_ToMagicDetail {
			get {
				return this._onClickMagicLevelUp_ToMagicDetail;
			}
		}

		//------------------------------------------------------

		/*
		 *
		 * Main Data
		 *
		 */

		private readonly int OwnerUnitIndex = 0;

		/// <summary>
		/// The single backing store for the player values below. Name, Rank, Gold, lists and decks
		/// all read and write this object, so replacing it would detach every property at once.
		/// </summary>
		private LobbyData lobbyData = new LobbyData ();

		#region


		#region

		/*----  === Time ===  ----*/
		public class TreasureBoxRemainSecUpdate : UnityEvent<int, int> {
		}

		/// <summary>
		/// Two int arguments are passed through as given. This class neither computes nor raises
		/// them.
		/// </summary>
		private TreasureBoxRemainSecUpdate _onTreasureBoxRemainTimeSecUpdate = new TreasureBoxRemainSecUpdate ();

		/// <summary>
		/// A plain stored value. Nothing in this class reads or updates it, so the code that drives
		/// the treasure-box timer owns it.
		/// </summary>
		public float prevTresureBoxUpdateTime { get; set; }

		public TreasureBoxRemainSecUpdate onTreasureBoxRemainTimeSecUpdate {
			get {
				return this._onTreasureBoxRemainTimeSecUpdate;
			}
		}
		#endregion

		#region

		/*----  === Name ===  ----*/
		public class SetNameEvent : UnityEvent<string> {
		}

		private SetNameEvent _onSetName = new SetNameEvent ();

		/// <summary>
		/// The setter writes first, then raises OnSetName with the value read back from lobbyData,
		/// so listeners see exactly what was stored.
		/// </summary>
		public string Name {
			get {
				return lobbyData.Name;
			}
			set {
				lobbyData.Name = value;
				OnSetName.Invoke (lobbyData.Name);
			}
		}

		public SetNameEvent OnSetName {
			get {
				return this._onSetName;
			}
		}

		/*----  === Rank ===  ----*/
		public class SetRankEvent : UnityEvent<int> {
		}

		private SetRankEvent _onSetRank = new SetRankEvent ();

		/// <summary>
		/// No range check is applied, unlike Gold and Trophy. Any int, negative included, is stored
		/// and broadcast on onSetRank.
		/// </summary>
		public int Rank {
			get {
				return lobbyData.Rank;
			}
			set {
				lobbyData.Rank = value;
				onSetRank.Invoke (lobbyData.Rank);
			}
		}

		public SetRankEvent onSetRank {
			get {
				return this._onSetRank;
			}
		}

		/*----  === Gold ===  ----*/
		public class SetGoldEvent : UnityEvent<int> {
		}

		/// <summary>
		/// Raised only from the Gold setter further down, after the value has been clamped.
		/// </summary>
		private SetGoldEvent _onSetGold = new SetGoldEvent ();

		public SetGoldEvent OnSetGold {
			get {
				return this._onSetGold;
			}
		}

		/*----  === UserExp ===  ----*/
		public class SetUserExpEvent : UnityEvent<int> {
		}

		private SetUserExpEvent _onSetUserExp = new SetUserExpEvent ();

		/// <summary>
		/// Stored without clamping and broadcast on onSetUserExp straight after the write.
		/// </summary>
		public int UserExp {
			get {
				return lobbyData.Exp;
			}
			set {
				lobbyData.Exp = value;
				onSetUserExp.Invoke (lobbyData.Exp);
			}
		}

		public SetUserExpEvent onSetUserExp {
			get {
				return this._onSetUserExp;
			}
		}

		#endregion

		#region

		public class SetAcountCode : UnityEvent<uint> {
		}

		/// <summary>
		/// No property in this class invokes this event; it is only exposed for code that owns the
		/// account value.
		/// </summary>
		private SetAcountCode onSetAcountCode = new SetAcountCode ();

		public SetAcountCode _OnSetAcountCode {
			get {
				return this.onSetAcountCode;
			}
		}

		/*----  === Trophy ===  ----*/
		public class SetTrophyEvent : UnityEvent<int> {
		}

		/// <summary>
		/// Raised by the Trophy setter below, after negative values are turned into 0.
		/// </summary>
		private SetTrophyEvent onSetTrophy = new SetTrophyEvent ();

		public SetTrophyEvent _OnSetTrophy {
			get {
				return this.onSetTrophy;
			}
		}

		/*----  === MagicCardFrame ===  ----*/
		public class SetMagicCardFrameEvent : UnityEvent<int> {
		}

		private SetMagicCardFrameEvent onSetMagicCardFrame = new SetMagicCardFrameEvent ();

		public SetMagicCardFrameEvent _OnSetMagicCardFrame {
			get {
				return this.onSetMagicCardFrame;
			}
		}
		#endregion

		#region

		/*----  === DeckConfig ===  ----  ===  ----  ===  ----  ===  ----*/
		public class SetActiveDeckNo : UnityEvent<int> {
		}

		private SetActiveDeckNo onSetActiveDeckNo = new SetActiveDeckNo ();

		public SetActiveDeckNo _OnSetActiveDeckNo {
			get {
				return this.onSetActiveDeckNo;
			}
		}

		/// <summary>
		/// A flag stored for other code. The constructor sets it to false, which is also the bool
		/// default, and nothing here reads it.
		/// </summary>
		public bool IsDeckTask {
			get;
			set;
		}

		/// <summary>
		/// A flag with no logic attached in this class. It starts false by default.
		/// </summary>
		public bool IsUpdateUnitMagic {
			get;
			set;
		}


		/*----  ===　ActiveDeckNo  ===  ----  ===  ----*/
		public int ActiveDeckNumber {
			// Read straight from lobbyData; it is the index that ActiveDeck, ActiveDeckUnitList,
			// DeckDataOwner and SetDeckData all use into DeckLists.
			get {
				return lobbyData.ActiveDeckNumber;
			}
			// Any int is accepted with no range check, so an out-of-range number makes ActiveDeck
			// and ActiveDeckUnitList index past the list. DeckDataOwner returns null in that case
			// instead.
			set {
				lobbyData.ActiveDeckNumber = value;
				_OnSetActiveDeckNo.Invoke (lobbyData.ActiveDeckNumber);
			}
		}


		/*----  ===　ActiveDeckList  ===  ----  ===  ----*/
		public class SetDeckList : UnityEvent<List<DeckStruct>> {
		}

		/// <summary>
		/// Raised by the ActiveDeck setter with the whole DeckLists, not only the changed deck.
		/// </summary>
		private SetDeckList onSetDeckList = new SetDeckList ();


		public DeckSingleStruct DeckDataOwner {
			get {
				// When IsInRangeIndex rejects the active deck number, the getter returns null
				// instead of throwing, so callers must handle null.
				if (lobbyData.DeckLists.IsInRangeIndex (lobbyData.ActiveDeckNumber))
				{
					// OwnerUnitIndex is 0, so the owner is always the first unit of the active
					// deck's UnitList.
					return lobbyData.DeckLists [lobbyData.ActiveDeckNumber].UnitList [OwnerUnitIndex];
				}

				return null;
			}
		}

		/// <summary>
		/// Replacing the list here raises no event; OnSetDeckList fires only through the ActiveDeck
		/// setter.
		/// </summary>
		public List<DeckStruct> DeckLists {
			get {
				return lobbyData.DeckLists;
			}
			set {
				lobbyData.DeckLists = value;
			}
		}

		public SetDeckList OnSetDeckList {
			get {
				return this.onSetDeckList;
			}
		}

		//同じリストを呼びたいとき
		public DeckStruct ActiveDeck {
			// Indexes directly with ActiveDeckNumber, with no range guard. Use GetDeckData when
			// the index may be invalid.
			get {
				return lobbyData.DeckLists [ActiveDeckNumber];
			}
			// Does not replace the active DeckStruct. SetDeckData copies the incoming deck's magic
			// entries into the existing one, so references already held to the active deck see the
			// change. The event then fires with the full list.
			set {
				SetDeckData (this.lobbyData.DeckLists, value);
				OnSetDeckList.Invoke (lobbyData.DeckLists);
			}
		}

		/// <summary>
		/// The range-checked way to read a deck: it returns the DeckStruct when IsInRangeIndex
		/// accepts the number and null otherwise. For example, 5 with three decks gives null.
		/// </summary>
		public DeckStruct GetDeckData (int deckNumber) {
			if (lobbyData.DeckLists.IsInRangeIndex (deckNumber))
			{
				return lobbyData.DeckLists [deckNumber];
			}

			return null;
		}

		//同じリストを呼びたいとき
		public List<DeckSingleStruct> ActiveDeckUnitList {
			// No range guard; this throws when ActiveDeckNumber is outside DeckLists.
			get {
				return lobbyData.DeckLists [ActiveDeckNumber].UnitList;
			}
			// Replaces the active deck's UnitList reference and raises no event, so views bound to
			// OnSetDeckList are not told.
			set {
				lobbyData.DeckLists [ActiveDeckNumber].UnitList = value;
			}
		}

		#endregion

		#region

		/*----  === UnitList ===  ----  ===  ----  ===  ----  ===---*/
		public class SetTresureBox : UnityEvent<List<TreasureBoxStruct>> {
		}

		/// <summary>
		/// Used by the TreasureBox setter to broadcast the new list after it is stored.
		/// </summary>
		private SetTresureBox onSetTresureBox = new SetTresureBox ();

		public class SetUnitList : UnityEvent<List<UnitStruct>> {
		}

		private SetUnitList onSetUnitList = new SetUnitList ();

		/// <summary>
		/// Pass-through to lobbyData with no event on set; _OnSetUnitList is never invoked in this
		/// class.
		/// </summary>
		public List<UnitStruct> UnitList {
			get {
				return lobbyData.UnitList;
			}
			set {
				lobbyData.UnitList = value;
			}
		}

		public SetUnitList _OnSetUnitList {
			get {
				return this.onSetUnitList;
			}
		}

		/*----  === UnacquiredUnitList ===  ----*/
		public class SetUnacquiredUnitList : UnityEvent<List<int>> {
		}

		private SetUnacquiredUnitList onSetUnacquiredUnitList = new SetUnacquiredUnitList ();

		/// <summary>
		/// Stores the list and then broadcasts it, so listeners receive the same reference that
		/// lobbyData now holds.
		/// </summary>
		public List<int> UnacquiredUnitList {
			get {
				return lobbyData.UnacquiredUnitList;
			}
			set {
				lobbyData.UnacquiredUnitList = value;
				_OnSetUnacquiredUnitList.Invoke (lobbyData.UnacquiredUnitList);
			}
		}

		public SetUnacquiredUnitList _OnSetUnacquiredUnitList {
			get {
				return this.onSetUnacquiredUnitList;
			}
		}
		#endregion

		#region

		/*----  === LevelUp ===  ----*/

		public class LevelUpSkill : UnityEvent<UnitStruct> {
		}

		/// <summary>
		/// The three level-up events carry the updated UnitStruct or MagicStruct. None of them is
		/// invoked in this class; they are only exposed.
		/// </summary>
		private LevelUpSkill _onLevelUpSkill = new LevelUpSkill ();

		public class LevelUpUnit : UnityEvent<UnitStruct> {
		}

		private LevelUpUnit _onLevelUpUnit = new LevelUpUnit ();

		public class LevelUpMagic : UnityEvent<MagicStruct> {
		}

		private LevelUpMagic _onLevelUpMagic = new LevelUpMagic ();

		#region

		public LevelUpSkill OnLevelUpSkill {
			get {
				return this._onLevelUpSkill;
			}
		}

		public LevelUpUnit OnLevelUpUnit {
			get {
				return this._onLevelUpUnit;
			}
		}

		public LevelUpMagic OnLevelUpMagic {
			get {
				return this._onLevelUpMagic;
			}
		}

		#endregion
		#endregion

		#region

		/*----  === ChangePanel ===  ----*/
		public class StartChangePanel : UnityEvent<int> {
		}

		/// <summary>
		/// Both panel events carry an int passed through as given. This class neither raises them
		/// nor stores the current panel.
		/// </summary>
		private StartChangePanel onStartChangePanel = new StartChangePanel ();

		public StartChangePanel _OnStartChangePanel {
			get {
				return this.onStartChangePanel;
			}
		}

		public class ChangedActivePanel : UnityEvent<int> {
		}

		private ChangedActivePanel onChangedActivePanel = new ChangedActivePanel ();

		public ChangedActivePanel _OnChangedActivePanel {
			get {
				return this.onChangedActivePanel;
			}
		}
		#endregion

		#region

		/*----  === Gold ===  ----  ===  ----  ===  ----  ===  ----*/
		public int Gold {
			// Returns the value held in lobbyData, which the setter keeps at zero or above.
			get {
				return lobbyData.Gold;
			}
			set {
				// Negative amounts become 0, so spending more than held leaves 0 rather than a
				// debt. For example, setting -30 stores 0 and OnSetGold sends 0.
				lobbyData.Gold = value < 0 ? 0 : value;
				OnSetGold.Invoke (lobbyData.Gold);
			}
		}
		#endregion

		#region

		/*----  === Trophy ===  ----  ===  ----  ===  ----  ===---*/
		public int Trophy {
			get {
				return lobbyData.Trophy;
			}
			set {
				// Same floor as Gold: -5 stores 0 and _OnSetTrophy is invoked with 0, the stored
				// value, not the raw input.
				lobbyData.Trophy = value < 0 ? 0 : value;
				_OnSetTrophy.Invoke (lobbyData.Trophy);
			}
		}
		#endregion

		#region

		/*----  === MagicCardFrame ===  ----  ===  ----  ===  ----  ---*/

		public int MagicCardFrame {
			get {
				return lobbyData.MagicCardFrame;
			}
			set {
				// No clamping; the value is stored as given and then broadcast on
				// _OnSetMagicCardFrame.
				lobbyData.MagicCardFrame = value;
				_OnSetMagicCardFrame.Invoke (lobbyData.MagicCardFrame);
			}
		}
		#endregion

		#region

		/*----  === MagicList ===  ----  ===  ----  ===  ----  ===  ----  ===---*/
		public class SetMagicList : UnityEvent<List<MagicStruct>> {
		}

		private SetMagicList onSetMagicList = new SetMagicList ();

		public List<MagicStruct> MagicList {
			get {
				return lobbyData.MagicList;
			}
			// Replaces the whole list reference and then broadcasts it. Editing the list in place
			// does not raise the event.
			set {
				lobbyData.MagicList = value;
				_OnSetMagicList.Invoke (lobbyData.MagicList);
			}
		}

		public SetMagicList _OnSetMagicList {
			get {
				return this.onSetMagicList;
			}
		}

		/*----  === UnacquiredMagicList ===  ----*/
		public class SetUnacquiredMagicList : UnityEvent<List<int>> {
		}

		/// <summary>
		/// Listeners on this event receive the unacquired magic list after the UnacquiredMagicList
		/// setter stores it.
		/// </summary>
		private SetUnacquiredUnitList onSetUnacquiredMagicList = new SetUnacquiredUnitList ();

		public List<int> UnacquiredMagicList {
			get {
				return lobbyData.UnacquiredMagicList;
			}
			set {
				// Stored before the event fires, so a listener reading UnacquiredMagicList inside
				// its callback already sees the new list.
				lobbyData.UnacquiredMagicList = value;
				_OnSetUnacquiredMagicList.Invoke (lobbyData.UnacquiredMagicList);
			}
		}

		public SetUnacquiredUnitList _OnSetUnacquiredMagicList {
			get {
				return this.onSetUnacquiredMagicList;
			}
		}
		#endregion
		#endregion

		#region

		/*----  === TreasureBox ===  ----  ===  ----  ===  ----  ===---*/

		public List<TreasureBoxStruct> TreasureBox {
			get {
				return lobbyData.TreasureBox;
			}
			// Stores the new treasure-box list, then raises _OnSetTresureBox with it, so timer
			// views can rebuild from the stored list.
			set {
				lobbyData.TreasureBox = value;
				_OnSetTresureBox.Invoke (lobbyData.TreasureBox);
			}
		}

		public SetTresureBox _OnSetTresureBox {
			get {
				return this.onSetTresureBox;
			}
		}
		#endregion

		#region

		/*
		 *
		 * Friend Battle
		 *
		 *
		 */

		#region

		public PacketRoomCretateResponse packetRoomCreateResponse {
			get {
				return this._packetRoomCreateResponse;
			}
			// No event is raised here. The stored response only matters through
			// currenFrendBattleRoomCode, where it is the second choice.
			set {
				_packetRoomCreateResponse = value;
			}
		}

		public PacketRoomMemberList packetRoomMenberList {
			get {
				return this._packetRoomMenberList;
			}
			set {
				// Unlike the resume setter, this invokes onRoomMemberUpdate on every set, even
				// when the new value is null.
				this._packetRoomMenberList = value;
				onRoomMemberUpdate.Invoke (_packetRoomMenberList);
			}
		}

		public PacketRoomInfoResponse packetRoomInfoResponse {
			get {
				return this._packetRoomInfoResponse;
			}
			set {
				this._packetRoomInfoResponse = value;
			}
		}

		public PacketRoomJoinResponse packetRoomJoinResponse {
			get {
				return this._packetRoomJoinResponse;
			}
			set {
				this._packetRoomJoinResponse = value;
			}
		}

		public PacketRoomResumeNotify packetRoomResumeNotify {
			get {
				return this._packetRoomResumeNotify;
			}
			set {
				// The value is always stored, null included, so setting null clears the resume
				// state that currenFrendBattleRoomCode checks first.
				this._packetRoomResumeNotify = value;

				// Only a value that IsNull rejects fires onRoomResume, so clearing the packet
				// notifies nobody.
				if (!value.IsNull ())
				{
					onRoomResume.Invoke (_packetRoomResumeNotify);
				}
			}
		}

		/// <summary>
		/// Picks the room code by fixed priority: resume notify, then create response, then room
		/// info. If both a resume and a create response are held, the resume code wins.
		/// </summary>
		public int? currenFrendBattleRoomCode {
			get {
				// The resume packet is checked first, so a resumed room overrides any room created
				// or looked up earlier in the session.
				if (!packetRoomResumeNotify.IsNull ())
				{
					return packetRoomResumeNotify.RoomCode;
				}
				else if (!packetRoomCreateResponse.IsNull ())
				{
					return packetRoomCreateResponse.RoomCode;
				}
				else if (!packetRoomInfoResponse.IsNull ())
				{
					// The info response keeps its code one level deeper, under RoomInfo, unlike
					// the other two packets.
					return packetRoomInfoResponse.RoomInfo.RoomCode;
				}

				// Returned only when none of the three packets is present, so callers can tell
				// that there is no current room.
				return null;
			}
		}
		#endregion

		#region

		/*
		 *
		 *  === Event  ===
		 *
		 */
		private PacketRoomCretateResponse _packetRoomCreateResponse;
		private PacketRoomMemberList _packetRoomMenberList;

		public class RoomMemberUpdateEvent : UnityEvent<PacketRoomMemberList> {
		}

		private RoomMemberUpdateEvent _onRoomMemberUpdate = new RoomMemberUpdateEvent ();
		public RoomMemberUpdateEvent onRoomMemberUpdate {
			get {
				return this._onRoomMemberUpdate;
			}
		}

		private PacketRoomInfoResponse _packetRoomInfoResponse;

		private PacketRoomJoinResponse _packetRoomJoinResponse;

		private PacketRoomResumeNotify _packetRoomResumeNotify;

		public class RoomResumeEvent : UnityEvent<PacketRoomResumeNotify> {
		}

		private RoomResumeEvent _onRoomResume = new RoomResumeEvent ();

		public RoomResumeEvent onRoomResume {
			get {
				return this._onRoomResume;
			}
		}
		#endregion

		#region

		/*
		 *
		 * FriendBattleMenu  	       ｜　友達バトルメニュー
		 * FriendBattleRoomCreateFollow ｜　友達バトルルーム生成設定
		 * FriendBattleRoomJoinFollow   ｜　友達バトルルーム参加設定
		 * FriendBattleRoom             ｜　友達バトルルーム
		 *
		 */

		#region

		private ButtonClickEvent _onClickFriendBattleBackButton = new ButtonClickEvent ();

		public ButtonClickEvent onClickFriendBattleBackButton {
			get {
				return this._onClickFriendBattleBackButton;
			}
		}
		#endregion

		#region

		private ButtonClickEvent _onClickFriendBattleMenuRecruit = new ButtonClickEvent ();

		public ButtonClickEvent onClickFriendBattleMenuRecruit {
			get {
				return this._onClickFriendBattleMenuRecruit;
			}
		}

		private ButtonClickEvent _onClickFriendBattleMenuJoin = new ButtonClickEvent ();

		public ButtonClickEvent onClickFriendBattleMenuJoin {
			get {
				return this._onClickFriendBattleMenuJoin;
			}
		}
		#endregion

		#region

		public class ApplyPasswordEvent : UnityEvent<string> {
		}

		private ApplyPasswordEvent _onApplyFriendBattleRecruitPassword = new ApplyPasswordEvent ();

		public ApplyPasswordEvent onApplyFriendBattleRecruitPassword {
			get {
				return this._onApplyFriendBattleRecruitPassword;
			}
		}
		private ApplyPasswordEvent _oonApplyFriendBattleJoinPassword = new ApplyPasswordEvent ();

		public ApplyPasswordEvent onApplyFriendBattleJoinPassword {
			get {
				return this._oonApplyFriendBattleJoinPassword;
			}
		}
		#endregion

		#region

		public class ApplyRoomCodeEvent : UnityEvent<int> {
		}

		private ApplyRoomCodeEvent _onApplyFriendBattleJoinRoomCode = new ApplyRoomCodeEvent ();

		public ApplyRoomCodeEvent onApplyFriendBattleJoinRoomCode {
			get {
				return this._onApplyFriendBattleJoinRoomCode;
			}
		}
		#endregion

		#region

		/*
		 *
		 *  === FriendBattleRoom ===
		 *
		 */
		private ButtonClickEvent _onClickFriendBattleKick = new ButtonClickEvent ();

		public ButtonClickEvent onClickFriendBattleKick {
			get {
				return this._onClickFriendBattleKick;
			}
		}

		public class KickClickEvent : UnityEvent<uint> {
		}

		#endregion

		#region

		private ButtonClickEvent _onClickFriendBattleTweetRecruit = new ButtonClickEvent ();

		public ButtonClickEvent onClickFriendBattleTweetRecruit {
			get {
				return this._onClickFriendBattleTweetRecruit;
			}
		}
		#endregion

		#region

		private ButtonClickEvent _onClickFriendBattleReady = new ButtonClickEvent ();

		public ButtonClickEvent onClickFriendBattleReady {
			get {
				return this._onClickFriendBattleReady;
			}
		}
		#endregion

		#region

		private ButtonClickEvent _onClickFriendBattleReadyCancel = new ButtonClickEvent ();

		public ButtonClickEvent onClickFriendBattleReadyCancel {
			get {
				return this._onClickFriendBattleReadyCancel;
			}
		}
		#endregion

		#region

		private ButtonClickEvent _onClickFriendBattleExit = new ButtonClickEvent ();

		public ButtonClickEvent onClickFriendBattleExit {
			get {
				return this._onClickFriendBattleExit;
			}
		}
		#endregion
		#endregion

		#region

		/*
		 *
		 * Matching  	｜　マッチング
		 */
		#region

		PacketMatchingAverageTimeResponse _packetMatchingAverageTimeResponse;

		public PacketMatchingAverageTimeResponse packetMatchingAverageTimeResponse {
			get {
				return this._packetMatchingAverageTimeResponse;
			}
			// Storing the response also resets the countdown from its Time, so each new response
			// restarts matchingRemainingTime. A null value throws at the next line.
			set {
				this._packetMatchingAverageTimeResponse = value;
				// Overwrites any countdown in progress; matchingRemainingTime is an open
				// auto-property, so other code is expected to lower it over time.
				this.matchingRemainingTime = _packetMatchingAverageTimeResponse.Time;
			}
		}

		/// <summary>マッチングの残り時間（秒）</summary>
		public float matchingRemainingTime { get; set; }


		/// <summary>
		/// The cast truncates toward zero, so 12.9 seconds reads as 12 and -0.5 reads as 0.
		/// </summary>
		public int matchingRemainingTimeSec {
			get {
				return (int)matchingRemainingTime;
			}
		}

		/// <summary>イベントのクラス</summary>
		public class MatchingAvgTimeSecUpdateEvent : UnityEvent<int> {
		}

		private MatchingAvgTimeSecUpdateEvent _onMatchingAvgTimeSecUpdate = new MatchingAvgTimeSecUpdateEvent ();

		public MatchingAvgTimeSecUpdateEvent onMatchingAvgTimeSecUpdate {
			get {
				return this._onMatchingAvgTimeSecUpdate;
			}
		}

		#endregion

		#region

		private ButtonClickEvent _onClickMatchingStart = new ButtonClickEvent ();

		public ButtonClickEvent onClickMatchingStart {
			get {
				return this._onClickMatchingStart;
			}
		}
		#endregion

		#region

		private ButtonClickEvent _onClickMatchingCancel = new ButtonClickEvent ();

		public ButtonClickEvent onClickMatchingCancel {
			get {
				return this._onClickMatchingCancel;
			}
		}
		#endregion
		#endregion

		#region

		/*
		 *
		 * Unit Sell
		 */
		#region

		public enum UnitSellState {
			None,
			Select,
			Confirm,
			Result
		}

		/// <summary>
		/// Stored state only: nothing in this class moves between None, Select, Confirm and Result,
		/// so the code that sets it drives the sell flow.
		/// </summary>
		public UnitSellState unitSellState { get; set; }

		/// <summary>
		/// The sell fields are plain auto-properties. Setting them raises neither
		/// onUnitSellNumUpdate nor onUnitSellSumPrirceUpdate, so those events must be invoked
		/// explicitly after a change.
		/// </summary>
		public int sellUnitMasterNo { get; set; }

		public int currentUnitSellNum { get; set; }

		public class UnitSellNumUpdate : UnityEvent<int> {
		}

		private UnitSellNumUpdate _onUnitSellNumUpdate = new UnitSellNumUpdate ();

		public int maxUnitSellNum { get; set; }

		public int baseUnitSellPrice { get; set; }

		/// <summary>
		/// Not computed from currentUnitSellNum and baseUnitSellPrice here. Whoever changes the
		/// count must also set this total.
		/// </summary>
		public int currentUnitSellSumPrice { get; set; }

		public class UnitSellSumPriceUpdate : UnityEvent<int> {
		}

		private UnitSellSumPriceUpdate _onUnitSellSumPriceUpdate = new UnitSellSumPriceUpdate ();

		/// <summary>
		/// Holds the last sell result packet for the result view; nothing in this class reads or
		/// clears it.
		/// </summary>
		public PacketUnitSellResult packetUnitSellResult { get; set; }

		public UnitSellNumUpdate onUnitSellNumUpdate {
			get {
				return this._onUnitSellNumUpdate;
			}
		}

		public UnitSellSumPriceUpdate onUnitSellSumPrirceUpdate {
			get {
				return this._onUnitSellSumPriceUpdate;
			}
		}

		public class UnitSellSelected : UnityEvent<int> {
		}

		private UnitSellSelected _onClickUnitSell = new UnitSellSelected ();

		public UnitSellSelected onClickUnitSell {
			get {
				return this._onClickUnitSell;
			}
		}
		#endregion

		#region

		private ButtonClickEvent _onClickUnitSellPlus = new ButtonClickEvent ();

		public ButtonClickEvent onClickUnitSellPlus {
			get {
				return this._onClickUnitSellPlus;
			}
		}
		#endregion

		#region

		private ButtonClickEvent _onClickUnitSellMinus = new ButtonClickEvent ();

		public ButtonClickEvent onClickUnitSellMinus {
			get {
				return this._onClickUnitSellMinus;
			}
		}
		#endregion

		#region

		private ButtonClickEvent _onClickUnitSellSelected = new ButtonClickEvent ();

		public ButtonClickEvent onClickUnitSellSelected {
			get {
				return this._onClickUnitSellSelected;
			}
		}
		#endregion

		#region

		private ButtonClickEvent _onClickUnitSellApply = new ButtonClickEvent ();

		public ButtonClickEvent onClickUnitSellApply {
			get {
				return this._onClickUnitSellApply;
			}
		}
		#endregion

		#region

		private ButtonClickEvent _onClickUnitSellClose = new ButtonClickEvent ();

		public ButtonClickEvent onClickUnitSellClose {
			get {
				return this._onClickUnitSellClose;
			}
		}
		#endregion

		#region

		private ButtonClickEvent _onClickUnitSellBack = new ButtonClickEvent ();

		public ButtonClickEvent onClickUnitSellBack {
			get {
				return this._onClickUnitSellBack;
			}
		}
		#endregion
		#endregion

		#region

		/*
		 *
		 *  Banner
		 */
		#region
		public class BannerClickEvent : UnityEvent<BannerButton> {
		}

		private BannerClickEvent _onBannerClick = new BannerClickEvent ();

		public BannerClickEvent onBannerClick {
			get {
				return this._onBannerClick;
			}
		}
		#endregion

		#region

		/*
		 *
		 *  Status And Config
		 */
		private ButtonClickEvent _onWebFaqSelect = new ButtonClickEvent ();

		public ButtonClickEvent onWebFaqSelect {
			get {
				return this._onWebFaqSelect;
			}
		}

		private ButtonClickEvent _onWebInfoSelect = new ButtonClickEvent ();

		public ButtonClickEvent onWebInfoSelect {
			get {
				return this._onWebInfoSelect;
			}
		}

		private ButtonClickEvent _onShowUserIdSelect = new ButtonClickEvent ();

		public ButtonClickEvent onShowUserIdSelect {
			get {
				return this._onShowUserIdSelect;
			}
		}

		private ButtonClickEvent _onGameConfigSelect = new ButtonClickEvent ();

		public ButtonClickEvent onGameConfigSelect {
			get {
				return this._onGameConfigSelect;
			}
		}
		#endregion
		#endregion
		#endregion

		/// <summary>
		/// Passes the owner MonoBehaviour to the base constructor and starts with no deck task
		/// pending. Every event and lobbyData are already built by field initializers before this
		/// body runs.
		/// </summary>
		public LobbyDataManager (MonoBehaviour ownerBehaviour) : base (ownerBehaviour) {
			IsDeckTask = false;
		}

		public override void ReceivePacket (
			ExchangePacket packet) {
			var packetId = packet.packetId;
		}

		#region

		/// <summary>
		/// Copies only the MagicList entries, one by one, into the deck at ActiveDeckNumber;
		/// UnitList and the other decks are left alone. The loop length comes from the target deck,
		/// so deck.MagicList must hold at least that many entries.
		/// </summary>
		public void SetDeckData (List <DeckStruct> list , DeckStruct deck) {
			// With a target of 4 magic entries, indices 0 to 3 are copied. A source with only 3
			// entries throws ArgumentOutOfRangeException at index 3, after indices 0 to 2 have
			// been copied.
			for (int i = 0; i < list [ActiveDeckNumber].MagicList.Count; i++)
			{
				// Writes each element into the existing target list instead of swapping list
				// references, so other holders of that MagicList see the new entries.
				list [ActiveDeckNumber].MagicList [i] = deck.MagicList [i];
			}
		}
		#endregion
	}
}
