/*
 * Carries touch, drag and flick data and shows a press effect that fades and grows over
 * Environment.TouchEffect.Duration. TouchInfo stores the start, previous and current positions, a
 * start time and an id. DragInfo and FlickInfo add their own start points and derived vectors, and
 * both sort a vector into four directions through the shared CalcDir. Each frame, TouchEffect
 * first looks for a new mouse or touch press and then advances the animation; a press resets the
 * timer and moves the one image to the press point. TouchEffectCtrl creates the effect prefab
 * under a given parent and keeps the instance.
 */
using UnityEngine;
using UnityEngine.UI;
using Solnemex;

using Data;
using Solnemex.Extension.Standard;

namespace ZENVITEC
{
	/// <summary>
	/// ドラッグ情報.
	/// </summary>
	public class TouchInfo
	{
		/// <summary>
		/// Up starts at 0 and the rest count up in order; CalcDir returns None when a vector cannot
		/// be placed in any of the four directions.
		/// </summary>
		public enum Dir4
		{
			Up = 0,
			Down,
			Left,
			Right,
			None,
		}

		/// <summary>
		/// Values are stored as given. The setters are protected, so only this class and its
		/// subclasses can change them afterwards.
		/// </summary>
		public TouchInfo(Vector3 touchStartPositon, Vector3 prevPosition, Vector3 currentPositon, float touchTime, int touchId)
		{
			this.touchStartPositon = touchStartPositon;
			this.prevPosition = prevPosition;
			this.currentPositon = currentPositon;
			this.touchTime = touchTime;
			this.touchId = touchId;
		}

		/// <summary>
		/// 方向計算.
		/// </summary>
		/// <param name="dir"></param>
		/// <returns></returns>
		protected Dir4 CalcDir(Vector3 dir)
		{
			// 確定できない場合
			if(dir.x == 0 && dir.y == 0)
				return Dir4.None;

			// Exact diagonals go to Up or Down, because these two checks use >= and <= and come
			// first. For example, (3,3) gives Up and (3,-3) gives Down. Right and Left need |x|
			// strictly greater than |y|. The final None is reached only when every comparison
			// fails, as with a NaN component.
			if(dir.y >= Mathf.Abs(dir.x))
				return Dir4.Up;
			if(dir.y <= -Mathf.Abs(dir.x))
				return Dir4.Down;
			if(dir.x > Mathf.Abs(dir.y))
				return Dir4.Right;
			if(dir.x < -Mathf.Abs(dir.y))
				return Dir4.Left;


			// 確定できない場合
			return Dir4.None;
		}

		/// <summary>
		/// タッチが開始された時の座標.
		/// </summary>
		/// <value>Touch down position.</value>
		public Vector3 touchStartPositon { get; protected set; }

		/// <summary>
		/// 直前の座標
		/// </summary>
		public Vector3 prevPosition { get; protected set; }

		/// <summary>
		/// 現在の座標.
		/// </summary>
		/// <value>Current position.</value>
		public Vector3 currentPositon { get; protected set; }

		/// <summary>
		/// 始まった時刻(ms).
		/// </summary>
		/// <value>Touch start time.</value>
		public float touchTime { get; protected set; }

		/// <summary>
		/// タッチID.
		/// </summary>
		public int touchId { get; protected set; }

		/// <summary>
		/// 開始位置を基準にしたタッチ中の移動方向ベクトル.
		/// </summary>
		/// <value>Touch move vector.</value>
		public Vector3 touchDirection { get { return touchStartPositon - currentPositon; } }

		/// <summary>
		/// 開始位置を基準にしたタッチ中の移動距離.
		/// </summary>
		/// <value>Touch distance.</value>
		public float touchDistance { get { return touchDirection.magnitude; } }
	}
	/// <summary>
	/// dragDirection and dragDirection4 use current minus dragStartPosition, so they point the way
	/// the finger moved. touchDirection in TouchInfo is start minus current, which points the
	/// opposite way.
	/// </summary>
	public class DragInfo : TouchInfo
	{
		public DragInfo(Vector3 touchStartPositon, Vector3 prevPosition, Vector3 currentPositon, float touchTime, int touchId,
						Vector3 dragStartPosition, float dragTime)
			: base(touchStartPositon, prevPosition, currentPositon, touchTime, touchId)
		{
			this.dragStartPosition = dragStartPosition;
			this.dragTime = dragTime;
		}

