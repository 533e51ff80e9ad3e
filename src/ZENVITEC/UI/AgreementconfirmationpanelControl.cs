using UnityEngine;
using UnityEngine.UI;
using ZENVITEC.Context;
using System;
using Solnemex.Extension.Standard;

namespace ZENVITEC.UI
{
	// Panel
	public class AgreementconfirmationPanelControl : UIVariablePanel
	{
		/// <summary>
		/// This receives the name, whether the player agreed, and an int that is always 0 here.
		/// </summary>
		Action<string, bool, int> action;
		private L10NString titleLocalize;
		private L10NString warningnameLocalize;
		private L10NString warningCheckLicalize;
		private L10NString nameLengthLocalize;
		private L10NString nocharLocalize;
		private L10NString agreenmentLocalize;
		private L10NString okButtonLocalize;
		private L10NString TermsButtonLocalize;
		private L10NString backButtonLocalize;
		private L10NString endDescription;
		private L10NString inputedLocalize;
		private bool _isReview;
		public bool TermsEnable
		{
			// The shown areas' active states are the dialog's only state. There is no separate
			// state field.
			get { return LandScapeMenu.termsArea.activeSelf; }
			set 
			{ 
				LandScapeMenu.termsArea.SetActive(value);
				// The scroll is reset to the top each time the terms area is toggled.
				LandScapeMenu.termsScrollRect.verticalNormalizedPosition = 1f;
			}
		}
		public bool AgreementAreaEnable
		{
			get { return LandScapeMenu.agreementArea.activeSelf; }
			set { LandScapeMenu.agreementArea.SetActive(value); }
		}
		public bool CheckEndAreaEnable
		{
			get { return LandScapeMenu.checkEndArea.activeSelf; }
			set { LandScapeMenu.checkEndArea.SetActive(value); }
		}

		AgreementconfirmationPanel menuLandScape;
		/// <summary>
		/// 横画面用のコントロール
		/// </summary>
		public AgreementconfirmationPanel LandScapeMenu
		{
			get
			{
				// The reference is looked up once from the landscape prefab and then cached.
				return menuLandScape = menuLandScape.IsNull() ? Util.FindReference<AgreementconfirmationPanel>(landscapePrefabObject) : menuLandScape;
			}
		}

		//アサインメソッド
		public void Initialize(bool isReview, Action<string, bool, int> dst, string inputedName)
		{
			_isReview = isReview;
			// _isReview must be set before this call, because InternalContext.Initialize reads it.
			InternalContext.Initialize(this, LandScapeMenu);
			action = dst;

			// A name that already exists is shown locked, so only the terms step remains for the
			// player.
			if (inputedName != string.Empty) {
				LandScapeMenu.inputBlockObj.SetActive(true);
				LandScapeMenu.nameInputField.text = inputedName;
				LandScapeMenu.nameInputField.interactable = false;
			}
			else {
				LandScapeMenu.inputBlockObj.SetActive(false);
			}
		}

		public void SetTermaText(string text)
		{
			LandScapeMenu.termsPanel.termsText.text = text;
		}

		/// <summary>
		/// Each warning is shown only for the check that failed. The callback fires only when both
		/// the name and the checkbox pass.
		/// </summary>
		public void Result(bool isOkName, bool isOkCheck, bool isNotAgreement)
		{
			if (isNotAgreement) {
				action(string.Empty, false, 0);
				return;
			}

			LandScapeMenu.warningNameText.gameObject.SetActive(!isOkName);
			LandScapeMenu.warningCheckText.gameObject.SetActive(!isOkCheck);

			if ((isOkCheck == false) || (isOkName == false)) {
				return;
			}

			action(LandScapeMenu.nameInputField.text, true, 0);
		}

		protected override void OnCancel()
		{
			AgreementconfirmationContext.Cancel(this);
		}

		// 内部コンテキスト
		protected abstract class InternalContext : ContextAbstract
		{
			// 初期化
			public static void Initialize(AgreementconfirmationPanelControl control, AgreementconfirmationPanel panel)
			{
				// Review mode hides the terms part of the agreement area. ClickOkButton then
				// treats the checkbox as ticked.
				if(control._isReview)
				{
					panel.agreementTermsArea.SetActive(false);
				}
				control.AgreementAreaEnable = true;
				control.TermsEnable = false;
				control.CheckEndAreaEnable = false;
				// The disabled image means the checkbox is unticked. The dialog always starts
				// unticked.
				panel.checkImage.enabled = false;

				SetText(control, panel);
				AddEvent(control, panel);
			}

