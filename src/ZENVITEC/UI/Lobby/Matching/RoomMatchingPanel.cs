#region

using Solnemex;
using Solnemex.UI;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace ZENVITEC.UI.Lobby.Matching
{
    /// <summary>
    /// Holds the serialized widgets of one orientation of the room matching panel;
    /// RoomMatchingControl fills the texts and wires the button.
    /// </summary>
    public class RoomMatchingPanel : SolnemexBehaviour
    {
        [SerializeField] private Button _cancelButton;
        [SerializeField] private Text _cancelText;

        [SerializeField] private Text _inReadyText;

        [SerializeField] private Text _waitingText;

        /// <summary>
        /// Read-only accessors expose the serialized fields so callers can use them but not replace
        /// them.
        /// </summary>
        public Button cancelButton
        {
            get { return _cancelButton; }
        }

        public Text cancelText
        {
            get { return _cancelText; }
        }

        public Text inReadyText
        {
            get { return _inReadyText; }
        }

        public Text waitingText
        {
            get { return _waitingText; }
        }
    }
}