		/// <summary>
		/// ドラッグが開始された時の座標.
		/// </summary>
		/// <value>Touch down position.</value>
		public Vector3 dragStartPosition { get; protected set; }

		/// <summary>
		/// ドラッグ中の経過時間(ms).
		/// </summary>
		/// <value>Touch start time.</value>
		public float dragTime { get; protected set; }

		/// <summary>
		/// 前フレームからの移動距離.
		/// </summary>
		public Vector3 delta { get { return currentPositon - prevPosition; } }

		/// <summary>
		/// ドラッグ開始位置基準でのドラッグ主軸移動量.
		/// </summary>
		/// <value>Flick move vector.</value>
		public Vector3 dragDirection { get { return currentPositon - dragStartPosition; } }

		/// <summary>
		/// ドラッグした方向を、四方向で取る.
		/// 4方向で出力する為、若干の数値ブレを許容している.
		/// </summary>
		public Dir4 dragDirection4 { get { return CalcDir(currentPositon - dragStartPosition); } }

		/// <summary>
		/// ドラッグ開始位置基準でのドラッグ主軸移動距離.
		/// </summary>
		/// <value>Flick distance.</value>
		public float dragDistance { get { return dragDirection.magnitude; } }
	}
	/// <summary>
	/// フリック情報.
	/// </summary>
	public class FlickInfo : TouchInfo
	{
		/// <summary>
		/// flickDirection is start minus current, so flickDirection4 names the reverse of the
		/// movement. For example, start (0,0) and current (10,2) give (-10,-2), which is Left.
		/// averageSpeed divides by flickTime, so a flickTime of 0 gives an infinite or NaN result
		/// under float rules.
		/// </summary>
		public FlickInfo(Vector3 touchStartPositon, Vector3 prevPosition, Vector3 currentPositon, float touchTime, int touchId,
						 Vector3 flickStartPositon, float currentSpeed, float flickTime)
			: base(touchStartPositon, prevPosition, currentPositon, touchTime, touchId)
		{
			this.flickStartPositon = flickStartPositon;
			this.currentSpeed = currentSpeed;
			this.flickTime = flickTime;
		}

		/// <summary>
		/// クイック開始起点.
		/// </summary>
		public Vector3 flickStartPositon { get; protected set; }

		/// <summary>
		/// 現在のフリック速度.
		/// </summary>
		public float currentSpeed { get; protected set; }

		/// <summary>
		/// フリックした時刻（ms）.
		/// </summary>
		public float flickTime { get; protected set; }

		/// <summary>
		/// フリック開始位置基準でのフリック主軸移動量.
		/// </summary>
		public Vector3 flickDirection { get { return flickStartPositon - currentPositon; } }

		/// <summary>
		/// フリックした方向を、四方向で取る.
		/// 4方向で出力する為、若干の数値ブレを許容している.
		/// </summary>
		public Dir4 flickDirection4 { get { return CalcDir(flickDirection); } }

		/// <summary>
		/// フリック開始位置基準でのフリック主軸移動距離.
		/// </summary>
		/// <value>Flick distance.</value>
		public float flickDistance { get { return flickDirection.magnitude; } }

		/// <summary>
		/// 平均速度.
		/// </summary>
		public float averageSpeed { get { return flickDistance / flickTime; } }
	}

    /// <summary>
    /// タッチされている間エフェクトを出す.
    /// </summary>
    [RequireComponent(typeof(RectTransform), typeof(Image))]
	public class TouchEffect : Solnemex.SolnemexBehaviour
	{
		/// <summary>
		/// 計時.
		/// </summary>
		protected float timer { get; set; }
		/*=============
		 * 
		 * UnityMethod
		 * 
		 ==============*/
		// Use this for initialization
		protected virtual void Awake()
		{
			// The image stays hidden until the first press, so nothing shows at startup.
			effectImage.enabled = false;
		}

		// Update is called once per frame
		protected virtual void Update()
		{
			// Detection runs before the update. A press in this frame sets timer to 0, and
			// UpdateEffect then adds this frame's delta, so the new effect is drawn in the same
			// frame.
			DetectTouch();
			UpdateEffect();
		}