			// 本文をローカライズしてテキストにセット
			public static void SetText(AgreementconfirmationPanelControl control, AgreementconfirmationPanel panel)
			{
				panel.warningCheckText.gameObject.SetActive(false);
				panel.warningNameText.gameObject.SetActive(false);

				// Each text is set from its handler when the language string changes. The
				// L10NString fields are kept on the control so the handlers stay attached to them.
				control.titleLocalize = systemManager.localizeManager.LocalizeString("UI_beginning_001");
				control.titleLocalize.onStringChanged += () =>
				{
					panel.titleText.text = control.titleLocalize;
				};

				control.warningnameLocalize = systemManager.localizeManager.LocalizeString("UI_beginning_008");
				control.warningnameLocalize.onStringChanged += () =>
				{
					panel.warningNameText.text = control.warningnameLocalize;
				};

				control.warningCheckLicalize = systemManager.localizeManager.LocalizeString("UI_beginning_009");
				control.warningCheckLicalize.onStringChanged += () =>
				{
					panel.warningCheckText.text = control.warningCheckLicalize;
				};

				control.nameLengthLocalize = systemManager.localizeManager.LocalizeString("UI_beginning_002");
				control.nameLengthLocalize.onStringChanged += () =>
				{
					panel.nameLengthText.text = control.nameLengthLocalize;
				};

				control.nocharLocalize = systemManager.localizeManager.LocalizeString("UI_beginning_003");
				control.nocharLocalize.onStringChanged += () =>
				{
					panel.nocharText.text = control.nocharLocalize;
				};

				control.agreenmentLocalize = systemManager.localizeManager.LocalizeString("UI_beginning_004");
				control.agreenmentLocalize.onStringChanged += () =>
				{
					panel.agreenmentText.text = control.agreenmentLocalize;
				};

				control.okButtonLocalize = systemManager.localizeManager.LocalizeString("UI_beginning_006");
				// The main and final-check OK buttons share one localized string.
				control.okButtonLocalize.onStringChanged += () =>
				{
					panel.okButtonText.text = control.okButtonLocalize;
					panel.endOKButtonText.text = control.okButtonLocalize;
				};

				control.TermsButtonLocalize = systemManager.localizeManager.LocalizeString("UI_beginning_005");
				control.TermsButtonLocalize.onStringChanged += () =>
				{
					panel.termsButtonText.text = control.TermsButtonLocalize;
				};

				control.backButtonLocalize = systemManager.localizeManager.LocalizeString("UI_beginning_007");
				control.backButtonLocalize.onStringChanged += () =>
				{
					panel.termsPanel.backText.text = control.backButtonLocalize;
					panel.endBackButtonText.text = control.backButtonLocalize;
				};

				control.endDescription = systemManager.localizeManager.LocalizeString("UI_beginning_010");
				control.endDescription.onStringChanged += () =>
				{
					panel.endDescriptionText.text = control.endDescription;
				};

				control.inputedLocalize = systemManager.localizeManager.LocalizeString("UI_beginning_011");
				control.inputedLocalize.onStringChanged += () =>
				{
					panel.nameBlockText.text = control.inputedLocalize;
				};
			}

			// イベント登録
			public static void AddEvent(AgreementconfirmationPanelControl control, AgreementconfirmationPanel panel)
			{
				panel.checkButton.onClick.AddListener(() => 
				{
					// The checkbox state is held only in the image's enabled flag. ClickOkButton
					// reads that flag.
					panel.checkImage.enabled = !(panel.checkImage.enabled);
				});
				
				panel.termsButton.onClick.AddListener(() => 
				{
					AgreementconfirmationContext.TermeDispExec(control);
				});

				panel.okButton.onClick.AddListener(() =>
				{
					// The name and checkbox are read when the button is clicked. Result is called
					// later, after the server replies.
					StartCoroutine(AgreementconfirmationContext.ClickOkButton(panel.nameInputField.text, panel.checkImage.enabled, control.Result, control._isReview));
				});

				panel.termsPanel.backButton.onClick.AddListener(() => 
				{
					AgreementconfirmationContext.ClickTermsBackButton(control);
				});

				panel.endBackButton.onClick.AddListener(() =>
				{
					AgreementconfirmationContext.ClickCheckEndBackButton(control);
				});
				
				// The final-check OK button means refusing the terms, not accepting them.
				panel.endOKButton.onClick.AddListener(() =>
				{
					AgreementconfirmationContext.NotAgreement(control.Result);
				});
			}
		}
	}

