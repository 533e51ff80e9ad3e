using Solnemex;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI.Lobby.Sell
{
  /// <summary>
  /// Widget holder for the sell confirmation dialog. The controller assigns all texts and button
  /// handlers.
  /// </summary>
  public class SellConfirmPanel :
    SolnemexBehaviour
  {
    [SerializeField] private Text _titleText;
    [SerializeField] private Text _descriptionText;
    /// <summary>
    /// Receives the number of units being sold.
    /// </summary>
    [SerializeField] private Text _currentSumText;
    /// <summary>
    /// Receives the total price, computed as unit price times count.
    /// </summary>
    [SerializeField] private Text _currentPriceText;
    [SerializeField] private Text _okayButtonText;
    [SerializeField] private Text _backButtonText;
    [SerializeField] private Button _okayButton;
    [SerializeField] private Button _closeButton;
    [SerializeField] private Button _backButton;

    public Text titleText { get { return _titleText; } }
    public Text descriptionText { get { return _descriptionText; } }
    public Text currentSumText { get { return _currentSumText; } }
    public Text currentPriceText { get { return _currentPriceText; } }
    public Text okayButtonText { get { return _okayButtonText; } }
    public Text backButtonText { get { return _backButtonText; } }
    public Button okayButton { get { return _okayButton; } }
    public Button closeButton { get { return _closeButton; } }
    public Button backButton { get { return _backButton; } }
  }
}
