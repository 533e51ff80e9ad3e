/*
 * Plays one looping background clip through an AudioSource taken from the owner behaviour, with
 * instant play and stop, timed fade in and fade out, and a cross-fade that swaps in a second
 * AudioSource. A single state value gates each operation. PlayBGM, FadeInBGM and StopBGM go ahead
 * only when the Changeable check of the state passes, while FadeOutBGM and CrossFadeBGM need the
 * state to be exactly Playing. Fades run as coroutines that reread currentVolume on every frame,
 * so a call to UpdateAll during a fade moves its target. UpdateVolume and UpdateIsMute, by
 * contrast, touch the source only in Playing.
 */
using System;
using System.Collections;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.Events;

namespace ZENVITEC
{
    /// <summary>
    /// アプリ全体で利用するBGMを管理
    /// </summary>
    public class BgmManager : AppManagerAbstract
    {
        /// <summary>
        /// 再生状態
        /// </summary>
        [Flags]
        public enum PlayState
        {
            Wait = 1 << 0,      //待機中
            FadeIn = 1 << 1,    //フェードイン開始
            FadeOut = 1 << 2,   //フェードアウト開始
            CrossFade = 1 << 3, //クロスフェード開始
            Playing = 1 << 4,   //再生中
            /// <summary>
            /// Changeable joins the two resting states, so a new play, fade-in or stop is refused
            /// while any fade or cross-fade is running.
            /// </summary>
            Changeable = Wait | Playing,
        }

        public BgmManager(MonoBehaviour ownerBehaviour) : base(ownerBehaviour)
        {
            // The AudioSource is fixed here at construction; CrossFadeBGMInternal later replaces
            // it with the component that it adds.
            audioSource = AppManagerAbstract.Util.FindReference<AudioSource>(ownerBehaviour);
        }

        /// <summary>
        /// A field initializer runs before the constructor body, so the starting volume is the
        /// configured bgmVolume from Environment.GameConfig.
        /// </summary>
        private float _currentVolume = Environment.GameConfig.bgmVolume;
        public BgmManager.PlayState state { get; protected set; }

        protected AudioSource audioSource { get; set; }
        /// <summary>
        /// Fade-in and fade-out keep separate timers, so the two internal coroutines that a
        /// cross-fade runs at once do not overwrite each other's progress.
        /// </summary>
        protected float fadeInTimer { get; set; }
        protected float fadeOutTimer { get; set; }

        protected float currentVolume
        {
            get { return _currentVolume; }
            set { _currentVolume = value; }
        }

        /// <summary>
        /// A volume of zero or below counts as mute, so UpdateAll(0) both zeroes the level and
        /// mutes the source.
        /// </summary>
        protected bool currentIsMute { get { return currentVolume <= 0; } }



        /// <summary>
        /// BGM再生
        /// </summary>
        /// <param name="bgmClip"></param>
        public virtual void PlayBGM(AudioClip bgmClip)
        {
            if (!PlayState.Changeable.CheckFlag(state))
            {
                return;
            }
            // The volume is set before Play, so the clip starts at the current level rather than
            // at whatever a previous fade left on the source.
            audioSource.volume = currentVolume;
            audioSource.clip = bgmClip;
            audioSource.loop = true;
            audioSource.Play();
            state = PlayState.Playing;
        }

        /// <summary>
        /// BGMフェードイン
        /// </summary>
        /// <param name="audioClip"></param>
        /// <param name="fadeDuration"></param>
        /// <returns></returns>
        public virtual Coroutine FadeInBGM(AudioClip audioClip, float fadeDuration = Environment.Sound.defaultBgmFadeTime)
        {
            return StartCoroutine(FadeInBGM(audioSource, audioClip, fadeDuration));
        }

        /// <summary>
        /// BGMフェードイン
        /// </summary>
        /// <param name="targetAudioSource"></param>
        /// <param name="audioClip"></param>
        /// <param name="fadeDuration"></param>
        /// <returns></returns>
        protected virtual IEnumerator FadeInBGM(AudioSource targetAudioSource, AudioClip audioClip, float fadeDuration)
        {
            if (!PlayState.Changeable.CheckFlag(state))
            {
                yield break;
            }
            // Setting FadeIn before the inner coroutine starts blocks other play, stop and fade
            // calls until the fade ends and the state becomes Playing.
            this.state = PlayState.FadeIn;
            yield return StartCoroutine(FadeInBGMInternal(targetAudioSource, audioClip, fadeDuration));
            state = PlayState.Playing;
        }

        /// <summary>
        /// BGMフェードイン処理
        /// </summary>
        /// <param name="targetAudioSource"></param>
        /// <param name="audioClip"></param>
        /// <param name="fadeDuration"></param>
        /// <returns></returns>
        protected virtual IEnumerator FadeInBGMInternal(AudioSource targetAudioSource, AudioClip audioClip, float fadeDuration)
        {
            // 初期設定
            targetAudioSource.clip = audioClip;
            // The volume rises linearly from zero. With currentVolume 0.8 and fadeDuration 2,
            // after 0.5 s of unscaled time the volume is 0.8 × 0.25 = 0.2.
            targetAudioSource.volume = 0.0f;
            targetAudioSource.loop = true;
            targetAudioSource.Play();
            fadeInTimer = 0.0f;
            while (fadeInTimer < fadeDuration)
            {
                // Unscaled time keeps fades moving while Time.timeScale is 0.
                this.fadeInTimer += Time.unscaledDeltaTime;
                // Clamping to fadeDuration makes the last frame land exactly on currentVolume and
                // ends the loop.
                if (fadeDuration < fadeInTimer)
                {
                    fadeInTimer = fadeDuration;
                }
                targetAudioSource.volume = currentVolume * (fadeInTimer / fadeDuration);
                // Mute is reapplied every frame, so setting the volume to 0 in the middle of a
                // fade mutes the source at once.
                targetAudioSource.mute = currentIsMute;
                yield return null;
            }
        }