	// Panel
	public class AgreementconfirmationPanel:Solnemex.SolnemexBehaviour, DesignScriptEditor.IDesignScript
	{
		/// <summary>
		/// Scene references set in the inspector. The control class reaches them through the
		/// properties below.
		/// </summary>
		[SerializeField] UnityEngine.UI.InputField _nameInputField;
		[SerializeField] UnityEngine.UI.Button _okButton;
		[SerializeField] UnityEngine.UI.Text _okButtonText;
		[SerializeField] UnityEngine.UI.Button _checkButton;
		[SerializeField] UnityEngine.UI.Image _checkImage;
		[SerializeField] UnityEngine.UI.Button _termsButton;
		[SerializeField] UnityEngine.UI.Text _termsButtonText;
		[SerializeField] UnityEngine.GameObject _termsArea;
		[SerializeField] TermsPanel _termsPanel;
		[SerializeField] UnityEngine.UI.Text _titleText;
		[SerializeField] UnityEngine.UI.Text _warningNameText;
		[SerializeField] UnityEngine.UI.Text _warningCheckText;
		[SerializeField] UnityEngine.UI.Text _nameLengthText;
		[SerializeField] UnityEngine.UI.Text _nocharText;
		[SerializeField] UnityEngine.UI.Text _agreenmentText;
		[SerializeField] UnityEngine.GameObject _agreementArea;
		[SerializeField] UnityEngine.UI.Text _endBackButtonText;
		[SerializeField] UnityEngine.UI.Text _endOKButtonText;
		[SerializeField] UnityEngine.UI.Text _endDescriptionText;
		[SerializeField] UnityEngine.UI.Button _endOKButton;
		[SerializeField] UnityEngine.UI.Button _endBackButton;
		[SerializeField] UnityEngine.GameObject _checkEndArea;
		[SerializeField] UnityEngine.GameObject _agreementTermsArea;
		[SerializeField] ScrollRect _termsScrollRect;
		[SerializeField] GameObject _inputBlockObj;
		[SerializeField] Text _nameBlockText;

		public virtual UnityEngine.UI.InputField nameInputField
		{
			get { return _nameInputField; }
			set { _nameInputField = value; }
		}

		public virtual UnityEngine.UI.Button okButton
		{
			get { return _okButton; }
			set { _okButton = value; }
		}

		public virtual UnityEngine.UI.Text okButtonText
		{
			get { return _okButtonText; }
			set { _okButtonText = value; }
		}

		public virtual UnityEngine.UI.Button checkButton
		{
			get { return _checkButton; }
			set { _checkButton = value; }
		}

		public virtual UnityEngine.UI.Image checkImage
		{
			get { return _checkImage; }
			set { _checkImage = value; }
		}

		public virtual UnityEngine.UI.Button termsButton
		{
			get { return _termsButton; }
			set { _termsButton = value; }
		}

		public virtual UnityEngine.UI.Text termsButtonText
		{
			get { return _termsButtonText; }
			set { _termsButtonText = value; }
		}

		public virtual UnityEngine.GameObject termsArea
		{
			get { return _termsArea; }
			set { _termsArea = value; }
		}

		public virtual TermsPanel termsPanel
		{
			get { return _termsPanel; }
			set { _termsPanel = value; }
		}

		public virtual UnityEngine.UI.Text titleText
		{
			get { return _titleText; }
			set { _titleText = value; }
		}


		public virtual UnityEngine.UI.Text warningNameText
		{
			get { return _warningNameText; }
			set { _warningNameText = value; }
		}

		public virtual UnityEngine.UI.Text warningCheckText
		{
			get { return _warningCheckText; }
			set { _warningCheckText = value; }
		}

		public virtual UnityEngine.UI.Text nameLengthText
		{
			get { return _nameLengthText; }
			set { _nameLengthText = value; }
		}

		public virtual UnityEngine.UI.Text nocharText
		{
			get { return _nocharText; }
			set { _nocharText = value; }
		}

		public virtual UnityEngine.UI.Text agreenmentText
		{
			get { return _agreenmentText; }
			set { _agreenmentText = value; }
		}

		public virtual UnityEngine.GameObject agreementArea
		{
			get { return _agreementArea; }
			set { _agreementArea = value; }
		}

		public virtual UnityEngine.UI.Text endBackButtonText
		{
			get { return _endBackButtonText; }
			set { _endBackButtonText = value; }
		}

		public virtual UnityEngine.UI.Text endOKButtonText
		{
			get { return _endOKButtonText; }
			set { _endOKButtonText = value; }
		}

		public virtual UnityEngine.UI.Text endDescriptionText
		{
			get { return _endDescriptionText; }
			set { _endDescriptionText = value; }
		}

		public virtual UnityEngine.UI.Button endOKButton
		{
			get { return _endOKButton; }
			set { _endOKButton = value; }
		}

		public virtual UnityEngine.UI.Button endBackButton
		{
			get { return _endBackButton; }
			set { _endBackButton = value; }
		}

		public virtual UnityEngine.GameObject checkEndArea
		{
			get { return _checkEndArea; }
			set { _checkEndArea = value; }
		}

		public virtual UnityEngine.GameObject agreementTermsArea
		{
			get { return _agreementTermsArea; }
			set { _agreementTermsArea = value; }
		}

		public virtual UnityEngine.UI.ScrollRect termsScrollRect
		{
			get { return _termsScrollRect; }
			set { _termsScrollRect = value; }
		}

		public virtual UnityEngine.GameObject inputBlockObj
		{
			get { return _inputBlockObj; }
			set { _inputBlockObj = value; }
		}

		public virtual UnityEngine.UI.Text nameBlockText
		{
			get { return _nameBlockText; }
			set { _nameBlockText = value; }
		}
	}
}
