namespace ZENVITEC.UI
{

	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	using Solnemex;
	using Solnemex.Extension.Standard;
	using Solnemex.Extension;
	using Solnemex.Task;
	using Solnemex.Tween.Value;

	// アニメーション機能を管理するクラス
	public class AnimationManager : SolnemexBehaviour
	{
		private static class Constant
		{
			/// <summary>プッシュアニメーションの実行時間</summary>
			public const float pushAnimationDuration = 0.2f;

			/// <summary>フェードの実行時間</summary>
			public const float fadeInOutDuration = 0.2f;

			/// <summary>スケーリングアニメーションの実行時間</summary>
			public const float scaleInOutAnimationDuration = 0.2f;
		}

		//----------------------------------------
		// public プロパティメソッド
		//----------------------------------------

		// AnimationManagerのインスタンス
		private static AnimationManager _instance;

		// コンストラクタ
		private AnimationManager()
		{
		}

		// AnimationManagerのインスタンスを取得する
		public static AnimationManager instance
			{
				// Created on first access. Any later access returns the same component for as long
				// as it is not destroyed.
				get
				{
					// IsNull is used rather than a plain null test, so a destroyed instance also
					// leads to a new GameObject and manager.
					if (_instance.IsNull())
					{
						// The GameObject is named after the class, which makes the created manager
						// easy to find in the hierarchy.
						var gameObject = Util.CreateGameObject(typeof(AnimationManager).Name);
						_instance = Util.AddComponent<AnimationManager>(gameObject);
					}
					return _instance;
				}
			}

		/// <summary>
		/// Waits on a left push frame by frame and destroys the task once it reports finished. If
		/// the push cannot be built, the task is null, the loop is skipped and nothing waits.
		/// </summary>
		public virtual IEnumerator PushAnimationLeftCoroutine(RectTransform outRectTransform, RectTransform inRectTransform)
			{
				// Always slides left; there is no direction parameter on this wrapper.
				var task = this.PushAnimationLeft(outRectTransform, inRectTransform);
				// The null check comes first, so a failed setup ends the coroutine at once instead
				// of throwing on isFinish.
				while (!task.IsNull() && !task.isFinish)
				{
					yield return null;
				}

				// The task is a component, so it is removed here after finishing and does not pile
				// up on the panel across repeated pushes.
				Util.DestroyUnityObject(task);
			}

		//--------------------------------------------------
		// プッシュアニメーション
		// out と in を 持つUIわける時に使えるアニメーション。即ち画面で見られるUIはその二つだけ
		//--------------------------------------------------

		/// <summary>アニメーションを行う</summary>
		/// <param name="outRectTransform">プッシュアウトアニメーションを行うUIのRectTransform</param>
		/// <param name="inRectTransform">プッシュインアニメーションを行うUIのRectTransform</param>
		/// <param name="direction">アニメーションのスライド方向</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract PushAnimation(RectTransform outRectTransform, RectTransform inRectTransform, AnimationDirection direction)
		{
			// Stays null for any direction outside the four cases, and null is returned to the
			// caller.
			TaskAbstract task = null;
			switch (direction)
			{
				case AnimationDirection.Left:
				task = this.PushAnimationLeft(outRectTransform, inRectTransform);
				break;
				case AnimationDirection.Right:
				task = this.PushAnimationRight(outRectTransform, inRectTransform);
				break;
				case AnimationDirection.Top:
				task = this.PushAnimationTop(outRectTransform, inRectTransform);
				break;
				case AnimationDirection.Bottom:
				task = this.PushAnimationBottom(outRectTransform, inRectTransform);
				break;
			}

			return task;
		}

		/// <summary>左方向にスライドするプッシュアニメーションを行う</summary>
		/// <param name="outRectTransform">プッシュアウトアニメーションを行うUIのRectTransform</param>
		/// <param name="inRectTransform">プッシュインアニメーションを行うUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		protected virtual TaskAbstract PushAnimationLeft(RectTransform outRectTransform, RectTransform inRectTransform)
		{
			// プッシュインとプッシュアウトのUI親はどちらかが同じコンポーネントにならないと並列処理の基礎にするRectTransformを取得できないので
			// null をはじく
			RectTransform rectTransform = null;
			// The ParallelTask is hosted on one of the two panels themselves, and only a panel
			// that has a parent qualifies. The out panel is checked last, so it wins when both
			// have parents.
			if (!inRectTransform.parent.IsNull())
			{
				rectTransform = inRectTransform;
			}
			if (!outRectTransform.parent.IsNull())
			{
				rectTransform = outRectTransform;
			}
			// Neither panel has a parent, so there is no host for the ParallelTask and the push is
			// not started.
			if(rectTransform.IsNull())
			{
				return null;
			}

			// 非同期タスク作成
			var parallelTask = Util.AddComponent<ParallelTask>(rectTransform);

			// Pushさせるオブジェクトの処理を作成
			var inTask = this.SlideInAnimationLeft(inRectTransform);
			// The in slide needs a parent to measure, so it yields null when the in panel has
			// none.
			if(inTask.IsNull())
			{
				return null;
			}
			parallelTask.AddTask(inTask);

			// Push退避させるオブジェクトの処理を作成
			var outTask = this.SlideOutAnimationLeft(outRectTransform);
			if(outTask.IsNull())
			{
				return null;
			}
			parallelTask.AddTask(outTask);

			// 返却
			return parallelTask;
		}

