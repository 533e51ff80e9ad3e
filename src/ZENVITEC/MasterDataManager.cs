/*
 * Compares the master data version on the server with the one held in memory, and when they differ
 * downloads the zipped master data, parses it and stores the new version. The version text is
 * fetched first, then CheckRequireUpdate decides whether InitializeInternal needs to download at
 * all.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;

using Solnemex;
using Solnemex.Extension.Standard;
using static ZENVITEC.Environment;

namespace ZENVITEC {

	/// <summary>
	/// マスターデータ管理.
	/// </summary>
	public class MasterDataManager : Data.Master {

		public MasterDataManager(MonoBehaviour ownerBehaviour) : base(ownerBehaviour) {}

		private string _masterDataVersion = string.Empty;
		public virtual string masterDataVersion {
			get {
				return _masterDataVersion;
			}
			protected set {
				_masterDataVersion = value;
			}
		}

		protected virtual Coroutine GetRemoteMasterVersion(Action<string> dst) {
			return StartCoroutine(GetRemoteMasterVersionInternal(dst));
		}

		protected virtual IEnumerator GetRemoteMasterVersionInternal(Action<string> dst) {
			if (dst.IsNull()) {
				dst = (res) => { };
			}

			string versionText = string.Empty;
			yield return Context.Load.LoadTextFromRemote((res) => versionText = res, Path.masterVersionFilePath, Encoding.UTF8);

			dst(versionText);
		}

		public virtual Coroutine CheckRequireUpdate(Action<bool, string> dst) {
			return StartCoroutine(CheckRequireUpdateInternal(dst));
		}

		protected virtual IEnumerator CheckRequireUpdateInternal(Action<bool, string> dst) {
			if (dst.IsNull()) {
				dst = (res, ver) => { };
			}

			string versionText = string.Empty;

			yield return GetRemoteMasterVersion((res) => versionText = res);

			// An empty or missing remote version is treated as no update needed, reported with an
			// empty version.
			if (versionText.IsNullOrEmpty()) {
				dst(false, string.Empty);
				yield break;
			}

			// Any difference counts, not only a newer version; the first check always differs
			// because the stored version starts empty.
			dst(masterDataVersion != versionText, versionText);
		}

		public virtual Coroutine Initialize(Action<bool> dst = null) {
			return StartCoroutine(InitializeInternal(dst));
		}

		protected virtual IEnumerator InitializeInternal(Action<bool> dst) {
			if (dst.IsNull()) {
				dst = (res) => { };
			}

			bool isRequireUpdate = false;
			string remoteVersion = string.Empty;

			yield return CheckRequireUpdate((res, ver) => {
				isRequireUpdate = res;
				remoteVersion = ver;
			});

			// When no update is needed the coroutine ends without calling dst.
			if (isRequireUpdate == false) {
				yield break;
			}

			string jsonText = string.Empty;

			yield return Context.Load.LoadZipTextFromRemote((res) => jsonText = res, downloadManager, Path.masterDataZipFilePath, Path.masterDataFileName);

			if (jsonText.IsNullOrEmpty()) {
				dst(false);
				yield break;
			}

			try {
				Parse(jsonText, false);
			} catch (Exception exc) {
				// A parse failure reports false and keeps the old version, so the next check still
				// sees a difference and downloads again.
				dst(false);
				yield break;
			}

			// The version is stored only after a successful parse, so it always matches data that
			// was actually loaded.
			masterDataVersion = remoteVersion;

			dst(true);
		}

	}

}
