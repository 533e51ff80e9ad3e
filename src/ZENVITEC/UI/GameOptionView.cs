/*
 * Holds the serialized references to the options panel's widgets and hands them out through
 * read-only virtual properties. The widgets form rows for BGM volume, SE volume, camera drag and
 * pinch sensitivity, auto adjust, cache clearing, reset to default, cancel and apply. Texts,
 * slider values and the auto-adjust state are written from outside, as GameOptionVariableView does
 * through currentPanel. The only logic here is the auto-adjust toggle: OnClickAutoAjastButton
 * flips isAutoAjast and raises onClickAutoAjast with the new value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Solnemex;
namespace ZENVITEC.UI
{
    public class GameOptionView : SolnemexBehaviour
    {
        [SerializeField]
        private Text _titleText;

        // BGM音量
        [SerializeField]
        private Text _bgmVolumeSliderText;

        [SerializeField]
        private Slider _bgmVolumeSlider;

        [SerializeField]
        private Text _bgmVolumeSliderMinText;

        [SerializeField]
        private Text _bgmVolumeSliderMaxText;

        // SE音量
        [SerializeField]
        private Text _seVolumeSliderText;

        [SerializeField]
        private Slider _seVolumeSlider;

        [SerializeField]
        private Text _seVolumeSliderMinText;

        [SerializeField]
        private Text _seVolumeSliderMaxText;

        // カメラドラッグ
        [SerializeField]
        private Text _cameraDragSliderText;

        [SerializeField]
        private Slider _cameraDragSlider;

        [SerializeField]
        private Text _cameraDragSliderMinText;

        [SerializeField]
        private Text _cameraDragSliderMaxText;

        // カメラピンチ
        [SerializeField]
        private Text _cameraPinchSliderText;

        [SerializeField]
        private Slider _cameraPinchSlider;

        [SerializeField]
        private Text _cameraPinchSliderMinText;

        [SerializeField]
        private Text _cameraPinchSliderMaxText;

        // 自動設定
        [SerializeField]
        private Text _isAutoAjastText;

        /// <summary>
        /// This flag is not serialized. It starts false and is either set from outside or flipped
        /// by OnClickAutoAjastButton.
        /// </summary>
        public virtual bool isAutoAjast { get; set; }

        [SerializeField]
        private Button _isAutoAjastButton;

        [SerializeField]
        private Text _isAutoAjastButtonText;

        /// <summary>
        /// Initialized here, so onClickAutoAjast is not null even when no event was set up in the
        /// inspector.
        /// </summary>
        [SerializeField]
        private OnClickAutoAjastEvent _onClickAutoAjast = new OnClickAutoAjastEvent();

        // キャッシュ
        [SerializeField]
        private Text _cacheClearText;

        [SerializeField]
        private Button _cacheClearButton;

        [SerializeField]
        private Text _cacheClearButtonText;

        // デフォルト
        [SerializeField]
        private Text _resetToDefaultText;

        [SerializeField]
        private Button _resetToDefaultButton;

        [SerializeField]
        private Text _resetToDefaultButtonText;

        // キャンセルボタン
        [SerializeField]
        private Button _cancelButton;

        // 適応ボタン
        [SerializeField]
        private Button _applyButton;

        [SerializeField]
        private Text _applyButtonText;

        public virtual Text titleText { get { return _titleText; } }

        public virtual Text bgmVolumeSliderText { get { return _bgmVolumeSliderText; } }
        /// <summary>
        /// The sliders are only exposed; GameOptionVariableView writes their values in
        /// SetConfigValues.
        /// </summary>
        public virtual Slider bgmVolumeSlider { get { return _bgmVolumeSlider; } }
        public virtual Text bgmVolumeSliderMinText { get { return _bgmVolumeSliderMinText; } }
        public virtual Text bgmVolumeSliderMaxText { get { return _bgmVolumeSliderMaxText; } }

        public virtual Text seVolumeSliderText { get { return _seVolumeSliderText; } }
        public virtual Slider seVolumeSlider { get { return _seVolumeSlider; } }
        public virtual Text seVolumeSliderMinText { get { return _seVolumeSliderMinText; } }
        public virtual Text seVolumeSliderMaxText { get { return _seVolumeSliderMaxText; } }

        public virtual Text cameraDragSliderText { get { return _cameraDragSliderText; } }
        public virtual Slider cameraDragSlider { get { return _cameraDragSlider; } }
        public virtual Text cameraDragSliderMinText { get { return _cameraDragSliderMinText; } }
        public virtual Text cameraDragSliderMaxText { get { return _cameraDragSliderMaxText; } }

        public virtual Text cameraPinchSliderText { get { return _cameraPinchSliderText; } }
        public virtual Slider cameraPinchSlider { get { return _cameraPinchSlider; } }
        public virtual Text cameraPinchSliderMinText { get { return _cameraPinchSliderMinText; } }
        public virtual Text cameraPinchSliderMaxText { get { return _cameraPinchSliderMaxText; } }

        public virtual Text isAutoAjastText { get { return _isAutoAjastText; } }
        public virtual Button isAutoAjastButton { get { return _isAutoAjastButton; } }
        /// <summary>
        /// Its text is set from outside to the On or Off string; this view never changes it.
        /// </summary>
        public virtual Text isAutoAjastButtonText { get { return _isAutoAjastButtonText; } }
        public virtual OnClickAutoAjastEvent onClickAutoAjast { get { return _onClickAutoAjast; } }
        /// <summary>
        /// Example: with isAutoAjast false, a click makes it true and invokes
        /// onClickAutoAjast(true), and a second click sends false. The flag changes before Invoke,
        /// so listeners that read isAutoAjast see the new value.
        /// </summary>
        public virtual void OnClickAutoAjastButton()
        {
            isAutoAjast = !isAutoAjast;
            onClickAutoAjast.Invoke(isAutoAjast);
        }

        public virtual Text cacheClearText { get { return _cacheClearText; } }
        /// <summary>
        /// The cache and reset rows each pair a caption, a button and the button's own label.
        /// </summary>
        public virtual Button cacheClearButton { get { return _cacheClearButton; } }
        public virtual Text cacheClearButtonText { get { return _cacheClearButtonText; } }

        public virtual Text resetToDefaultText { get { return _resetToDefaultText; } }
        public virtual Button resetToDefaultButton { get { return _resetToDefaultButton; } }
        public virtual Text resetToDefaultButtonText { get { return _resetToDefaultButtonText; } }

        public virtual Button cancelButton { get { return _cancelButton; } }

        /// <summary>
        /// Apply has a label of its own, which GameOptionVariableView refreshes on a language
        /// change; cancel has none here.
        /// </summary>
        public virtual Button applyButton { get { return _applyButton; } }
        public virtual Text applyButtonText { get { return _applyButtonText; } }




        public class OnClickEvent : UnityEvent
        {

        }

        /// <summary>
        /// Marked Serializable so the bool event can be stored with the component and set up in the
        /// inspector. Its bool argument fits handlers such as OnChangeIsUseAutoAdjust.
        /// </summary>
        [System.Serializable]
        public class OnClickAutoAjastEvent : UnityEvent<bool>
        {

        }
    }
}
