using Solnemex;
using UnityEngine;
using UnityEngine.UI;
using DesignScriptEditor;

namespace ZENVITEC.UI
{
    /// <summary>
    /// スキル強化で増加してくるステータスの情報.
    /// </summary>
    public class SkillStatusIncreaseValue : SolnemexBehaviour, IDesignScript
    {
        /// <summary>ステータスの名前.</summary>
        [SerializeField]
        private Text _text;
        [DesignScript("ステータスの名前", "ステータスの名前", kind = "Scrollview", index = 0, link = true)]
        public virtual Text text
        {
            set { _text = value; }
            get { return _text; }
        }

        /// <summary>取得できるパラメータ.</summary>
        [SerializeField]
        private Text _paramText;
        [DesignScript("取得できるパラメータ", "取得できるパラメータ", kind = "Scrollview", index = 1, link = true)]
        public virtual Text paramText
        {
            set { _paramText = value; }
            get { return _paramText; }
        }

        /// <summary>ローカライズ文字列(ステータス名).</summary>
        L10NString nameLocalize;

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Initialize()
        {
            // The fields are cleared so that a reused prefab does not show its placeholder text
            // before SetText runs.
            text.text = string.Empty;
            paramText.text = string.Empty;
        }

        /// <summary>
        /// テキストを設定.
        /// </summary>
        /// <param name="name">ステータス名.</param>
        /// <param name="param">パラメータ.</param>
        public void SetText(string name, string param)
        {
            // The name is passed as a localization key; when no master-data name exists the caller
            // passes the raw status key here.
            nameLocalize = SystemManager.instance.localizeManager.LocalizeString(name);
            // The label updates when the localized string changes, so the name can appear after
            // the value.
            nameLocalize.onStringChanged += () =>
            {
                text.text = nameLocalize;
            };
            // The value is set directly and not localized, so it can carry rich-text colour tags.
            paramText.text = param;
        }
    }
}
