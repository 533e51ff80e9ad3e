/*
 * Holds the controls of one treasure-box opening layout: a full-area input button, a RawImage for
 * the rendered model, and two reward panels, one for unit rewards and one for gold.
 * TreasureBoxVariablePanel holds a portrait and a landscape instance and writes to both.
 */
using UnityEngine;
using UnityEngine.UI;
using ZENVITEC.UI;
using Solnemex;
using Solnemex.Extension;
namespace ZENVITEC { namespace UI {
    public class TreasureBoxPanel : UIPanel
    {

        [SerializeField]
        Button _inputButton;

        [SerializeField]
        RawImage _rawImage;

        [SerializeField]
        TreasureBoxUIPanel _uiPanelUnit;

        [SerializeField]
        TreasureBoxUIPanel _uiPanelGold;

        // Properties
        public virtual Button inputButton
        {
            get{ return _inputButton;}protected set{ _inputButton = value;}
        }
        public virtual RawImage rawImage
        {
            get{ return _rawImage;}protected set{ _rawImage = value;}
        }
        public virtual TreasureBoxUIPanel uiPanelUnit
        {
            get{ return _uiPanelUnit;}protected set{ _uiPanelUnit = value;}
        }
        public virtual TreasureBoxUIPanel uiPanelGold
        {
            get{ return _uiPanelGold;}protected set{ _uiPanelGold = value;}
        }

        // UnityDefaultFunction
        protected override void Awake()
        {
            base.Awake();
        }
    }
}}
