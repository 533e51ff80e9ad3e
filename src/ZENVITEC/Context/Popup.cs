/*
 * Shows the game's modal popups. Each one localizes its text keys through localizeManager and runs
 * OkPopupView or OkCancelPopupView as a coroutine the caller can yield on until the popup is
 * dismissed. Packet errors go through PacketErrorCommon, which turns a packet id and a result code
 * into an ER_ key and falls back to a generic message when that key has no text. Most other
 * methods are fixed key combinations routed through CommonPopup. The treasure box popups mark
 * themselves as blockers, and two of them format a seconds value into the body text.
 */
using Solnemex.Extension.Standard;
using ZENVITEC.UI;
using UnityEngine;
using UnityEngine.Events;


namespace ZENVITEC.Context
{
	public abstract class Popup : ContextAbstract
	{
		protected Popup() {}

		/// <summary>
		/// Enum overload: both values go through Convert.ToInt32, which throws OverflowException if
		/// an enum's underlying value does not fit in an int.
		/// </summary>
		public static Coroutine PacketErrorCommon(System.Enum errorCode, System.Enum patcketId, string title, string okButton = "UI_beginning_006", bool isBlocker = false)
		{
			return PacketErrorCommon(System.Convert.ToInt32(errorCode), System.Convert.ToInt32(patcketId), title, okButton, isBlocker);
		}

		public static Coroutine PacketErrorCommon(int resultCode, int packetId, string titleKey, string okButton = "UI_beginning_006", bool isBlocker = false)
		{
			// Builds the lookup key from the packet id and the result code; for example, packet
			// 513 with result 302 gives "ER_513_302".
			var errorCodeString = string.Format("ER_{0}_{1}", packetId, resultCode);

			var body = localizeManager.LocalizeConstStringTry(errorCodeString);
			// The Try lookup allows a missing key; in that case the body becomes the UI_error_004
			// text, a blank line and the raw key, so the code is still shown to the player.
			if (body.IsNullOrEmpty()) body = localizeManager.LocalizeConstString("UI_error_004") + "\n\n" + errorCodeString;

			var okString = localizeManager.LocalizeConstString(okButton);
			var title = localizeManager.LocalizeConstString(titleKey);

			// No callback is passed, so the caller learns the popup is closed only by yielding on
			// the returned Coroutine.
			return StartCoroutine(OkPopupView.Execute(title, body, okString, null, isBlocker));
		}

		/// <summary>
		/// All three keys go through LocalizeConstString with no fallback. The optional dst runs
		/// from OkPopupView, and isBlocker is passed through unchanged.
		/// </summary>
		public static Coroutine CommonPopup(string titleKey, string bodyKey, string buttonKey = "UI_beginning_006", UnityAction dst = null, bool isBlocker = false)
		{
			var title = localizeManager.LocalizeConstString(titleKey);
			var body = localizeManager.LocalizeConstString(bodyKey);
			var okString = localizeManager.LocalizeConstString(buttonKey);
			return StartCoroutine(OkPopupView.Execute(title, body, okString, dst, isBlocker));
		}

		public static Coroutine GarnorexAuthErrorPermissionCancel()
		{
			// Uses literal text instead of localization keys, so this popup looks the same in
			// every language.
			return StartCoroutine(OkPopupView.Execute("パーミッション許可", "許可を得られませんでした。\nアプリケーションを終了します。", "確認", null, false));
		}

		public static Coroutine AppServerMaintenance()
		{
			return CommonPopup("UI_error_005", "UI_error_007");
		}

		public static Coroutine RequireForceUpdate()
		{
			return CommonPopup("UI_error_014", "UI_error_015");
		}

		/// <summary>
		/// Shows a server result code from an AUTH packet with the UI_error_006 title.
		/// </summary>
		public static Coroutine AuthErrorCommon(PacketAuthResult.Result errorCode)
		{
			return AuthErrorCommonInternal(errorCode);
		}

		private static Coroutine AuthErrorCommonInternal(PacketAuthResult.Result errorCode)
		{
			return PacketErrorCommon(errorCode, PacketId.AUTH, "UI_error_006");
		}

