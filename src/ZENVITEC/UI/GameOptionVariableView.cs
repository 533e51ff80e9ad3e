/*
 * Drives the game options panel. It keeps a working copy of the saved game config, shows that copy
 * on a GameOptionView reached through currentPanel and writes it back only when the player
 * applies. Awake loads the localized strings, copies the saved values into the working properties
 * and pushes them to the panel. The OnChange handlers update only the working copy, except BGM
 * volume, which is also sent to the BGM manager at once. Apply saves the copy and closes the view;
 * Cancel restores the BGM to the saved volume and closes without saving.
 */
using Solnemex;
using ZENVITEC;
using UnityEngine;

namespace ZENVITEC.UI
{
    public class GameOptionVariableView : UIVariablePanel<GameOptionView>
    {
        /// <summary>
        /// Localized string objects are kept rather than plain text, so RefreshUI can read
        /// localizedString again after a language change.
        /// </summary>
        private L10NString titleText;

        // BGM音量
        private L10NString bgmVolumeSliderText;
        private L10NString bgmVolumeSliderMinText;
        private L10NString bgmVolumeSliderMaxText;

        // SE音量
        private L10NString seVolumeSliderText;
        private L10NString seVolumeSliderMinText;
        private L10NString seVolumeSliderMaxText;

        // カメラドラッグ
        private L10NString cameraDragSliderText;
        private L10NString cameraDragSliderMinText;
        private L10NString cameraDragSliderMaxText;

        // カメラピンチ
        private L10NString cameraPinchSliderText;
        private L10NString cameraPinchSliderMinText;
        private L10NString cameraPinchSliderMaxText;

        // 自動設定
        private L10NString isAutoAjastButtonTextOn;
        private L10NString isAutoAjastButtonTextOff;
        private L10NString isAutoAjastText;

        // キャッシュクリア
        private L10NString cacheClearText;
        private L10NString cacheClearButtonText;

        // リセットデフォルト
        private L10NString resetToDefaultText;
        private L10NString resetToDefaultButtonText;

        // 適応ボタン
        private L10NString applyButtonText;

        protected virtual LocalizeManager localizeManager { get { return SystemManager.instance.localizeManager; } }

        public static GameOptionVariableView Create()
        {
            // Makes the options view from the gameConfigView resource.
            return SolnemexBehaviour.Util.InstantiateUI<GameOptionVariableView>(Environment.Resource.gameConfigView, null, false);
        }

        /// <summary>
        /// Working values edited through the panel. They can differ from Environment.GameConfig
        /// until SaveConfigValues runs.
        /// </summary>
        protected virtual float bgmVolume { get; set; }
        protected virtual float seVolume { get; set; }
        protected virtual float cameraDrag { get; set; }
        protected virtual float cameraPinch { get; set; }

        protected virtual bool isAutoAjast { get; set; }