		/// <summary>右方向にスライドするプッシュアニメーションを行う</summary>
		/// <param name="outRectTransform">プッシュアウトアニメーションを行うUIのRectTransform</param>
		/// <param name="inRectTransform">プッシュインアニメーションを行うUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		protected virtual TaskAbstract PushAnimationRight(RectTransform outRectTransform, RectTransform inRectTransform)
		{
			// プッシュインとプッシュアウトのUI親はどちらかが同じコンポーネントにならないと並列処理の基礎にするRectTransformを取得できないので
			// null をはじく
			RectTransform rectTransform = null;
			// Same host selection as the left push: the out panel is preferred when both have
			// parents.
			if (!inRectTransform.parent.IsNull())
			{
				rectTransform = inRectTransform;
			}
			if (!outRectTransform.parent.IsNull())
			{
				rectTransform = outRectTransform;
			}
			if(rectTransform.IsNull())
			{
				return null;
			}

			// 非同期タスク作成
			var parallelTask = Util.AddComponent<ParallelTask>(rectTransform);

			// Pushさせるオブジェクトの処理を作成
			var inTask = this.SlideInAnimationRight(inRectTransform);
			if(inTask.IsNull())
			{
				return null;
			}
			parallelTask.AddTask(inTask);

			// Push退避させるオブジェクトの処理を作成
			var outTask = this.SlideOutAnimationRight(outRectTransform);
			if(outTask.IsNull())
			{
				return null;
			}
			parallelTask.AddTask(outTask);

			// 返却
			return parallelTask;
		}

		/// <summary>上方向にスライドするプッシュアニメーションを行う</summary>
		/// <param name="outRectTransform">プッシュアウトアニメーションを行うUIのRectTransform</param>
		/// <param name="inRectTransform">プッシュインアニメーションを行うUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		protected virtual TaskAbstract PushAnimationTop(RectTransform outRectTransform, RectTransform inRectTransform)
		{
			// プッシュインとプッシュアウトのUI親はどちらかが同じコンポーネントにならないと並列処理の基礎にするRectTransformを取得できないので
			// null をはじく
			RectTransform rectTransform = null;
			// Same host selection as the left push, using the vertical slides below.
			if (!inRectTransform.parent.IsNull())
			{
				rectTransform = inRectTransform;
			}
			if (!outRectTransform.parent.IsNull())
			{
				rectTransform = outRectTransform;
			}
			if(rectTransform.IsNull())
			{
				return null;
			}

			// 非同期タスク作成
			var parallelTask = Util.AddComponent<ParallelTask>(rectTransform);

			// Pushさせるオブジェクトの処理を作成
			var inTask = this.SlideInAnimationTop(inRectTransform);
			if(inTask.IsNull())
			{
				return null;
			}
			parallelTask.AddTask(inTask);

			// Push退避させるオブジェクトの処理を作成
			var outTask = this.SlideOutAnimationTop(outRectTransform);
			if(outTask.IsNull())
			{
				return null;
			}
			parallelTask.AddTask(outTask);

			// 返却
			return parallelTask;
		}

		/// <summary>下方向にスライドするプッシュアニメーションを行う</summary>
		/// <param name="outRectTransform">プッシュアウトアニメーションを行うUIのRectTransform</param>
		/// <param name="inRectTransform">プッシュインアニメーションを行うUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		protected virtual TaskAbstract PushAnimationBottom(RectTransform outRectTransform, RectTransform inRectTransform)
		{
			// プッシュインとプッシュアウトのUI親はどちらかが同じコンポーネントにならないと並列処理の基礎にするRectTransformを取得できないので
			// null をはじく
			RectTransform rectTransform = null;
			// Same host selection as the left push, using the vertical slides below.
			if (!inRectTransform.parent.IsNull())
			{
				rectTransform = inRectTransform;
			}
			if (!outRectTransform.parent.IsNull())
			{
				rectTransform = outRectTransform;
			}
			if(rectTransform.IsNull())
			{
				return null;
			}

			// 非同期タスク作成
			var parallelTask = Util.AddComponent<ParallelTask>(rectTransform);

			// Pushさせるオブジェクトの処理を作成
			var inTask = this.SlideInAnimationBottom(inRectTransform);
			if(inTask.IsNull())
			{
				return null;
			}
			parallelTask.AddTask(inTask);

			// Push退避させるオブジェクトの処理を作成
			var outTask = this.SlideOutAnimationBottom(outRectTransform);
			if(outTask.IsNull())
			{
				return null;
			}
			parallelTask.AddTask(outTask);

			// 返却
			return parallelTask;
		}


		//--------------------------------------------------
		// スライドイン
		//--------------------------------------------------

		/// <summary>スライドインアニメーションを行う</summary>
		/// <param name="slideRectTransform">アニメーションを行うUIのRectTransform</param>
		/// <param name="direction">アニメーションのスライド方向</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator SlideInAnimationCoroutine(RectTransform slideRectTransform, AnimationDirection direction)
			{
				// Any direction other than the four handled ones gives a null task, and the
				// coroutine then returns without waiting.
				var task = this.SlideInAnimation(slideRectTransform, direction);
				while (!task.IsNull() && !task.isFinish)
				{
					yield return null;
				}

				// Destroys the tween component after it finishes so repeated slides do not leave
				// tweens on the panel.
				Util.DestroyUnityObject(task);
			}

