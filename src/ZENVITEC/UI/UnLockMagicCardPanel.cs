/*
 * Holds the Inspector-assigned references for one layout of the magic-card slot unlock dialog: a
 * locked frame with a cost text and OK button, an unlocked frame, return and cancel buttons,
 * animators, and the texts that get localized strings. UnLockMagicCardPanelControl finds one of
 * these per orientation, adds listeners to its buttons and switches between lockFrame and
 * unLockFrame. Each member pairs a serialized private field with a virtual property. The control
 * code dereferences these fields without null checks, so every field it uses must be assigned in
 * the prefab.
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
	public class UnLockMagicCardPanel : SolnemexBehaviour , IDesignScript
	{
		/// <summary>
		/// Active after Initialize and hidden by ChangeUnlock.
		/// </summary>
		[SerializeField]
		private GameObject _lockFrame;
		public virtual GameObject lockFrame{ get{ return _lockFrame; }set{ _lockFrame = value; } }
		[SerializeField]
		private Image _lockImage;
		public virtual Image lockImage{ get{ return _lockImage; }set{ _lockImage = value; } }
		
		/// <summary>
		/// Cost text, set to "0" when the panel is initialized.
		/// </summary>
		[SerializeField]
		private Text _gem;
		public virtual Text gem{ get{ return _gem; }set{ _gem = value; } }
		
		/// <summary>
		/// Clicking requests the slot held in the control's SlotIdx.
		/// </summary>
		[SerializeField]
		private Button _okButton;
		public virtual Button okButton{ get{ return _okButton; }set{ _okButton = value; } }
		/// <summary>
		/// Hidden by Initialize and shown by ChangeUnlock, the opposite of lockFrame.
		/// </summary>
		[SerializeField]
		private GameObject _unLockFrame;
		public virtual GameObject unLockFrame{ get{ return _unLockFrame; }set{ _unLockFrame = value; } }
		[SerializeField]
		private Image _unLockImage;
		public virtual Image unLockImage{ get{ return _unLockImage; }set{ _unLockImage = value; } }
		[SerializeField]
		private Button _returnButton;
		public virtual Button returnButton{ get{ return _returnButton; }set{ _returnButton = value; } }
		/// <summary>
		/// Every element gets the same listener, and an empty array adds none.
		/// </summary>
		[SerializeField]
		private Button[] _cancelButton;
		public virtual Button[] cancelButton{ get{ return _cancelButton; }set{ _cancelButton = value; } }
		[SerializeField]
		private Animator[] _unlockAnimation;
		public virtual Animator[] unlockAnimation{ get{ return _unlockAnimation; }set{ _unlockAnimation = value; } }
		[SerializeField]
		private Text _cancelText;
		public virtual Text cancelText{ get{ return _cancelText; }set{ _cancelText = value; } }
		/// <summary>
		/// lockOkText and unlockOkText both receive the same OK string.
		/// </summary>
		[SerializeField]
		private Text _lockOkText;
		public virtual Text lockOkText{ get{ return _lockOkText; }set{ _lockOkText = value; } }
		[SerializeField]
		private Text _unlockOkText;
		public virtual Text unlockOkText{ get{ return _unlockOkText; }set{ _unlockOkText = value; } }
		[SerializeField]
		private Text _lockDescriptionText;
		public virtual Text lockDescriptionText{ get{ return _lockDescriptionText; }set{ _lockDescriptionText = value; } }
		[SerializeField]
		private Text _unlockDescriptionText;
		public virtual Text unlockDescriptionText{ get{ return _unlockDescriptionText; }set{ _unlockDescriptionText = value; } }
	}
}
