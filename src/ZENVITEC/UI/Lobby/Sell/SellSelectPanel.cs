/*
 * Holds serialized references to the unit sell dialog's texts and buttons and exposes them through
 * read-only properties. SellSelectControl fills these texts and wires these buttons.
 */
namespace ZENVITEC.UI.Lobby.Sell {
using Solnemex;
using UnityEngine;
using UnityEngine.UI;

	public class SellSelectPanel : SolnemexBehaviour {
		[SerializeField]
		Text _titleText;

		[SerializeField]
		Text _descriptionText;

		[SerializeField]
		Text _maxSumText;

		[SerializeField]
		Text _currentSumText;

		[SerializeField]
		Text _currentPriceText;

		[SerializeField]
		Text _okayButtonText;

		[SerializeField]
		Button _okayButton;

		[SerializeField]
		Button _closeButton;

		/// <summary>
		/// SellSelectControl forwards the onClick events of the minus and plus RepeatButtons to the
		/// lobby data manager's minus and plus events.
		/// </summary>
		[SerializeField]
		RepeatButton _minusButton;

		[SerializeField]
		RepeatButton _plusButton;

		public Text titleText {
			get {
				return _titleText;
			}
		}
		
		public Text descriptionText {
			get {
				return _descriptionText;
			}
		}
		
		public Text maxSumText {
			get {
				return _maxSumText;
			}
		}
		
		public Text currentSumText {
			get {
				return _currentSumText;
			}
		}
		
		public Text currentPriceText {
			get {
				return _currentPriceText;
			}
		}
		
		public Text okayButtonText {
			get {
				return _okayButtonText;
			}
		}
		
		public Button okayButton {
			get {
				return _okayButton;
			}
		}
		
		public Button closeButton {
			get {
				return _closeButton;
			}
		}
		
		public RepeatButton minusButton {
			get {
				return _minusButton;
			}
		}
		
		public RepeatButton plusButton {
			get {
				return _plusButton;
			}
		}
	}
}