		/// <summary>スライドインアニメーションを行う</summary>
		/// <param name="slideRectTransform">アニメーションを行うUIのRectTransform</param>
		/// <param name="direction">アニメーションのスライド方向</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract SlideInAnimation(RectTransform slideRectTransform, AnimationDirection direction)
		{
			TaskAbstract task = null;
			switch (direction)
			{
				case AnimationDirection.Left:
				task = this.SlideInAnimationLeft(slideRectTransform);
				break;
				case AnimationDirection.Right:
				task = this.SlideInAnimationRight(slideRectTransform);
				break;
				case AnimationDirection.Top:
				task = this.SlideInAnimationTop(slideRectTransform);
				break;
				case AnimationDirection.Bottom:
				task = this.SlideInAnimationBottom(slideRectTransform);
				break;
			}

			return task;
		}

		/// <summary>左方向にスライドするスライドインアニメーションを行う</summary>
		/// <param name="slideRectTransform">アニメーションを行うUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		protected virtual TaskAbstract SlideInAnimationLeft(RectTransform slideRectTransform)
		{
			// The travel distance is the parent's size, so a panel without a parent cannot slide
			// and null is returned.
			if(slideRectTransform.parent.IsNull())
			{
				return null;
			}

			// The parent's rect is read once, when the tween is created. Later resizing of the
			// parent does not change this slide.
			var rectTransform = slideRectTransform.parent.RectTransform();

			// 初期位置を計算する
			var tween = Util.AddComponent<Vector2Tween>(slideRectTransform);
			// Starts one parent width to the right and ends at the anchored origin. For example,
			// with a parent 800 wide the panel moves from x=800 to x=0 over 0.2 s, which reads as
			// motion to the left.
			tween.startValue = new Vector2(rectTransform.rect.width, 0f);
			tween.endValue = new Vector2(0f, 0f);
			tween.duration = Constant.pushAnimationDuration;
			// Writes anchoredPosition, so the resting position of every slide is (0,0) relative to
			// the anchors. Any offset the panel had before is overwritten.
			tween.onTweenUpdate.AddListener(value =>
				{
					slideRectTransform.anchoredPosition = value;
				});

			return tween;
		}

		/// <summary>右方向にスライドするスライドインアニメーションを行う</summary>
		/// <param name="slideRectTransform">アニメーションを行うUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		protected virtual TaskAbstract SlideInAnimationRight(RectTransform slideRectTransform)
		{
			if(slideRectTransform.parent.IsNull())
			{
				return null;
			}

			var rectTransform = slideRectTransform.parent.RectTransform();

			// 初期位置を計算する
			var tween = Util.AddComponent<Vector2Tween>(slideRectTransform);
			// Mirror of the left slide. With a parent 800 wide the panel moves from x=-800 to 0.
			tween.startValue = new Vector2(-rectTransform.rect.width, 0f);
			tween.endValue = new Vector2(0f, 0f);
			tween.duration = Constant.pushAnimationDuration;
			tween.onTweenUpdate.AddListener(value =>
				{
					slideRectTransform.anchoredPosition = value;
				});

			return tween;
		}

		/// <summary>上方向にスライドするスライドインアニメーションを行う</summary>
		/// <param name="slideRectTransform">アニメーションを行うUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		protected virtual TaskAbstract SlideInAnimationTop(RectTransform slideRectTransform)
		{
			if(slideRectTransform.parent.IsNull())
			{
				return null;
			}

			var rectTransform = slideRectTransform.parent.RectTransform();

			// 初期位置を計算する
			var tween = Util.AddComponent<Vector2Tween>(slideRectTransform);
			// With a parent 600 high the panel moves from y=-600 to 0. Positive y is up in UI
			// space, so the panel enters from below, moving up like the top slide-out.
			tween.startValue = new Vector2(0f, -rectTransform.rect.height);
			tween.endValue = new Vector2(0f, 0f);
			tween.duration = Constant.pushAnimationDuration;
			tween.onTweenUpdate.AddListener(value =>
				{
					slideRectTransform.anchoredPosition = value;
				});

			return tween;
		}

		/// <summary>下方向にスライドするスライドインアニメーションを行う</summary>
		/// <param name="slideRectTransform">アニメーションを行うUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		protected virtual TaskAbstract SlideInAnimationBottom(RectTransform slideRectTransform)
		{
			if(slideRectTransform.parent.IsNull())
			{
				return null;
			}

			var rectTransform = slideRectTransform.parent.RectTransform();

			// 初期位置を計算する
			var tween = Util.AddComponent<Vector2Tween>(slideRectTransform);
			// With a parent 600 high the panel moves from y=600 to 0, entering from above.
			tween.startValue = new Vector2(0f, rectTransform.rect.height);
			tween.endValue = new Vector2(0f, 0f);
			tween.duration = Constant.pushAnimationDuration;
			tween.onTweenUpdate.AddListener(value =>
				{
					slideRectTransform.anchoredPosition = value;
				});

			return tween;
		}


		//--------------------------------------------------
		// スライドアウト
		//--------------------------------------------------

		/// <summary>スライドアウトアニメーションを行う</summary>
		/// <param name="slideRectTransform">アニメーションを行うUIのRectTransform</param>
		/// <param name="direction">アニメーションのスライド方向</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator SlideOutAnimationCoroutine(RectTransform slideRectTransform, AnimationDirection direction)
			{
				// Uses the overload without an origin, so the panel stays under its current
				// parent.
				var task = this.SlideOutAnimation(slideRectTransform, direction);
				while (!task.IsNull() && !task.isFinish)
				{
					yield return null;
				}

				Util.DestroyUnityObject(task);
			}

