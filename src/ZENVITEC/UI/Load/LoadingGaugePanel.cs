/*
 * Drives a loading gauge that exists in both a landscape and a portrait layout, keeping the two in
 * step. Awake resets the gauge to zero. UpdateProgress01 scales each bar horizontally and writes a
 * percent label, and SetLabel writes the same caption to both layouts. Every Update slides a
 * highlight across each bar and moves it back to the left edge once it passes the filled part.
 */
using UnityEngine;

namespace ZENVITEC.UI.Load
{
    /// <summary>
    /// ロード中のゲージビュー
    /// </summary>
    public class LoadingGaugePanel : UIVariablePanel<LoadingGauge>
    {
        /// <summary>
        /// ゲージのアニメーションスピード
        /// </summary>
        private const float BAR_ANIM_SPEED = 100.0f;

        /// <summary>
        /// 起床後に呼ばれるイベント
        /// </summary>
        protected override void Awake()
        {
            // 親に始め行く
            base.Awake();

            // ゲージ 開始
            UpdateProgress01(0);
        }

        /// <summary>
        /// フレームごとに呼ばれるイベント
        /// </summary>
        protected override void Update()
        {
            // 親に始め行く
            base.Update();

            // ゲージのアニメーションを更新（横向き用）
            UpdateBarAnim(landscapePanel);

            // ゲージのアニメーションを更新（縦向き用）
            UpdateBarAnim(portraitPanel);
        }

        /// <summary>
        /// ゲージを更新
        /// </summary>
        /// <param name="value01">0 ~ 1</param>
        public virtual void UpdateProgress01(float value01)
        {
            // 進捗パーセントテキスト
            landscapePanel.progressPercent.text = CreatePercentText01(value01);

            // ゲージサイズ
            landscapePanel.barRectTransform.localScale = new Vector3(value01, landscapePanel.barRectTransform.localScale.y, landscapePanel.barRectTransform.localScale.z);
          
            // 進捗パーセントテキスト
            portraitPanel.progressPercent.text = CreatePercentText01(value01);

            // ゲージサイズ
            portraitPanel.barRectTransform.localScale = new Vector3(value01, portraitPanel.barRectTransform.localScale.y, portraitPanel.barRectTransform.localScale.z);
        }

        /// <summary>
        /// ラベルを更新
        /// </summary>
        public virtual void SetLabel(string label)
        {
            // ゲージラベル
            landscapePanel.progressText.text = label;

            // ゲージラベル
            portraitPanel.progressText.text = label;
        }

        /// <summary>
        /// ゲージのアニメーションを更新
        /// </summary>
        protected virtual void UpdateBarAnim(LoadingGauge instance)
        {
            // 移動
            instance.animRectTransform.Translate(BAR_ANIM_SPEED * Time.deltaTime, 0, 0);

            // ゲージを超えた場合
            var rect = instance.barRectTransform.rect;

            // The highlight's position is treated as measured from the bar's centre, so adding
            // half the width gives its distance from the left edge, which is compared with the
            // filled width. On a 400-wide bar at scale 0.5 the filled width is 200, so once x
            // passes 0 the highlight is moved back to -200.
            if (rect.width * instance.barRectTransform.localScale.x < instance.animRectTransform.localPosition.x + instance.barRectTransform.rect.width / 2.0f)
            {
                // 位置をマイナス
                instance.animRectTransform.localPosition = new Vector2(-(instance.barRectTransform.rect.width / 2.0f), instance.animRectTransform.localPosition.y);
            }
        }

        /// <summary>
        /// 入力した値をパーセンテージに変換し、表示するテキストを作成する
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>0 ~ 100%</returns>
        protected static string CreatePercentText01(float value)
        {
            // The value is scaled by BAR_ANIM_SPEED, which is 100, and the cast truncates toward
            // zero, so 0.427 gives 42 and "42%".
            return CreatePercentText((int)(value * BAR_ANIM_SPEED));
        }

        /// <summary>
        /// パーセントテキストを作成する
        /// </summary>
        /// <param name="percent">0〜100</param>
        /// <returns>0 ~ 100%</returns>
        protected static string CreatePercentText(int percent)
        {
            return percent + "%";
        }
    }
}