        protected override void Awake()
        {
            // The keys run from 001 to 021 in the order of the panel's rows: title, BGM, SE, drag,
            // pinch, auto adjust, cache, reset and apply.
            titleText = localizeManager.LocalizeString("UI_game_config_001");

            bgmVolumeSliderText = localizeManager.LocalizeString("UI_game_config_002");
            bgmVolumeSliderMinText = localizeManager.LocalizeString("UI_game_config_003");
            bgmVolumeSliderMaxText = localizeManager.LocalizeString("UI_game_config_004");

            seVolumeSliderText = localizeManager.LocalizeString("UI_game_config_005");
            seVolumeSliderMinText = localizeManager.LocalizeString("UI_game_config_006");
            seVolumeSliderMaxText = localizeManager.LocalizeString("UI_game_config_007");

            cameraDragSliderText = localizeManager.LocalizeString("UI_game_config_008");
            cameraDragSliderMinText = localizeManager.LocalizeString("UI_game_config_009");
            cameraDragSliderMaxText = localizeManager.LocalizeString("UI_game_config_010");

            cameraPinchSliderText = localizeManager.LocalizeString("UI_game_config_011");
            cameraPinchSliderMinText = localizeManager.LocalizeString("UI_game_config_012");
            cameraPinchSliderMaxText = localizeManager.LocalizeString("UI_game_config_013");

            isAutoAjastText = localizeManager.LocalizeString("UI_game_config_014");
            isAutoAjastButtonTextOn = localizeManager.LocalizeString("UI_game_config_015");
            isAutoAjastButtonTextOff = localizeManager.LocalizeString("UI_game_config_016");

            cacheClearText = localizeManager.LocalizeString("UI_game_config_017");
            cacheClearButtonText = localizeManager.LocalizeString("UI_game_config_018");

            resetToDefaultText = localizeManager.LocalizeString("UI_game_config_019");
            resetToDefaultButtonText = localizeManager.LocalizeString("UI_game_config_020");

            applyButtonText = localizeManager.LocalizeString("UI_game_config_021");

            // The saved config is copied into the working values first, and then those values are
            // pushed to the panel. Swapping the two steps would show the properties' initial
            // values on the sliders.
            ReloadConfigValues();
            SetConfigValues();

            // From here on, every language change refills all panel texts.
            localizeManager.onLanguageChanged += RefreshUI;
            base.Awake();
        }

        /// <summary>
        /// Rewrites every label from the stored localized strings. The auto-adjust button shows the
        /// On or Off text for the working value, not the saved one.
        /// </summary>
        protected virtual void RefreshUI()
        {
            currentPanel.titleText.text = titleText.localizedString;

            currentPanel.bgmVolumeSliderText.text = bgmVolumeSliderText.localizedString;
            currentPanel.bgmVolumeSliderMinText.text = bgmVolumeSliderMinText.localizedString;
            currentPanel.bgmVolumeSliderMaxText.text = bgmVolumeSliderMaxText.localizedString;

            currentPanel.seVolumeSliderText.text = seVolumeSliderText.localizedString;
            currentPanel.seVolumeSliderMinText.text = seVolumeSliderMinText.localizedString;
            currentPanel.seVolumeSliderMaxText.text = seVolumeSliderMaxText.localizedString;

            currentPanel.cameraDragSliderText.text = cameraDragSliderText.localizedString;
            currentPanel.cameraDragSliderMinText.text = cameraDragSliderMinText.localizedString;
            currentPanel.cameraDragSliderMaxText.text = cameraDragSliderMaxText.localizedString;

            currentPanel.cameraPinchSliderText.text = cameraPinchSliderText.localizedString;
            currentPanel.cameraPinchSliderMinText.text = cameraPinchSliderMinText.localizedString;
            currentPanel.cameraPinchSliderMaxText.text = cameraPinchSliderMaxText.localizedString;

            currentPanel.isAutoAjastText.text = isAutoAjastText.localizedString;
            currentPanel.isAutoAjastButtonText.text = isAutoAjast ? isAutoAjastButtonTextOn.localizedString : isAutoAjastButtonTextOff.localizedString;

            currentPanel.cacheClearText.text = cacheClearText.localizedString;
            currentPanel.cacheClearButtonText.text = cacheClearButtonText.localizedString;

            currentPanel.resetToDefaultText.text = resetToDefaultText.localizedString;
            currentPanel.resetToDefaultButtonText.text = resetToDefaultButtonText.localizedString;

            currentPanel.applyButtonText.text = applyButtonText.localizedString;
        }

        protected override void OnChangeOrientation(DeviceRotateType rotateType)
        {
            // After the base handling, the working values are pushed again instead of the saved
            // config, so edits not yet applied survive the rotation.
            base.OnChangeOrientation(rotateType);
            SetConfigValues();
            RefreshUI();
        }