		/// <summary>スライドアウトアニメーションを行う</summary>
		/// <param name="slideRectTransform">アニメーションを行うUIのRectTransform</param>
		/// <param name="direction">アニメーションのスライド方向</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract SlideOutAnimation(RectTransform originRectTransform, RectTransform slideRectTransform, AnimationDirection direction)
		{
			// オリジンの親子関係をセットしてスライドアウトアニメーションを呼ぶ
			if(originRectTransform.IsNull())
			{
				// Both transforms must exist before reparenting. Either one missing returns null
				// without moving anything.
				return null;
			}
			else if(slideRectTransform.IsNull())
			{
				return null;
			}

			// worldPositionStays is false, so the panel keeps its local values under the new
			// parent and the slide distance comes from the new parent's size.
			slideRectTransform.SetParent(originRectTransform, false);

			// アニメーションを実際に行った結果を返す
			return this.SlideOutAnimation(slideRectTransform, direction);
		}

		/// <summary>スライドアウトアニメーションを行う</summary>
		/// <param name="slideRectTransform">アニメーションを行うUIのRectTransform</param>
		/// <param name="direction">アニメーションのスライド方向</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract SlideOutAnimation(RectTransform slideRectTransform, AnimationDirection direction)
		{
			// Stays null for any direction outside the four cases.
			TaskAbstract task = null;
			switch (direction)
			{
				case AnimationDirection.Left:
				task = this.SlideOutAnimationLeft(slideRectTransform);
				break;
				case AnimationDirection.Right:
				task = this.SlideOutAnimationRight(slideRectTransform);
				break;
				case AnimationDirection.Top:
				task = this.SlideOutAnimationTop(slideRectTransform);
				break;
				case AnimationDirection.Bottom:
				task = this.SlideOutAnimationBottom(slideRectTransform);
				break;
			}

			return task;
		}

		/// <summary>左方向にスライドするスライドアウトアニメーションを行う</summary>
		/// <param name="slideRectTransform">アニメーションを行うUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		protected virtual TaskAbstract SlideOutAnimationLeft(RectTransform slideRectTransform)
		{
			// Same rule as the slide-ins: the parent supplies the distance, so a panel with no
			// parent gets no tween.
			if(slideRectTransform.parent.IsNull())
			{
				return null;
			}

			var rectTransform = slideRectTransform.parent.RectTransform();

			// 初期位置を計算する
			var tween = Util.AddComponent<Vector2Tween>(slideRectTransform);
			// Always starts from the anchored origin, not from wherever the panel currently sits.
			// With a parent 800 wide it moves from 0 to x=-800.
			tween.startValue = new Vector2(0f, 0f);
			tween.endValue = new Vector2(-rectTransform.rect.width, 0f);
			tween.duration = Constant.pushAnimationDuration;
			tween.onTweenUpdate.AddListener(value =>
				{
					slideRectTransform.anchoredPosition = value;
				});

			return tween;
		}

		/// <summary>右方向にスライドするスライドアウトアニメーションを行う</summary>
		/// <param name="slideRectTransform">アニメーションを行うUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		protected virtual TaskAbstract SlideOutAnimationRight(RectTransform slideRectTransform)
		{
			if(slideRectTransform.parent.IsNull())
			{
				return null;
			}

			var rectTransform = slideRectTransform.parent.RectTransform();

			// 初期位置を計算する
			var tween = Util.AddComponent<Vector2Tween>(slideRectTransform);
			// With a parent 800 wide the panel moves from 0 to x=800, ending just off the right
			// side.
			tween.startValue = new Vector2(0f, 0f);
			tween.endValue = new Vector2(rectTransform.rect.width, 0f);
			tween.duration = Constant.pushAnimationDuration;
			tween.onTweenUpdate.AddListener(value =>
				{
					slideRectTransform.anchoredPosition = value;
				});

			return tween;
		}

		/// <summary>上方向にスライドするスライドアウトアニメーションを行う</summary>
		/// <param name="slideRectTransform">アニメーションを行うUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		protected virtual TaskAbstract SlideOutAnimationTop(RectTransform slideRectTransform)
		{
			if(slideRectTransform.parent.IsNull())
			{
				return null;
			}

			var rectTransform = slideRectTransform.parent.RectTransform();

			// 初期位置を計算する
			var tween = Util.AddComponent<Vector2Tween>(slideRectTransform);
			// With a parent 600 high the panel moves from 0 to y=600, leaving through the top.
			tween.startValue = new Vector2(0f, 0f);
			tween.endValue = new Vector2(0f, rectTransform.rect.height);
			tween.duration = Constant.pushAnimationDuration;
			tween.onTweenUpdate.AddListener(value =>
				{
					slideRectTransform.anchoredPosition = value;
				});

			return tween;
		}

		/// <summary>下方向にスライドするスライドアウトアニメーションを行う</summary>
		/// <param name="slideRectTransform">アニメーションを行うUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		protected virtual TaskAbstract SlideOutAnimationBottom(RectTransform slideRectTransform)
		{
			if(slideRectTransform.parent.IsNull())
			{
				return null;
			}

			var rectTransform = slideRectTransform.parent.RectTransform();

			// 初期位置を計算する
			var tween = Util.AddComponent<Vector2Tween>(slideRectTransform);
			// With a parent 600 high the panel moves from 0 to y=-600, leaving through the bottom.
			tween.startValue = new Vector2(0f, 0f);
			tween.endValue = new Vector2(0f, -rectTransform.rect.height);
			tween.duration = Constant.pushAnimationDuration;
			tween.onTweenUpdate.AddListener(value =>
				{
					slideRectTransform.anchoredPosition = value;
				});

			return tween;
		}

		//--------------------------------------------------
		// フェードイン
		//--------------------------------------------------

