using UnityEngine;
using UnityEngine.UI;
using ZENVITEC.Context;


namespace ZENVITEC.UI
{
	// Panel
	public class TermsPanelControl : UIPanel
	{
	}

	// Panel
	public class TermsPanel:Solnemex.SolnemexBehaviour, DesignScriptEditor.IDesignScript
	{
		/// <summary>
		/// These are inspector-assigned parts of the terms view. The terms text is filled in by
		/// SetTermaText.
		/// </summary>
		[SerializeField] UnityEngine.UI.Text _titleText;
		[SerializeField] UnityEngine.UI.Text _termsText;
		[SerializeField] UnityEngine.UI.Button _backButton;
		[SerializeField] UnityEngine.UI.Text _backText;

		public virtual UnityEngine.UI.Text titleText
		{
			get { return _titleText; }
			set { _titleText = value; }
		}

		public virtual UnityEngine.UI.Text termsText
		{
			get { return _termsText; }
			set { _termsText = value; }
		}

		public virtual UnityEngine.UI.Button backButton
		{
			get { return _backButton; }
			set { _backButton = value; }
		}

		public virtual UnityEngine.UI.Text backText
		{
			get { return _backText; }
			set { _backText = value; }
		}
	}
}
