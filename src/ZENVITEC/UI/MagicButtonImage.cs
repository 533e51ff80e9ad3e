/*
 * Holds the three inspector-assigned images of a magic button: a lock image, an empty image and a
 * magic image. Each one is a private serialized field behind a virtual get/set property, and
 * nothing here chooses among them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI
{
    public class MagicButtonImage : Solnemex.SolnemexBehaviour, DesignScriptEditor.IDesignScript
    {
        [SerializeField]
        private Image _lockImage;
        public virtual Image lockImage
        {
            get
            {
                return _lockImage;
            }
            set
            {
                _lockImage = value;
            }
        }

        [SerializeField]
        private Image _emptyImage;
        public virtual Image emptyImage
        {
            get
            {
                return _emptyImage;
            }
            set
            {
                _emptyImage = value;
            }
        }

        [SerializeField]
        private Image _magicImage;
        public virtual Image magicImage
        {
            get
            {
                return _magicImage;
            }
            set
            {
                _magicImage = value;
            }
        }
    }
}
