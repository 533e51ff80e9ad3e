/*
 * Defers loading an icon sprite until it is requested, and tracks progress through LoadState.
 * LoadStandBy records the path, the target image and the icon type, and hides the spinner
 * indicator. StartLoad begins the load only from Standby. The load callback assigns the sprite,
 * hides the indicator and unloads unused assets. OnDestroy stops a load that is still running.
 */
using Solnemex;
using Solnemex.Extension.Standard;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ZENVITEC.Context;

namespace ZENVITEC.UI
{
    public class DeckMenuIconLoad : SolnemexBehaviour
    {
        /// <summary>
        /// アイコンの状態
        /// </summary>
        public enum LoadState
        {
            None,
            Standby,
            Loading,
            /// <summary>
            /// Reached only when the load callback finds the target image still present.
            /// </summary>
            Complet,
        }
        /// <summary>
        /// アイコンの種類
        /// </summary>
        public enum IconType
        {
            None,
            Magic,
            Unit
        }


        [SerializeField]
        private IndicatorView _indicator;
        /// <summary>
        /// The Image that receives the loaded sprite. Set by LoadStandBy.
        /// </summary>
        private Image _dstIconImage = null;
        /// <summary>
        /// ロードに必要な情報
        /// </summary>
        private UnityAction<Action<Sprite>, string> _loadAction = null;
        private string _iconPath = string.Empty;
        private LoadState _state = LoadState.None;
        private IconType _iconType = IconType.None;
        /// <summary>
        /// Handle returned by UtilUI for the running load. Kept so OnDestroy can stop it.
        /// </summary>
        private Coroutine _loadCR = null;
        /// <summary>
        /// ロードする準備
        /// </summary>
        /// <param name="iconPath"></param>
        /// <param name="dstImage"></param>
        public void LoadStandBy(string iconPath, Image dstImage, IconType type)
        {
            _iconPath = iconPath;
            _dstIconImage = dstImage;
            _state = LoadState.Standby;
            _iconType = type;
            // The indicator stays hidden while the icon waits in standby.
            _indicator.SetActiveIndicator(false);
            _indicator.SetRotaionFlag(false);
        }
        /// <summary>
        /// アイコンのロードを開始する
        /// </summary>
        public void StartLoad()
        {
            // Calls during Loading or after Complet are ignored, so a load starts at most once per
            // LoadStandBy.
            if (_state != LoadState.Standby) { return; }
            _indicator.SetActiveIndicator(true);
            _indicator.SetRotaionFlag(true);
            LoadTask();
            _state = LoadState.Loading;
        }
        /// <summary>
        /// ロードタスク
        /// </summary>
        private void LoadTask()
        {
            // With IconType.None no load starts, yet StartLoad still moves the state to Loading,
            // so CheckLoadStandby returns false afterwards.
            switch (_iconType)
            {
                case IconType.Magic:
                    _loadCR = UtilUI.LoadMagicIcon(
                        (dst) =>
                        {
                            // If the target image no longer exists, the state stays at Loading.
                            if (!_dstIconImage.IsNull())
                            {
                                _dstIconImage.sprite = dst;
                                _state = LoadState.Complet;
                            }
                            if (!_indicator.IsNull())
                            {
                                _indicator.SetActiveIndicator(false);
                                _indicator.SetRotaionFlag(false);
                            }
                            // Releases assets that are no longer referenced once the new sprite is
                            // in place.
                            Resources.UnloadUnusedAssets();
                        },
                        _iconPath);
                    break;
                case IconType.Unit:
                    _loadCR = UtilUI.LoadUnitIcon(
                        (dst) =>
                        {
                            if (!_dstIconImage.IsNull())
                            {
                                _dstIconImage.sprite = dst;
                                _state = LoadState.Complet;
                            }
                            if (!_indicator.IsNull())
                            {
                                _indicator.SetActiveIndicator(false);
                                _indicator.SetRotaionFlag(false);
                            }
                            Resources.UnloadUnusedAssets();
                        },
                        _iconPath);
                    break;
            }
        }
        /// <summary>
        /// ロードして良い状態か
        /// </summary>
        public bool CheckLoadStandby()
        {
            return (_state == LoadState.Standby);
        }

        private void OnDestroy()
        {
            // Stops the load so its callback does not run after this component is gone.
            if (!_loadCR.IsNull())
            {
                StopCoroutine(_loadCR);
            }
        }
    }
}