		/// <summary>フェードインアニメーションを行う(デフォルト値を指定した座標を利用する使用)</summary>
		/// <param name="targetTransform">フェードインする対象のUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator FadeInAnimationCoroutine(Transform targetTransform)
		{
			// The end value is the alpha at call time, so this fades from 0 back up to whatever
			// the group showed before. For example, a current alpha of 0.8 fades 0 to 0.8. If the
			// alpha is already 0, nothing visible changes.
			yield return this.StartCoroutine(
				FadeInAnimationCoroutine(targetTransform, 0f, targetTransform.CanvasGroup().alpha));
		}

		/// <summary>フェードインアニメーションを行う(座標を指定して利用する時)</summary>
		/// <param name="targetTransform">フェードインする対象のUIのRectTransform</param>
		/// <param name="begin">アニメーション初期値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator FadeInAnimationCoroutine(Transform targetTransform, float begin)
		{
			// The end value is again the current alpha, read before the fade begins.
			yield return this.StartCoroutine(
				FadeInAnimationCoroutine(targetTransform, begin, targetTransform.CanvasGroup().alpha));
		}

		/// <summary>フェードインアニメーションを行う(座標を指定して利用する時)</summary>
		/// <param name="targetTransform">フェードインする対象のUIのRectTransform</param>
		/// <param name="begin">アニメーション初期値</param>
		/// <param name="end">アニメーション終了値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator FadeInAnimationCoroutine(Transform targetTransform, float begin, float end)
		{
			// A null task skips the wait, and the destroy call below then receives null.
			var task = this.FadeInAnimation(targetTransform, begin, end);
			while (!task.IsNull() && !task.isFinish)
			{
				yield return null;
			}
			Util.DestroyUnityObject(task);
		}

		/// <summary>フェードインアニメーションを行う(デフォルト値を指定した座標を利用する使用)</summary>
		/// <param name="targetTransform">フェードインする対象のUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract FadeInAnimation(Transform targetTransform)
		{
			// Reads the current alpha as the target before the tween sets anything. The first
			// tween update then drops the group to 0 and brings it back up.
			return this.FadeInAnimation(targetTransform, 0f, targetTransform.CanvasGroup().alpha);
		}

		/// <summary>フェードインアニメーションを行う(座標を指定して利用する時)</summary>
		/// <param name="targetTransform">フェードインする対象のUIのRectTransform</param>
		/// <param name="begin">アニメーション初期値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract FadeInAnimation(Transform targetTransform, float begin)
		{
			return this.FadeInAnimation(targetTransform, begin, targetTransform.CanvasGroup().alpha);
		}

		/// <summary>フェードインアニメーションを行う</summary>
		/// <param name="targetTransform">フェードインする対象のUIのRectTransform</param>
		/// <param name="begin">アニメーション初期値</param>
		/// <param name="end">アニメーション終了値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract FadeInAnimation(Transform targetTransform, float begin, float end)
		{
			// 初期位置を計算する
			var tween = Util.AddComponent<AlphaTween>(targetTransform);
			tween.startValue = begin;
			tween.endValue = end;
			tween.duration = Constant.fadeInOutDuration;
			// Writes the alpha through CanvasGroup(), so the target is expected to have a
			// CanvasGroup on every update.
			tween.onTweenUpdate.AddListener(value =>
				{
					targetTransform.CanvasGroup().alpha = value;
				});

			return tween;
		}


		//--------------------------------------------------
		// フェードアウト
		//--------------------------------------------------

		/// <summary>フェードアウトアニメーションを行う(デフォルト値を指定した座標を利用する使用)</summary>
		/// <param name="targetTransform">フェードアウトする対象のUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator FadeOutAnimationCoroutine(Transform targetTransform)
		{
			// Fades from the current alpha down to 0. For example, 0.8 goes to 0 over 0.2 s.
			yield return this.StartCoroutine(
				FadeOutAnimationCoroutine(targetTransform, targetTransform.CanvasGroup().alpha, 0f));
		}

		/// <summary>フェードアウトアニメーションを行う(座標を指定して利用する時)</summary>
		/// <param name="targetTransform">フェードアウトする対象のUIのRectTransform</param>
		/// <param name="end">アニメーション終了値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator FadeOutAnimationCoroutine(Transform targetTransform, float end)
		{
			yield return  this.StartCoroutine(
				FadeOutAnimationCoroutine(targetTransform, targetTransform.CanvasGroup().alpha, end));
		}

		/// <summary>フェードアウトアニメーションを行う(座標を指定して利用する時)</summary>
		/// <param name="targetTransform">フェードアウトする対象のUIのRectTransform</param>
		/// <param name="begin">アニメーション初期値</param>
		/// <param name="end">アニメーション終了値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator FadeOutAnimationCoroutine(Transform targetTransform, float begin, float end)
		{
			var task = this.FadeOutAnimation(targetTransform, begin, end);
			while (!task.IsNull() && !task.isFinish)
			{
				yield return null;
			}
			Util.DestroyUnityObject(task);
		}

		/// <summary>フェードアウトアニメーションを行う(デフォルト値を指定した座標を利用する使用)</summary>
		/// <param name="targetTransform">フェードアウトする対象のUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract FadeOutAnimation(Transform targetTransform)
		{
			// The start value is captured now, so a fade already running on the target does not
			// change where this one begins.
			return this.FadeOutAnimation(targetTransform, targetTransform.CanvasGroup().alpha, 0f);
		}

		/// <summary>フェードアウトアニメーションを行う</summary>
		/// <param name="targetTransform">フェードアウトする対象のUIのRectTransform</param>
		/// <param name="end">アニメーション終了値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract FadeOutAnimation(Transform targetTransform, float end)
		{
			return this.FadeOutAnimation(targetTransform, targetTransform.CanvasGroup().alpha, end);
		}