		/// <summary>
		/// Shows exactly the same popup as AppServerMaintenance.
		/// </summary>
		public static Coroutine AuthMaintenance()
		{
			return AppServerMaintenance();
		}

		public static Coroutine AuthRetry()
		{
			return CommonPopup("UI_error_006", "UI_error_011", "UI_error_012");
		}

		public static Coroutine WebMaintenance()
		{
			return CommonPopup("UI_error_006", "UI_error_007");
		}

		public static Coroutine ErrorConnection()
		{
			return CommonPopup("UI_error_001","UI_error_009", "UI_error_008");
		}
		
		public static Coroutine BattleNoMatch()
		{
			return CommonPopup("UI_battle_002", "UI_battle_012");
		}

		/// <summary>
		/// Room errors from this method and the next two share the UI_error_001 title and differ
		/// only in the packet id used to build the ER_ key.
		/// </summary>
		public static Coroutine FriendBattleRoomInfoPopup(PacketRoomInfoResponse.ErrorCodeType errorCode)
		{
			return PacketErrorCommon(errorCode, PacketId.ROOM_INFO, "UI_error_001");
		}

		public static Coroutine FriendBattleRoomJoinPopup(PacketRoomJoinResponse.ErrorCodeType errorCode)
		{
			return PacketErrorCommon(errorCode, PacketId.ROOM_JOIN, "UI_error_001");
		}

		public static Coroutine FriendBattleRoomRemovePopup(PacketRoomRemoveNotify.RemoveKind errorCode)
		{
			return PacketErrorCommon(errorCode, PacketId.ROOM_REMOVE_NOTIFY, "UI_error_001");
		}

		public static Coroutine FriendBattleRoomKicked()
		{
			return CommonPopup("UI_error_001","UI_friendbattle_016");
		}

		/// <summary>
		/// Joins two localized lines into one body and marks the popup as a blocker.
		/// </summary>
		public static Coroutine TreasureBoxAlreadyUnlockingExist()
		{
			var title = localizeManager.LocalizeConstString("UI_home_017");
			var body1 = localizeManager.LocalizeConstString("UI_home_005");
			var body2 = localizeManager.LocalizeConstString("UI_home_018");
			var okString = localizeManager.LocalizeConstString("UI_beginning_006");
			return StartCoroutine(OkPopupView.Execute(title, body1 + "\n" + body2, okString, null, true));
		}

		/// <summary>
		/// The UI_home_019 text is used as a format string with needSec as argument {0}. res
		/// receives the bool that OkCancelPopupView reports for the player's choice.
		/// </summary>
		public static Coroutine TreasureBoxUnlockStart(int needSec, UnityAction<bool> res)
		{
			var title = localizeManager.LocalizeConstString("UI_home_017");
			var body = localizeManager.LocalizeConstString("UI_home_019");
			var okString = localizeManager.LocalizeConstString("UI_beginning_006");
			var cancelString = localizeManager.LocalizeConstString("UI_beginning_007");
			return StartCoroutine(OkCancelPopupView.Execute(title, string.Format(body, needSec), okString, cancelString, res, true));
		}

		/// <summary>
		/// Formats remainTimeSec into the UI_home_020 text as argument {0}.
		/// </summary>
		public static Coroutine TreasureBoxUnlocking(int remainTimeSec)
		{
			var title = localizeManager.LocalizeConstString("UI_home_017");
			var body = localizeManager.LocalizeConstString("UI_home_020");
			var okString = localizeManager.LocalizeConstString("UI_beginning_006");
			return StartCoroutine(OkPopupView.Execute(title, string.Format(body, remainTimeSec), okString, null, true));
		}

		public static Coroutine TreasureBoxOpenResultPopup(PacketTreasureBoxOpenResult.Result errorCode)
		{
			return PacketErrorCommon(errorCode, PacketId.TREASURE_BOX_OPEN, "UI_home_017");
		}