        /// <summary>
        /// タッチ情報を検知.
        /// </summary>
		protected virtual void DetectTouch()
        {
            // A mouse press and a touch that begins in the same frame both call CreateTouchEffect.
            // The touch runs second, so its position is the one that stays.
            if (Input.GetMouseButtonDown(0))
            {
                CreateTouchEffect(Input.mousePosition);
            }

            foreach(Touch touch in Input.touches)
            {
                // 押されたタイミングだけ処理する
                if (touch.phase != TouchPhase.Began) continue;

                // Only the first touch that began this frame is used, and break skips the rest.
                // There is a single effect image, so it can show only one position.
                CreateTouchEffect(touch.position);
                break;
            }
        }

		/// <summary>
		/// エフェクト更新.
		/// </summary>
		protected virtual void UpdateEffect()
		{
			// While the image is hidden the timer does not advance, and nothing else is done.
			if (!effectImage.enabled) return;

            // 経過時間とフェードの割合を計算
			timer += Time.unscaledDeltaTime;
			// Once timer reaches Duration the image is hidden. A Duration of zero or less hides it
			// on the first update.
			if (Environment.TouchEffect.Duration <= timer)
			{
				effectImage.enabled = false;
				return;
			}

            // timeRate runs from 0 to 1, so alpha falls from 1.0 to 0.15 and scale grows from 0.55
            // to 1.75. At timeRate 0.5, alpha is 0.575 and scale is 1.15. Unscaled time keeps the
            // effect running while Time.timeScale is 0.
            float timeRate = timer / Environment.TouchEffect.Duration;
            float fadeRate = (-0.85f * timeRate + 1.0f);

            // 色反映
            effectImage.color = new Color(1.0f, 1.0f, 1.0f, fadeRate);

            // スケール変更
            float scale = (1.2f * timeRate + 0.55f);
            effectTra.localScale = new Vector3(scale, scale, 1.0f);
        }

        /// <summary>
        /// The point is converted from world space into the parent's local space and used as
        /// anchoredPosition. The object is then made the parent's last child, so it draws after its
        /// siblings.
        /// </summary>
        public virtual void CreateTouchEffect(Vector3 touchStartPositon)
        {
            timer = 0.0f;
            effectImage.enabled = true;
            Vector3 pos = effectTra.parent.InverseTransformPoint(touchStartPositon);
            effectTra.anchoredPosition = pos;

            // 一番下にする
            effectTra.SetSiblingIndex(effectTra.parent.childCount - 1);
        }

		/*===========
		 * 
		 * メンバ変数
		 * 
		 =============*/
		protected RectTransform effectTra
		{
			// The RectTransform is looked up on first use and cached. It is fetched again whenever
			// the cached value tests as null, for example after the component is destroyed.
			get
			{
				if (_effectTra.IsNull())
				{
					_effectTra = Util.GetComponent<RectTransform>(this);
				}
				return _effectTra;
			}
		}
		private RectTransform _effectTra;

		/// <summary>
		/// This lazy cache works the same way for the Image that is shown, tinted and hidden.
		/// </summary>
		protected Image effectImage
		{
			get
			{
				if (_effectImage.IsNull())
				{
					_effectImage = Util.GetComponent<Image>(this);
				}
				return _effectImage;
			}
		}
		private Image _effectImage;
	}

	/// <summary>
	/// タッチエフェクトコントロール.
	/// </summary>
	public class TouchEffectCtrl
    {
        /// <summary>
        /// Creates the Environment.Resource.TouchEffect prefab under parent through the
        /// UtilAbstract singleton. Util reads UtilAbstract.instance on every access, so that
        /// instance must already exist when this is constructed.
        /// </summary>
        public TouchEffectCtrl(Transform parent)
        {
            effect = Util.InstantiateUI<TouchEffect>(Environment.Resource.TouchEffect, parent);
        }

        /// <summary>
        /// ユーティリティ.
        /// </summary>
        protected UtilAbstract Util { get { return UtilAbstract.instance; } }

        /// <summary>
        /// エフェクトコントローラ.
        /// </summary>
        protected TouchEffect effect { get; set; }
    }
}
