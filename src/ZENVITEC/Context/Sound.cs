/*
 * Passes background music calls on to the system BgmManager and sound effect calls on to
 * soundManager. The overloads that take a path first load an asset bundle, get the AudioSource on
 * its main asset and use that clip. Their fade and cross-fade forms run as coroutines that finish
 * only after both the load and the BGM transition have completed.
 */
using System.Collections;
using Solnemex.Extension.Standard;
using UnityEngine;
using Solnemex;

namespace ZENVITEC.Context
{
	public abstract class Sound : ContextAbstract
	{
		protected Sound(){}

		/// <summary>
		/// Read from systemManager on every access, so it always uses whichever BgmManager the
		/// system manager holds at that moment.
		/// </summary>
		protected static BgmManager bgmManager { get { return systemManager.bgmManager; } }


		public static void PlayBGM(AudioClip bgmClip)
		{
			bgmManager.PlayBGM(bgmClip);
		}

		public static Coroutine FadeInBGM(AudioClip bgmClip, float fadeDuration = Environment.Sound.defaultBgmFadeTime)
		{

			return bgmManager.FadeInBGM(bgmClip, fadeDuration );
		}
		public static Coroutine FadeOutBGM(float fadeDuration = Environment.Sound.defaultBgmFadeTime)
		{
			return bgmManager.FadeOutBGM( fadeDuration );
		}

		public static Coroutine CrossFadeBGM(AudioClip newBgmClip, float fadeDuration = Environment.Sound.defaultBgmFadeTime)
		{
			return bgmManager.CrossFadeBGM(newBgmClip, fadeDuration);
		}

		/// <summary>
		/// The load's return value is ignored, so this method returns right away and music starts
		/// only when the bundle callback runs.
		/// </summary>
		public static void PlayBGM(string resourcePath)
		{
			Load.LoadAssetBundleFromAny(bundle=>
			{
				var go = bundle.MainAsset();
				var source = Util.GetComponent<AudioSource>(go);
				bgmManager.PlayBGM(source.clip);
			},resourcePath);
		}

		public static Coroutine FadeInBGM(string resourcePath,float fadeDuration = Environment.Sound.defaultBgmFadeTime )
		{
			return StartCoroutine(FadeInBGMInternal(resourcePath, fadeDuration));
		}
		/// <summary>
		/// The clip is captured inside the load callback, and the fade starts only after the load
		/// has been yielded on.
		/// </summary>
		protected static IEnumerator FadeInBGMInternal(string resourcePath, float fadeDuration)
		{
			AudioClip clip = null;
			yield return Load.LoadAssetBundleFromAny(bundle =>
			{
				var go = bundle.MainAsset();
				var source = Util.GetComponent<AudioSource>(go);
				clip = source.clip;
			}, resourcePath);
			yield return bgmManager.FadeInBGM(clip, fadeDuration);
		}

		public static Coroutine CrossFadeBGM(string resourcePath, float fadeDuration =Environment.Sound.defaultBgmFadeTime)
		{
			return StartCoroutine(CrossFadeBGMInternal(resourcePath, fadeDuration));
		}

		protected static IEnumerator CrossFadeBGMInternal(string resourcePath, float fadeDuration)
		{
			AudioClip clip = null;
			yield return Load.LoadAssetBundleFromAny(bundle =>
			{
				var go = bundle.MainAsset();
				var source = Util.GetComponent<AudioSource>(go);
				clip = source.clip;
			}, resourcePath);
			yield return bgmManager.CrossFadeBGM(clip, fadeDuration);
		}

		public static AudioSource PlaySound(string bundleName, Vector3 playPosition, Vector3 listenerPosition, float delay)
		{
			return soundManager.PlaySound(bundleName, playPosition, listenerPosition, delay);

		}

		/// <summary>
		/// Uses the position of the current player unit in the BattleSceneManager singleton as the
		/// listener position, so this overload needs a running battle scene.
		/// </summary>
		public static AudioSource PlaySound(string bundleName, Vector3 playPosition, float delay)
		{
			return soundManager.PlaySound(bundleName, playPosition, SolnemexSingletonBehaviour<BattleSceneManager>.instance.unitControllerManager.playerUnitNow.transform.position, delay);
		}

		/// <summary>
		/// Passes true as an extra flag to soundManager and discards the returned AudioSource.
		/// </summary>
		public static void PlaySoundAsync(string bundleName, Vector3 playPosition, Vector3 listenerPosition, float delay)
		{
			soundManager.PlaySound(bundleName, playPosition, listenerPosition, delay,true);
		}

		/// <summary>
		/// For each hit, the sound plays at playPosition with the hit's position passed as the
		/// listener position, delayed by hit_sound_start. Hits with an empty sound id, and sounds
		/// that return no source, are skipped, so the array can be empty.
		/// </summary>
		public static AudioSource[] PlayHitSound(HitTestResult[] hitResults, Vector3 playPosition)
		{
			var sourceList = new System.Collections.Generic.List<AudioSource>();
			foreach (var hit in hitResults)
			{
				if (hit.collision.hit_sound_id.IsNullOrEmpty()) continue;
				var source = PlaySound(hit.collision.hit_sound_id, playPosition, hit.hitPosition, hit.collision.hit_sound_start);
				if (source.IsNull()) continue;
				sourceList.Add(source);
			}
			return sourceList.ToArray();
		}

		public static Coroutine PreLoadSound(string bundleName)
		{
			return soundManager.PreLoadSound(bundleName);
		}
	}
}