        /// <summary>
        /// BGM停止
        /// </summary>
        public virtual void StopBGM()
        {
            // The stop happens only from a resting state; during a fade the call does nothing. The
            // state goes back to Wait, so a later PlayBGM or FadeInBGM is accepted.
            if (PlayState.Changeable.CheckFlag(state))
            {
                audioSource.volume = 0.0f;
                audioSource.clip = null;
                state = PlayState.Wait;
            }
        }

        /// <summary>
        /// BGMフェードアウト
        /// </summary>
        /// <param name="fadeDuration"></param>
        /// <returns></returns>
        public virtual Coroutine FadeOutBGM(float fadeDuration = Environment.Sound.defaultBgmFadeTime)
        {
            return StartCoroutine(FadeOutBGM(audioSource, fadeDuration));
        }

        /// <summary>
        /// BGMフェードアウト
        /// </summary>
        /// <param name="targetAudioSource"></param>
        /// <param name="fadeDuration"></param>
        /// <returns></returns>
        protected virtual IEnumerator FadeOutBGM(AudioSource targetAudioSource, float fadeDuration)
        {
            // Exactly Playing is required, so a fade-out cannot start from Wait or on top of
            // another fade.
            if (state != PlayState.Playing)
            {
                yield break;
            }
            this.state = PlayState.FadeOut;
            yield return StartCoroutine(FadeOutBGMInternal(targetAudioSource, fadeDuration));
            state = PlayState.Wait;
        }

        /// <summary>
        /// BGMフェードアウト
        /// </summary>
        /// <param name="targetAudioSource"></param>
        /// <param name="fadeDuration"></param>
        protected virtual IEnumerator FadeOutBGMInternal(AudioSource targetAudioSource, float fadeDuration)
        {
            fadeOutTimer = 0.0f;
            while (fadeOutTimer < fadeDuration)
            {
                fadeOutTimer += Time.unscaledDeltaTime;
                if (fadeDuration < fadeOutTimer)
                {
                    fadeOutTimer = fadeDuration;
                }
                // This mirrors the fade-in. With currentVolume 0.8 and fadeDuration 2, after 1.5 s
                // the volume is 0.8 × (1 − 0.75) = 0.2, and it reaches 0 at 2 s.
                targetAudioSource.volume = currentVolume * (1 - (fadeOutTimer / fadeDuration));
                targetAudioSource.mute = currentIsMute;
                yield return null;
            }
        }

        /// <summary>
        /// BGM切り替え
        /// </summary>
        /// <param name="newBgmClip"></param>
        /// <param name="fadeDuration"></param>
        /// <returns></returns>
        public virtual Coroutine CrossFadeBGM(AudioClip newBgmClip, float fadeDuration = Environment.Sound.defaultBgmFadeTime)
        {
            return StartCoroutine(CrossFadeBGMInternal(newBgmClip, fadeDuration));
        }

        /// <summary>
        /// BGM切り替え
        /// </summary>
        /// <param name="newBgmClip"></param>
        /// <param name="fadeDuration"></param>
        /// <returns></returns>
        protected virtual IEnumerator CrossFadeBGMInternal(AudioClip newBgmClip, float fadeDuration)
        {
            if (state != PlayState.Playing)
            {
                yield break;
            }
            this.state = PlayState.CrossFade;
            // The new source is added to the same GameObject as the current one, and both play
            // while one rises and the other falls.
            var newAudioSource = Util.AddComponent<AudioSource>(audioSource.gameObject);
            var fadeInCoroutine = StartCoroutine(FadeInBGMInternal(newAudioSource, newBgmClip, fadeDuration));
            var fadeOutCoroutine = StartCoroutine(FadeOutBGMInternal(audioSource, fadeDuration));
            // Both coroutines were started before either is awaited, so they run in parallel.
            // Waiting on both means the old source has faded fully before it is destroyed.
            yield return fadeInCoroutine;
            yield return fadeOutCoroutine;
            // 前のコンポーネンを削除
            Util.DestroyUnityObject(audioSource);
            // From here on, audioSource refers to the new component, so later stops, fades and
            // volume updates act on the new clip.
            audioSource = newAudioSource;
            state = PlayState.Playing;
        }

        /// <summary>
        /// ボリューム更新
        /// </summary>
        public virtual void UpdateVolume()
        {
            // This applies only in Playing; during a fade, the running coroutine picks up
            // currentVolume on its next frame instead.
            if (state == PlayState.Playing)
            {
                audioSource.volume = currentVolume;
            }
        }

        /// <summary>
        /// ミュート設定更新
        /// </summary>
        public virtual void UpdateIsMute()
        {
            if (state == PlayState.Playing)
            {
                audioSource.mute = currentIsMute;
            }
        }

        /// <summary>
        /// ボリューム、ミュート設定更新
        /// </summary>
        /// <param name="volume"></param>
        public virtual void UpdateAll(float volume)
        {
            // The new volume is stored first because both updates read it, and the mute flag is
            // derived from it.
            this.currentVolume = volume;
            UpdateVolume();
            UpdateIsMute();
        }
    }
}
