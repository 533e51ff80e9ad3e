/*
 * Holds inspector-assigned arrays of shortcut configuration buttons and cancel buttons. The
 * virtual properties read and replace those serialized arrays directly, with no copying or checks.
 */
using UnityEngine;
using UnityEngine.UI;
using Solnemex;

namespace ZENVITEC.UI {
	public class ControllerConfigPanel : SolnemexBehaviour, DesignScriptEditor.IDesignScript {
		[SerializeField]
		ShortCutConfigButton[] _shortCutButton;

		[SerializeField]
		Button[] _cancelButton;

		public virtual ShortCutConfigButton[] shortCutButton {
			get {
				return _shortCutButton;
			}
			set {
				this._shortCutButton = value;
			}
		}

		public virtual Button[] cancelButton {
			get {
				return _cancelButton;
			}
			set {
				this._cancelButton = value;
			}
		}
	}
}
