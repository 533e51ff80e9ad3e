/*
 * A numeric stepper. The up and down buttons add or subtract countChangeValue from currentValue,
 * clamp the result to maxValue or minValue, and redraw stateText through showFormat. SceneDebug
 * reads value when the start button is pressed.
 */
using Solnemex;
using DesignScriptEditor;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.DebugScene
{
    /// <summary>
    /// 変更するパラメータをデバッグシーンで変えるためのUIスクリプト
    /// </summary>
    public class SceneDebugCount : SceneDebugMenuItem
    {
        public Text stateText;
        public Button upButton;
        public Button downButton;

        //値
        public float currentValue = 0;
        public float minValue = 0;
        public float maxValue = float.MaxValue;

        //デルタ値
        public float countChangeValue = 1f;

        //テキスト更新で使用するフォーマット
        public string showFormat = "{0:0}";

        //値
        public virtual float value
        {
            get { return this.currentValue; }
            set { this.currentValue = value; }
        }

        protected virtual void Awake()
        {
            this.upButton.onClick.AddListener(this.OnUpButton);
            this.downButton.onClick.AddListener(this.OnDownButton);
        }

        protected virtual void Start()
        {
            // Draws the initial or inspector-set value before any button is pressed.
            this.UpdateStateText();
        }

        //表示更新
        protected virtual void UpdateStateText()
        {
            // The default format "{0:0}" shows the value with no decimals.
            this.stateText.text = string.Format(this.showFormat, this.value);
        }

        //値アップボタン押した時の処理
        protected virtual void OnUpButton()
        {
            this.value += this.countChangeValue;
            // Only the upper bound is checked here: with a max of 3 and a step of 1, pressing up
            // at 3 gives 4, which is clamped back to 3.
            if (value > this.maxValue) { this.value = this.maxValue; }
            this.UpdateStateText();
        }

        //値ダウンボタン押した時の処理
        protected virtual void OnDownButton()
        {
            this.value -= this.countChangeValue;
            // Example: at 0 with a min of 0, pressing down gives -1, which is clamped back to 0.
            if (value < this.minValue) { this.value = this.minValue; }
            this.UpdateStateText();
        }
    }
}
