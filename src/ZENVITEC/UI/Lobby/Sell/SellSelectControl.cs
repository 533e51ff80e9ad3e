/*
 * Drives the unit sell dialog. InitializeUnit looks up the unit being sold, requests localized
 * strings, and wires the landscape SellSelectPanel's texts and buttons to the lobby data manager's
 * events. Count and price changes come back through two listeners that rewrite the panel text.
 * Those listeners are detached in OnDestroy.
 */
namespace ZENVITEC.UI.Lobby.Sell {
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

	public class SellSelectControl : UIVariablePanel<SellSelectPanel> {
		[SerializeField]
		Button _cancelButton;

		protected Button cancelButton {
			get {
				return _cancelButton;
			}
		}

		protected L10NString unitName { get; set; }
		protected L10NString descriptionText { get; set; }
		protected L10NString okText { get; set; }

		public virtual void InitializeUnit() {
			var manager = LobbySceneManager.instance.lobbyDataManager;
			var localize = SystemManager.instance.localizeManager;

			// The unit shown is taken from the lobby data manager's sellUnitMasterNo, and its name
			// key is localized for the title.
			var master = SystemManager.instance.masterDataManager.unit.Find(manager.sellUnitMasterNo);
			unitName = localize.LocalizeString(master.name);
			descriptionText = localize.LocalizeString("UI_unitmenu_047");
			okText = localize.LocalizeString("UI_beginning_006");
			// The strings are assigned before the panel overload subscribes to their
			// onStringChanged events, and those handlers write them into the panel texts.
			InitializeUnit(landscapePanel);

			// Close handling is wired both to this cancel button and, in the overload, to the
			// panel's close button.
			cancelButton.onClick.AddListener(
				LobbySceneManager.instance.lobbyDataManager.onClickUnitSellClose.Invoke
			);
		}

		protected virtual void InitializeUnit(SellSelectPanel panel) {
			var manager = LobbySceneManager.instance.lobbyDataManager;

			panel.maxSumText.text = string.Format("MAX : {0}", manager.maxUnitSellNum);
			unitName.onStringChanged += () => panel.titleText.text = unitName;
			descriptionText.onStringChanged += () => panel.descriptionText.text = descriptionText;
			okText.onStringChanged += () => panel.okayButtonText.text = okText;
			// The initial total is the base price times the current count, so 50 × 3 shows 150.
			// Later totals come from onUnitSellSumPrirceUpdate.
			panel.currentPriceText.text = (manager.baseUnitSellPrice * manager.currentUnitSellNum).ToString();
			panel.currentSumText.text = manager.currentUnitSellNum.ToString();
			manager.onUnitSellNumUpdate.AddListener(UnitSellNumUpdate);
			manager.onUnitSellSumPrirceUpdate.AddListener(UnitSellSumPrirceUpdate);
			panel.plusButton.onClick.AddListener(manager.onClickUnitSellPlus.Invoke);
			panel.minusButton.onClick.AddListener(manager.onClickUnitSellMinus.Invoke);
			panel.closeButton.onClick.AddListener(manager.onClickUnitSellClose.Invoke);
			panel.okayButton.onClick.AddListener(manager.onClickUnitSellSelected.Invoke);
		}

		/// <summary>
		/// Both update handlers write only to landscapePanel, whatever panel was passed to
		/// InitializeUnit.
		/// </summary>
		protected void UnitSellNumUpdate(int num) {
			landscapePanel.currentSumText.text = num.ToString();
		}

		protected void UnitSellSumPrirceUpdate(int num) {
			landscapePanel.currentPriceText.text = num.ToString();
		}

		protected override void OnDestroy() {
			base.OnDestroy();
			// Removing these listeners stops the manager's events from calling into this destroyed
			// component.
			var manager = LobbySceneManager.instance.lobbyDataManager;
			manager.onUnitSellNumUpdate.RemoveListener(UnitSellNumUpdate);
			manager.onUnitSellSumPrirceUpdate.RemoveListener(UnitSellSumPrirceUpdate);
		}
	}
}