		/// <summary>フェードアウトアニメーションを行う</summary>
		/// <param name="targetTransform">フェードアウトする対象のUIのRectTransform</param>
		/// <param name="begin">アニメーション初期値</param>
		/// <param name="end">アニメーション終了値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract FadeOutAnimation(Transform targetTransform, float begin, float end)
		{
			// 初期位置を計算する
			var tween = Util.AddComponent<AlphaTween>(targetTransform);
			tween.startValue = begin;
			tween.endValue = end;
			tween.duration = Constant.fadeInOutDuration;
			tween.onTweenUpdate.AddListener(value =>
				{
					targetTransform.CanvasGroup().alpha = value;
				});

			return tween;
		}

		//--------------------------------------------------
		// スケールイン
		//--------------------------------------------------

		/// <summary>スケールインアニメーションを行う(デフォルト値を指定した座標を利用する使用)</summary>
		/// <param name="targetTransform">スケールインする対象のRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator ScaleInAnimationCoroutine(Transform targetTransform)
		{
			// The default start scale is (0,0,1): x and y grow from zero while z stays 1. The end
			// value is the scale at call time, for example (1,1,1).
			yield return this.StartCoroutine(
				ScaleInAnimationCoroutine(targetTransform, new Vector3(0f, 0f, 1f), targetTransform.localScale));
		}

		/// <summary>スケールインアニメーションを行う(座標を指定して利用する時)</summary>
		/// <param name="targetTransform">スケールインする対象のRectTransform</param>
		/// <param name="begin">アニメーション初期値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator ScaleInAnimationCoroutine(Transform targetTransform, Vector3 begin)
		{
			yield return this.StartCoroutine(
				ScaleInAnimationCoroutine(targetTransform, begin, targetTransform.localScale));
		}

		/// <summary>スケールインアニメーションを行う(座標を指定して利用する時)</summary>
		/// <param name="targetTransform">スケールインする対象のRectTransform</param>
		/// <param name="begin">アニメーション初期値</param>
		/// <param name="end">アニメーション終了値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator ScaleInAnimationCoroutine(Transform targetTransform, Vector3 begin, Vector3 end)
		{
			var task = this.ScaleInAnimation(targetTransform, begin, end);
			while (!task.IsNull() && !task.isFinish)
			{
				yield return null;
			}
			Util.DestroyUnityObject(task);
		}

		/// <summary>スケールインアニメーションを行う(デフォルト値を利用する場合)</summary>
		/// <param name="targetTransform">スケールインする対象のRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract ScaleInAnimation(Transform targetTransform)
		{
			// The end value is the current localScale. Calling this while the target is already at
			// zero scale ends at zero.
			return this.ScaleInAnimation(targetTransform, new Vector3(0f, 0f, 1f), targetTransform.localScale);
		}

		/// <summary>スケールインアニメーションを行う</summary>
		/// <param name="targetTransform">スケールインする対象のRectTransform</param>
		/// <param name="begin">アニメーション初期値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract ScaleInAnimation(Transform targetTransform, Vector3 begin)
		{
			return this.ScaleInAnimation(targetTransform, begin, targetTransform.localScale);
		}

		/// <summary>スケールインアニメーションを行う</summary>
		/// <param name="targetTransform">スケールインする対象のRectTransform</param>
		/// <param name="begin">アニメーション初期値</param>
		/// <param name="end">アニメーション終了値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract ScaleInAnimation(Transform targetTransform, Vector3 begin, Vector3 end)
		{
			// 初期位置を計算する
			var tween = Util.AddComponent<Vector3Tween>(targetTransform);
			tween.startValue = begin;
			tween.endValue = end;
			tween.duration = Constant.scaleInOutAnimationDuration;
			tween.onTweenUpdate.AddListener(value =>
			{
				targetTransform.localScale = value;
			});

			return tween;
		}

		/// <summary>最小から現在のスケールまでスケールインアニメーションを行う</summary>
		/// <param name="targetObject">スケールインする対象のGameObject</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract ScaleAnimationFromMinToMax(GameObject targetObject)
		{
			return this.ScaleInAnimation(targetObject.transform);
		}

		//--------------------------------------------------
		// スケールアウト
		//--------------------------------------------------

		/// <summary>スケールアウトアニメーションを行う(デフォルト値を指定した座標を利用する使用)</summary>
		/// <param name="targetTransform">スケールアウトする対象のRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator ScaleOutAnimationCoroutine(Transform targetTransform)
		{
			// Shrinks from the current scale to (0,0,1). z is kept at 1 rather than 0.
			yield return this.StartCoroutine(
				ScaleOutAnimationCoroutine(targetTransform, targetTransform.localScale, new Vector3(0f, 0f, 1f)));
		}

		/// <summary>スケールアウトアニメーションを行う(座標を指定して利用する時)</summary>
		/// <param name="targetTransform">スケールアウトする対象のRectTransform</param>
		/// <param name="end">アニメーション終了値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator ScaleOutAnimationCoroutine(Transform targetTransform, Vector3 end)
		{
			yield return this.StartCoroutine(
				ScaleOutAnimationCoroutine(targetTransform, targetTransform.localScale, end));
		}