		/// <summary>
		/// Generic treasure box message: the caller picks the body key, the title and button keys
		/// have defaults, and the popup is always a blocker.
		/// </summary>
		public static Coroutine TreasureBoxErrorCommon(string bodyCode, string titleCode = "UI_home_017",string okButton = "UI_beginning_006")
		{
			return CommonPopup(titleCode, bodyCode, okButton, null, true);
		}

		public static Coroutine DeckEntryUnitPopup(PacketDeckEntryUnitResult.Result errorCode)
		{
			return PacketErrorCommon(errorCode, PacketId.DECK_ENTRY_UNIT, "UI_error_001");
		}

		public static Coroutine DeckInspectedUnitPopup(PacketUnitInspectedResult.Result errorCode)
		{
			return PacketErrorCommon(errorCode, PacketId.UNIT_INSPECTED, "UI_error_001");
		}

		public static Coroutine DeckLevelUpUnitPopup(PacketUnitLevelupResult.Result errorCode)
		{
			return PacketErrorCommon(errorCode, PacketId.UNIT_LEVEL_UP, "UI_error_001");
		}

		public static Coroutine DeckEntryMagicPopup(PacketDeckEntryMagicResult.Result errorCode)
		{
			return PacketErrorCommon(errorCode, PacketId.DECK_ENTRY_MAGIC, "UI_error_001");
		}

		public static Coroutine DeckInspectedMagicPopup(PacketMagicInspectedResult.Result errorCode)
		{
			return PacketErrorCommon(errorCode, PacketId.MAGIC_INSPECTED, "UI_error_001");
		}

		public static Coroutine DeckLevelUpMagicPopup(PacketMagicLevelupResult.Result errorCode)
		{
			return PacketErrorCommon(errorCode, PacketId.MAGIC_LEVEL_UP, "UI_error_001");
		}

		public static Coroutine MagicOpenPopup(PacketDeckOpenMagicIndexResult.Result errorCode)
		{
			return PacketErrorCommon(errorCode, PacketId.DECK_OPEN_MAGIC_INDEX, "UI_error_001");
		}

		public static Coroutine DeckSkillLevelupPopup(PacketSkillLevelupResult.Result errorCode)
		{
			return PacketErrorCommon(errorCode, PacketId.SKILL_LEVEL_UP, "UI_error_001");
		}

		/// <summary>
		/// These fixed popups use ER_ keys directly as body keys, the same keys PacketErrorCommon
		/// builds, but a missing key gets no fallback here.
		/// </summary>
		public static Coroutine DeckUnitLevelupNotEnoughPlayerLevel()
		{
			return CommonPopup("UI_error_013", "ER_513_315");
		}

		public static Coroutine DeckUnitLevelupNotEnoughSoul()
		{
			return CommonPopup("UI_error_013", "ER_513_302");
		}

		public static Coroutine DeckUnitLevelupNotEnoughExp()
		{
			return CommonPopup("UI_error_013", "ER_513_303");
		}

		public static Coroutine DeckSkillLevelupMaxLevel()
		{
			return CommonPopup("UI_error_013", "ER_518_307");
		}

		public static Coroutine DeckSkillLevelupNotEnoughLevel()
		{
			return CommonPopup("UI_error_013", "ER_518_308");
		}

		public static Coroutine DeckSkillLevelupNotEnoughSoul()
		{
			return CommonPopup("UI_error_013", "ER_518_310");
		}

		/// <summary>
		/// Uses the same body key as DeckUnitLevelupNotEnoughSoul, so both show the same text.
		/// </summary>
		public static Coroutine MagicOpenSoulNotEnough()
		{
			return CommonPopup("UI_error_013", "ER_513_302");
		}

		public static Coroutine ResultSystemFail()
		{
			return CommonPopup("UI_error_001","UI_error_004");
		}

		/// <summary>
		/// Shows a UNIT_SELL result code through the shared ER_ key lookup.
		/// </summary>
		public static Coroutine UnitSellResultPopup(PacketUnitSellResult.Result errorCode)
		{
			return PacketErrorCommon(errorCode, PacketId.UNIT_SELL, "UI_error_001");
		}
	}
}
