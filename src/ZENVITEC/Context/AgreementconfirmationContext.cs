using ZENVITEC.Context;
using ZENVITEC.UI;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.Context
{
	// 利用規約同意
	public class AgreementconfirmationContext : ContextAbstract
	{
		// 利用規約同意
		public static string TermsVerFlag
		{
			get {
				return PlayerPrefs.GetString("TermsVerFlag");
			}
			set {
				PlayerPrefs.SetString("TermsVerFlag", value);
			}
		}

		// 同意処理
		public static IEnumerator AgreementExec(Action<bool> dst)
		{
			// The terms text is loaded before the early exit, so the load runs even when no dialog
			// is shown.
			var terms = string.Empty;
			var adress = systemManager.appDataManager.environment.agreementAddressFromLang;
			yield return Load.LoadAgreement((string res)=> terms = res, adress);

			// In review mode the terms always count as accepted. Otherwise acceptance holds only
			// while the stored version equals the current document's version, so a new terms
			// version shows the dialog again.
			var termsFlag = systemManager.appDataManager.environment.CheckReview() ? true : (TermsVerFlag == adress.version);

			// The dialog is skipped only when a name is already set and the terms are accepted. If
			// either is missing, it is shown.
			if ((systemManager.appDataManager.packetAccountInfo.Name != string.Empty) && (termsFlag == true)) {
				yield break;
			}

			var panel = Util.InstantiateUI<AgreementconfirmationPanelControl>(Environment.Resource.AgreementconfirmationPanel);

			panel.SetTermaText(terms);

			var isEnd = false;
			var inputName = string.Empty;
			var isAgreement = false;
			panel.Initialize
			(
				systemManager.appDataManager.environment.CheckReview(),
				(name, agreement, termsver) =>
				{
					isEnd = true;
					inputName = name;
					isAgreement = agreement;
				},
				systemManager.appDataManager.packetAccountInfo.Name
			);

			// This polls every frame until the panel's callback fires. The panel callback is the
			// only thing that ends this loop.
			while (isEnd == false) {
				yield return null;
			}

			if (isAgreement) {
				systemManager.appDataManager.packetAccountInfo.Name = inputName;
				// The terms version is not stored in review mode, so acceptance made there does
				// not carry over.
				if (systemManager.appDataManager.environment.CheckReview() == false) {
					TermsVerFlag = adress.version;
				}
				// Without this Save, the new name and the accepted version could be lost if the
				// app exits before PlayerPrefs flushes on its own.
				PlayerPrefs.Save();
			}
			Util.DestroyUnityObject(panel.gameObject);
			// The panel is destroyed before the caller is notified, whether or not the player
			// agreed.
			dst(isAgreement);
		}

		// 利用規約
		public static void TermeDispExec(AgreementconfirmationPanelControl control)
		{
			control.AgreementAreaEnable = false;
			control.TermsEnable = true;
		}

		// 同意
		public static IEnumerator ClickOkButton(string name, bool isChecked, Action<bool, bool, bool> dst, bool isReview)
		{
			PacketAccountNameSetResponse result = null;

			yield return LobbyServerAPI.NameSetRequest((res) =>
			{
				result = res;
			}, name);

			// The first flag reports whether the server accepted the name (ErrorCode 0). In review
			// mode the checkbox is treated as ticked.
			dst(result.ErrorCode == 0, isReview ? true : isChecked, false);
		}

		//利用規約（利用規約）
		public static void ClickTermsBackButton(AgreementconfirmationPanelControl control)
		{
			control.TermsEnable = false;
			control.AgreementAreaEnable = true;
		}

		//次へ進まないで終了（最終確認）
		public static void ClickCheckEndBackButton(AgreementconfirmationPanelControl control)
		{
			control.CheckEndAreaEnable = false;
			control.AgreementAreaEnable = true;
		}

		//最終確認チェックへ進む（利用規約同意）
		public static void ToCheckEnd(AgreementconfirmationPanelControl control)
		{
			control.AgreementAreaEnable = false;
			control.TermsEnable = false;
			control.CheckEndAreaEnable = true;
		}

		// カーソルキャンセル
		public static void Cancel(AgreementconfirmationPanelControl control)
		{
			// Cancel maps to the Back action of whichever area is showing. From the main area it
			// opens the final-check area instead of closing the dialog.
			if (control.AgreementAreaEnable) {
				ToCheckEnd(control);
			}
			else if (control.TermsEnable) {
				ClickTermsBackButton(control);
			}
			else if (control.CheckEndAreaEnable) {
				ClickCheckEndBackButton(control);
			}
		}
		
		//やめる（確認）
		public static void NotAgreement(Action<bool, bool, bool> dst)
		{
			// The third flag makes Result skip validation and report refusal with an empty name.
			dst(false, false, true);
		}
	}
}