		/// <summary>スケールアウトアニメーションを行う(座標を指定して利用する時)</summary>
		/// <param name="targetTransform">スケールアウトする対象のRectTransform</param>
		/// <param name="begin">アニメーション初期値</param>
		/// <param name="end">アニメーション終了値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator ScaleOutAnimationCoroutine(Transform targetTransform, Vector3 begin, Vector3 end)
		{
			var task = this.ScaleOutAnimation(targetTransform, begin, end);
			while (!task.IsNull() && !task.isFinish)
			{
				yield return null;
			}
			Util.DestroyUnityObject(task);
		}

		/// <summary>スケールアウトアニメーションを行う(デフォルト値を指定した座標を利用する使用)</summary>
		/// <param name="targetTransform">スケールアウトする対象のRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract ScaleOutAnimation(Transform targetTransform)
		{
			// The start value is the scale at call time. The end keeps z at 1 and collapses only x
			// and y.
			return this.ScaleOutAnimation(targetTransform, targetTransform.localScale, new Vector3(0f, 0f, 1f));
		}

		/// <summary>スケールアウトアニメーションを行う</summary>
		/// <param name="targetTransform">スケールアウトする対象のRectTransform</param>
		/// <param name="end">アニメーション終了値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract ScaleOutAnimation(Transform targetTransform, Vector3 end)
		{
			return this.ScaleOutAnimation(targetTransform, targetTransform.localScale, end);
		}

		/// <summary>スケールアウトアニメーションを行う</summary>
		/// <param name="targetTransform">スケールアウトする対象のRectTransform</param>
		/// <param name="begin">アニメーション初期値</param>
		/// <param name="end">アニメーション終了値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract ScaleOutAnimation(Transform targetTransform, Vector3 begin, Vector3 end)
		{
			// 初期位置を計算する
			var tween = Util.AddComponent<Vector3Tween>(targetTransform);
			tween.startValue = begin;
			tween.endValue = end;
			tween.duration = Constant.scaleInOutAnimationDuration;
			tween.onTweenUpdate.AddListener(value =>
			{
				targetTransform.localScale = value;
			});

			return tween;
		}


		//--------------------------------------------------
		// 高度なアニメーション（組み合わせ）
		//--------------------------------------------------

		/// <summary>フェード＆スケールによるフェードインアニメーションを行う(デフォルト値を指定した座標を利用する使用)</summary>
		/// <param name="targetTransform">フェードインする対象のUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator ScalingFadeInAnimationCoroutine(Transform targetTransform)
		{
			// Defaults combine both effects: alpha from 0 to the current alpha, and scale from
			// (0,0,1) to the current scale, both over 0.2 s.
			yield return this.StartCoroutine(
				ScalingFadeInAnimationCoroutine(
					targetTransform,
					0f,
					targetTransform.CanvasGroup().alpha,
					new Vector3(0, 0, 1),
					targetTransform.localScale));
		}

		/// <summary>フェード＆スケールによるフェードインアニメーションを行う(フェードの初期値を指定する時)</summary>
		/// <param name="targetTransform">フェードインする対象のUIのRectTransform</param>
		/// <param name="fadeBegin">アニメーション初期値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator ScalingFadeInAnimationCoroutine(
			Transform targetTransform,
			float fadeBegin,
			Vector3 scaleBegin)
		{
			// Only the start values are given here. Both end values come from the target's current
			// alpha and scale.
			yield return this.StartCoroutine(
				ScalingFadeInAnimationCoroutine(
					targetTransform,
					fadeBegin,
					targetTransform.CanvasGroup().alpha,
					scaleBegin,
					targetTransform.localScale));
		}

