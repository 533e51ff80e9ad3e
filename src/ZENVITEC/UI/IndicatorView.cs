/*
 * Spins a loading indicator by rotating a RectTransform every frame, with setters to show or hide
 * the indicator object and to pause or resume the spin.
 */
using UnityEngine;
using UnityEngine.UI;
namespace ZENVITEC.UI {
    public class IndicatorView : MonoBehaviour {

        #region フィールドパラメータ
        //アニメーターGameObject
        [SerializeField]
        private GameObject _indicatorObj;
        //アニメーター用　Transform
        [SerializeField]
        private RectTransform _indicatorRectTransForm;
        //回転の値
        [SerializeField]
        private float _rotationAngle = 0;
        /// <summary>
        /// Awake sets this true, so the spin starts as soon as the object wakes. rotationAngle is
        /// applied in degrees about z once per frame, not per second, so at 60 fps an angle of 5
        /// turns 300 degrees a second.
        /// </summary>
        private bool canRotation;
        //フィールドパラメータ終わり
        #endregion

        #region - [インターナルメソッド] -
        //フィールドパラメータのゲッター/セッター
        //アニメーターのゲームオブジェクト
        public GameObject indicatorObj { get { return _indicatorObj; } }
        //アニメーター用Transform
        public RectTransform indicatorRectTransForm { get { return _indicatorRectTransForm; } }
        //回転の値
        public float rotationAngle { get { return _rotationAngle; } set { _rotationAngle = value; } }
        //フィールドパラメータのゲッター/セッター終わり

        //起床直後に呼び出されるメソッド
        private void Awake() {
            //回転機能の有効か
            canRotation = true;
        }

        //フレーム毎に呼び出される
        private void Update() {
            //回転中か
            if (canRotation) {
                //指定した方向に回転
                indicatorRectTransForm.Rotate(0, 0, rotationAngle);
            }
        }

        //アニメーターの実行フラグ
        public void SetActiveIndicator(bool value) {
            indicatorObj.SetActive(value);
        }

        //アニメーター回転しているかのフラグ
        public void SetRotaionFlag(bool value) {
            canRotation = value;
        }
        #endregion
    }
}