        // 表示用更新
        protected virtual void ReloadConfigValues()
        {
            // Reads the saved config into the working values; nothing is written back here.
            bgmVolume = Environment.GameConfig.bgmVolume;
            seVolume = Environment.GameConfig.seVolume;
            cameraDrag = Environment.GameConfig.cameraDragSensitivity;
            cameraPinch = Environment.GameConfig.cameraPinchSensitivity;
            isAutoAjast = Environment.GameConfig.isUseAutoAdjust;
        }

        protected virtual void SetConfigValues()
        {
            currentPanel.bgmVolumeSlider.value = bgmVolume;
            currentPanel.seVolumeSlider.value = seVolume;
            currentPanel.cameraDragSlider.value = cameraDrag;
            currentPanel.cameraPinchSlider.value = cameraPinch;
            currentPanel.isAutoAjast = isAutoAjast;
        }

        // コンフィグ更新
        protected virtual void SaveConfigValues()
        {
            Environment.GameConfig.bgmVolume = bgmVolume;
            Environment.GameConfig.seVolume = seVolume;
            Environment.GameConfig.cameraDragSensitivity = cameraDrag;
            Environment.GameConfig.cameraPinchSensitivity = cameraPinch;
            Environment.GameConfig.isUseAutoAdjust = isAutoAjast;
            // The five config fields are assigned before SaveConfig is called, so the save
            // includes them.
            Environment.GameConfig.SaveConfig();
        }



        public virtual void OnChangeBgmVolume(float value)
        {
            bgmVolume = value;
            // Example: dragging the BGM slider to 0.3 sets the working value and plays the BGM at
            // 0.3 at once. The saved config keeps its old value until Apply.
            SystemManager.instance.bgmManager.UpdateAll(bgmVolume); // BGMはリアルタイムでテスト再生
        }

        /// <summary>
        /// SE, drag and pinch changes stay in the working values only, with no live effect until
        /// Apply.
        /// </summary>
        public virtual void OnChangeSeVolume(float value)
        {
            seVolume = value;
        }

        public virtual void OnChangeCameraDragSensitivity(float value)
        {
            cameraDrag = value;
        }

        public virtual void OnChangeCameraPinchSensitivity(float value)
        {
            cameraPinch = value;
        }

        public virtual void OnChangeIsUseAutoAdjust(bool value)
        {
            isAutoAjast = value;
            // The button label follows the new value right away.
            currentPanel.isAutoAjastButtonText.text = isAutoAjast ? isAutoAjastButtonTextOn.localizedString : isAutoAjastButtonTextOff.localizedString;
        }

        public virtual void OnClickDefault()
        {
            // デフォルドの状態を読み込み、反映
            bgmVolume = Environment.GameConfig.defaultBgmVolume;
            seVolume = Environment.GameConfig.defaultSeVolume;
            cameraDrag = Environment.GameConfig.defaultCameraDragSensitivity;
            cameraPinch = Environment.GameConfig.defaultCameraPinchSensitivity;
            isAutoAjast = Environment.GameConfig.defaultIsUseAutoAdjust;

            // Defaults reach the panel but are not saved, so pressing Cancel after this keeps the
            // old config.
            SetConfigValues();
        }

        public virtual void OnClearCache()
        {
            // Unity's Caching.CleanCache empties the cache of downloaded AssetBundles. This takes
            // effect at once and does not wait for Apply.
            Caching.CleanCache();
        }

        public virtual void OnClickCancel()
        {
            // BGM is reset to the saved volume because OnChangeBgmVolume may have changed the
            // volume of what is playing.
            SystemManager.instance.bgmManager.UpdateAll(Environment.GameConfig.bgmVolume); // BGMは現在の保存値で復帰する
            SolnemexBehaviour.Util.DestroyGameObject(this, null);
        }

        public virtual void OnClickApply()
        {
            SaveConfigValues();
            // After saving, the BGM manager gets the applied volume, which now equals the saved
            // one.
            SystemManager.instance.bgmManager.UpdateAll(bgmVolume);
            SolnemexBehaviour.Util.DestroyGameObject(this, null);
        }
    }
}