		/// <summary>フェード＆スケールによるフェードインアニメーションを行う(デフォルト値を指定した座標を利用する使用)</summary>
		/// <param name="targetTransform">フェードインする対象のUIのRectTransform</param>
		/// <param name="fadeBegin">フェード初期値</param>
		/// <param name="fadeEnd">フェード終了値</param>
		/// <param name="scaleBegin">スケール初期値</param>
		/// <param name="scaleEnd">スケール終了値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator ScalingFadeInAnimationCoroutine(
			Transform targetTransform,
			float fadeBegin,
			float fadeEnd,
			Vector3 scaleBegin,
			Vector3 scaleEnd)
		{
			var task = this.ScalingFadeInAnimation(targetTransform, fadeBegin, fadeEnd, scaleBegin, scaleEnd);
			while (!task.IsNull() && !task.isFinish)
			{
				yield return null;
			}
			Util.DestroyUnityObject(task);
		}

		/// <summary>フェード＆スケールによるフェードインアニメーションを行う(デフォルト値を指定した座標を利用する使用)</summary>
		/// <param name="targetTransform">フェードインする対象のUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract ScalingFadeInAnimation(Transform targetTransform)
		{
			return this.ScalingFadeInAnimation(
						targetTransform,
						0f,
						targetTransform.CanvasGroup().alpha,
						new Vector3(0, 0, 1),
						targetTransform.localScale);
		}

		/// <summary>フェード＆スケールによるフェードインアニメーションを行う(フェードの初期値を指定する時)</summary>
		/// <param name="targetTransform">フェードインする対象のUIのRectTransform</param>
		/// <param name="fadeBegin">アニメーション初期値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract ScalingFadeInAnimation(Transform targetTransform, float fadeBegin, Vector3 scaleBegin)
		{
			return this.ScalingFadeInAnimation(
						targetTransform,
						fadeBegin,
						targetTransform.CanvasGroup().alpha,
						scaleBegin,
						targetTransform.localScale);
		}

		/// <summary>フェード＆スケールによるフェードインアニメーションを行う</summary>
		/// <param name="targetTransform">フェードインする対象のUIのRectTransform</param>
		/// <param name="fadeBegin">フェード初期値</param>
		/// <param name="fadeEnd">フェード終了値</param>
		/// <param name="scaleBegin">スケール初期値</param>
		/// <param name="scaleEnd">スケール終了値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual TaskAbstract ScalingFadeInAnimation(Transform targetTransform, float fadeBegin, float fadeEnd, Vector3 scaleBegin, Vector3 scaleEnd)
		{
			// 非同期タスク作成
			var parallelTask = Util.AddComponent<ParallelTask>(targetTransform);
			// Fade and scale share the 0.2 s duration, so they start and finish together.
			parallelTask.AddTask(this.FadeInAnimation(targetTransform, fadeBegin, fadeEnd));
			parallelTask.AddTask(this.ScaleInAnimation(targetTransform, scaleBegin, scaleEnd));

			return parallelTask;
		}

		/// <summary>フェード＆スケールによるフェードアウトアニメーションを行う(デフォルト値を指定した座標を利用する使用)</summary>
		/// <param name="targetTransform">フェードアウトする対象のUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator ScalingFadeOutAnimationCoroutine(Transform targetTransform)
		{
			// Defaults go from the current alpha to 0 and from the current scale to (0,0,1) at the
			// same time.
			yield return this.StartCoroutine(
				ScalingFadeOutAnimationCoroutine(
					targetTransform,
					targetTransform.CanvasGroup().alpha,
					0f,
					targetTransform.localScale,
					new Vector3(0f, 0f, 1f)));
		}

		/// <summary>フェード＆スケールによるフェードアウトアニメーションを行う(フェードの初期値を指定する時)</summary>
		/// <param name="targetTransform">フェードアウトする対象のUIのRectTransform</param>
		/// <param name="fadeEnd">フェードアウトアニメーション終了値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator ScalingFadeOutAnimationCoroutine(Transform targetTransform, float fadeEnd, Vector3 scaleEnd)
		{
			yield return this.StartCoroutine(
				ScalingFadeOutAnimationCoroutine(
					targetTransform,
					targetTransform.CanvasGroup().alpha,
					fadeEnd,
					targetTransform.localScale,
					scaleEnd));
		}

		/// <summary>フェード＆スケールによるフェードアウトアニメーションを行う(デフォルト値を指定した座標を利用する使用)</summary>
		/// <param name="targetTransform">フェードアウトする対象のUIのRectTransform</param>
		/// <param name="fadeBegin">フェードアウトアニメーション初期値</param>
		/// <param name="fadeEnd">フェードアウトアニメーション終了値</param>
		/// <param name="scaleBegin">フェードアウトアニメーション初期値</param>
		/// <param name="scaleEnd">フェードアウトアニメーション終了値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual IEnumerator ScalingFadeOutAnimationCoroutine(Transform targetTransform, float fadeBegin, float fadeEnd, Vector3 scaleBegin, Vector3 scaleEnd)
		{
			// Same wait pattern as the other wrappers: a null task ends the coroutine at once.
			Solnemex.Task.TaskAbstract task = this.ScalingFadeOutAnimation(targetTransform, fadeBegin, fadeEnd, scaleBegin, scaleEnd);
			while (!task.IsNull() && !task.isFinish)
			{
				yield return null;
			}
			Util.DestroyUnityObject(task);
		}

		/// <summary>フェード＆スケールによるフェードアウトアニメーションを行う(デフォルト値を指定した座標を利用する使用)</summary>
		/// <param name="targetTransform">フェードアウトする対象のUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual Solnemex.Task.TaskAbstract ScalingFadeOutAnimation(Transform targetTransform)
		{
			return this.ScalingFadeOutAnimation(
						targetTransform,
						targetTransform.CanvasGroup().alpha,
						0f,
						targetTransform.localScale,
						new Vector3(0f, 0f, 1f));
		}

		/// <summary>フェード＆スケールによるフェードアウトアニメーションを行う(デフォルト値を指定した座標を利用する使用)</summary>
		/// <param name="targetTransform">フェードアウトする対象のUIのRectTransform</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual Solnemex.Task.TaskAbstract ScalingFadeOutAnimation(Transform targetTransform, float fadeEnd, Vector3 scaleEnd)
		{
			return this.ScalingFadeOutAnimation(
						targetTransform,
						targetTransform.CanvasGroup().alpha,
						fadeEnd,
						targetTransform.localScale,
						scaleEnd);
		}

		/// <summary>フェード＆スケールによるフェードアウトアニメーションを行う(デフォルト値を指定した座標を利用する使用)</summary>
		/// <param name="targetTransform">フェードアウトする対象のUIのRectTransform</param>
		/// <param name="fadeBegin">フェードアウトアニメーション初期値</param>
		/// <param name="fadeEnd">フェードアウトアニメーション終了値</param>
		/// <param name="scaleBegin">フェードアウトアニメーション初期値</param>
		/// <param name="scaleEnd">フェードアウトアニメーション終了値</param>
		/// <return>IsFinish()で成功か失敗かを取得できる便利クラス。null か isFinish が true の時は呼べない</return>
		public virtual Solnemex.Task.TaskAbstract ScalingFadeOutAnimation(Transform targetTransform, float fadeBegin, float fadeEnd, Vector3 scaleBegin, Vector3 scaleEnd)
		{
			// 非同期タスク作成
			var parallelTask = Util.AddComponent<ParallelTask>(targetTransform);
			parallelTask.AddTask(this.FadeOutAnimation(targetTransform, fadeBegin, fadeEnd));
			parallelTask.AddTask(this.ScaleOutAnimation(targetTransform, scaleBegin, scaleEnd));

			return parallelTask;
		}
	}
}
