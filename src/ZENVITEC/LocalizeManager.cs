/*
 * Keeps a table of localized texts parsed from a downloaded JSON list and hands out shared,
 * reference-counted string objects that update when a new language is loaded. LocalizeString
 * creates or reuses one object per key and raises its count; Release or Dispose on that object
 * reaches UnloadLocalizeString through the SystemManager singleton and drops it once no holder is
 * left. After SetupLanguage parses a new table, every live object is looked up again and listeners
 * hear onStringChanged and then onLanguageChanged.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

using LitJson;

using Data;
using Solnemex;
using Solnemex.Extension.Standard;

namespace ZENVITEC {

	/// <summary>
	/// 多角文字列系データ.
	/// </summary>
	public abstract class L10NString : IDisposable {

		protected L10NString() : this(string.Empty, string.Empty) {}
		protected L10NString(string key) : this(key, string.Empty) {}
		protected L10NString(string key, string str) {
			this.l10nKey = key;
			this.localizedString = str;
		}

		private Action _onStringChanged;
		public event Action onStringChanged {
			add {
				// The handler runs once at once with the current string, so a subscriber can set
				// up its display without waiting for a change.
				value();
				_onStringChanged += value;
			}
			remove {
				_onStringChanged -= value;
			}
		}

		private string _l10nKey;
		public virtual string l10nKey {
			get {
				return _l10nKey;
			}
			protected set {
				_l10nKey = value;
			}
		}

		private string _localizedString;
		public virtual string localizedString {
			get {
				return _localizedString;
			}
			set {
				RefreshString(value);
			}
		}

		protected virtual void RefreshString(string str) {
			// An unchanged value returns early, so listeners only hear real changes.
			if (_localizedString == str) {
				return;
			}
			_localizedString = str;
			if (_onStringChanged.IsNull() == false) {
				_onStringChanged();
			}
		}

		public void Release() {
			// Returns quietly when the singleton or its localize manager is missing, so disposing
			// during shutdown does nothing.
			if (Solnemex.SolnemexSingletonBehaviour<SystemManager>.instance.IsNull()) {
				return;
			}
			LocalizeManager lm = Solnemex.SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager;
			if (lm.IsNull()) {
				return;
			}
			lm.UnloadLocalizeString(this);
		}

		public void Dispose() {
			Release();
		}

		public static implicit operator string(L10NString value) {
			return value.localizedString;
		}

	}

	/// <summary>
	/// 多角化マネージャー.
	/// </summary>
	public class LocalizeManager : AppManagerAbstract {

		public LocalizeManager(MonoBehaviour ownerBehaviour) : base(ownerBehaviour) {}

		private Action _onLanguageChanged;
		public event Action onLanguageChanged {
			add {
				_onLanguageChanged += value;
			} remove {
				_onLanguageChanged -= value;
			}
		}

		private List<L10NStringManaged> _l10nStrings = new List<L10NStringManaged>();
		protected virtual List<L10NStringManaged> l10nStrings {
			get {
				return _l10nStrings;
			}
		}

		private Text uiText;

		private Dictionary<string, string> _l10nStringTable = new Dictionary<string, string>();
		protected virtual Dictionary<string, string> l10nStringTable {
			get {
				return _l10nStringTable;
			}
		}

		private SystemLanguage _systemLanguage = SystemLanguage.Unknown;
		public virtual SystemLanguage systemLanguage {
			get {
				return _systemLanguage;
			}
			protected set {
				_systemLanguage = value;
			}
		}

		protected string Find(string key) {
			string str = l10nStringTable.TryGetValue(key);
			// Texts store line breaks as the two characters backslash and n; they are turned into
			// real newlines, and a null or empty result passes through unchanged.
			return str.IsNullOrEmpty() == false ? str.Replace("\\n", "\n") : str;
		}

		protected void Parse(string jsonText) {
			// The old table is cleared first, and the JSON must be an array of objects each having
			// id and text; a repeated id throws from Dictionary.Add and leaves the table partly
			// filled.
			l10nStringTable.Clear();
			var items = JsonMapper.ToObject<Dictionary<string, string>[]>(jsonText);
			foreach (var item in items) {
				l10nStringTable.Add(item["id"], item["text"]);
			}
		}

		public virtual void RefreshL10nString() {
			foreach (var item in l10nStrings) {
				// Unlike LocalizeString, a key missing from the new table is not replaced by the
				// key itself; the object takes whatever Find returns.
				string val = Find(item.l10nKey);
				item.localizedString = val;
			}
			if (_onLanguageChanged.IsNull() == false) {
				_onLanguageChanged();
			}
		}

		public virtual Coroutine SetupLanguage(Action dst, LangFileAddress address) {
			return StartCoroutine(SetupLanguageInternal(dst, address));
		}

		public virtual IEnumerator SetupLanguageInternal(Action dst, LangFileAddress address) {
			if (dst.IsNull()) {
				dst = () => { };
			}

			string jsonText = null;

			string uri = Environment.Path.ToCommonDirPath(address.address);

			yield return Context.Load.LoadZipTextFromRemote((string res) => jsonText = res, downloadManager, uri, Environment.Path.langTextFileName);

			// Only this empty-result path calls dst; after a successful parse the strings are
			// refreshed and the coroutine ends without calling it.
			if (jsonText.IsNullOrEmpty()) {
				dst();
				yield break;
			}

			Parse(jsonText);

			RefreshL10nString();
		}

		public virtual string LocalizeConstString(string key) {
			string str = Find(key);
			return str.IsNullOrEmpty() == false ? str : key;
		}

		public virtual string LocalizeConstStringTry(string key) {
			string str = Find(key);
			return str.IsNullOrEmpty() == false ? str : null;
		}

		public virtual L10NString LocalizeString(string key) {
			// One object is shared per key: a first request builds it with the translation or the
			// key as fallback, and each call adds one to its count, so two requests for a key need
			// two releases before it is removed.
			L10NStringManaged l10nString = l10nStrings.Find((L10NStringManaged item) => item.l10nKey == key);
			if (l10nString.IsNull()) {
				string str = Find(key);
				l10nString = new L10NStringManaged(key, str.IsNullOrEmpty() == false ? str : key);
				l10nStrings.Add(l10nString);
			}
			l10nString.refCount++;
			return l10nString;
		}

		public virtual void UnloadLocalizeString(L10NString l10nStr) {
			L10NStringManaged l10nString = l10nStr as L10NStringManaged;
			if (l10nString.IsNull()) {
				return;
			}
			// The object is removed from the list once its count falls to zero or below; later
			// lookups for the key create a new one.
			l10nString.refCount--;
			if (l10nString.refCount > 0) {
				return;
			}

			l10nStrings.RemoveAll((L10NStringManaged item) => item.l10nKey == l10nString.l10nKey);
		}

		public void BindUIText() {
			L10NString l10nString = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager.LocalizeString(string.Empty);
			// Because adding the handler calls it at once, the bound text takes the current string
			// immediately when a target is set.
			l10nString.onStringChanged += () => {
				if (uiText != null) {
					uiText.text = l10nString;
				}
			};
		}
	}

}
