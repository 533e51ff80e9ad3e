/*
 * Holds the toggle button and the two images that ControllerPad shows or hides to mark whether the
 * player's move AI is on; it has no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Solnemex.Extension.Standard;
using ZENVITEC.Unit;
using ZENVITEC.Context;

namespace ZENVITEC.UI.Battle
{
    public class SwitchMoveAI : Solnemex.SolnemexBehaviour
    {
        [SerializeField] private Button _button;
        [SerializeField] private Image _enableImage;
        [SerializeField] private Image _disableImage;

        public Button button => _button;
        public Image enableImage => _enableImage;
        public Image disableImage => _disableImage;
    }
}
