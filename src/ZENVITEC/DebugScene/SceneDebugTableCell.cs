/*
 * A single row of a SceneDebugTable list: a button that reports clicks through SelectedEvent, a
 * text field and a highlight image.
 */
using System;
using Solnemex;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.DebugScene
{
    public class SceneDebugTableCell : SolnemexBehaviour
    {
        [SerializeField]
        private Text _textField;

        [SerializeField]
        private Button _button;

        [SerializeField]
        private Image _selectImage;

        public virtual Text textField { get { return _textField; } }

        public virtual string text
        {
            get { return textField.text; }
            set { textField.text = value; }
        }

        protected virtual Button button { get { return _button; } }
        protected virtual Image selectImage { get { return _selectImage; } }

        public virtual bool isSelecting
        {
            // The selected state has no field of its own; it is the enabled flag of selectImage.
            get { return selectImage.enabled; }
            set { selectImage.enabled = value; }
        }
        public virtual Action<SceneDebugTableCell> SelectedEvent { get; set; }
        /// <summary>
        /// SceneDebugTable sets this to the cell's loop position when it builds the list.
        /// </summary>
        public virtual int index { get; set; }

        protected virtual void Awake()
        {
            button.onClick.AddListener(OnSelected);
        }

        protected virtual void OnSelected()
        {
            // Calls whichever handler SelectedEvent holds; SceneDebugTable adds OnSelectCell while
            // building the list.
            SelectedEvent(this);
        }
    }

}
