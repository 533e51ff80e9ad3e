using Solnemex;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI.Lobby.Sell
{
  /// <summary>
  /// Widget holder for the sale result dialog: a title, the total price and two buttons that both
  /// close it.
  /// </summary>
  public class SellResultPanel :
    SolnemexBehaviour
  {
    [SerializeField] private Text _titleText;
    [SerializeField] private Text _currentPriceText;
    [SerializeField] private Text _okayButtonText;
    [SerializeField] private Button _okayButton;
    [SerializeField] private Button _closeButton;

    public Text titleText { get { return _titleText; } }
    public Text currentPriceText { get { return _currentPriceText; } }
    public Text okayButtonText { get { return _okayButtonText; } }
    public Button okayButton { get { return _okayButton; } }
    public Button closeButton { get { return _closeButton; } }
  }
}
