/*
 * Runs one group of timed hit volumes spawned by a skill and filters their hits for each target.
 * Each Update advances the group's clock. Once the clock passes an element's hit_start, the group
 * fixes its spawn origin, creates a CollisionController for each collision id that element lists,
 * and marks the element invoked. Live controllers are then updated, and those no longer enabled
 * are disposed. HitTest runs the target sphere against every active controller, gated by a
 * per-target record of hit count and last hit time. HitTestHistory holds that per-target record,
 * and HitTestResult carries one hit back to the caller.
 */
namespace ZENVITEC
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using Solnemex;
	using Solnemex.Extension.Standard;

	/// <summary>
	/// 判定グループのコントローラ
	/// </summary>
	public class CollisionGroupController : IDisposable
	{
#region "変数"
		/// <summary>
		/// Live controllers are created in Update; each is disposed and removed there once its
		/// isEnable turns false.
		/// </summary>
		private List<CollisionController> _collisions = new List<CollisionController>();

		/// <summary>
		/// Holds one entry per target unit id, created on the first HitTest against that unit and
		/// kept for the group's whole life.
		/// </summary>
		private List<HitTestHistory> _hitTestHistorys = new List<HitTestHistory>();
#endregion "変数"

#region "プロパティ"
		virtual public SkillCollisionController skillCollision { get; protected set; }

		virtual public Data.CollisionGroup[] collisionGroupElements { get; protected set; }

		///ref 現在グループは単数コリジョンのみ対応（複数対応は各コリジョンで進行タイミングのコントロールが必要になるため）
		virtual public Data.CollisionGroup collisionGroupElement { get { return collisionGroupElements.IsNullOrEmpty() ? null : collisionGroupElements[0]; } }

		virtual public Data.Collision[] collisionElements { get; protected set; }

		/// <summary>
		/// ※Listのままだとイテレータが外から触れてしまう！
		/// </summary>
		virtual public CollisionController[] collisionArray { get { return collisions.ToArray(); } }

		protected virtual List<CollisionController> collisions { get { return _collisions; } }

		/// <summary>
		/// スキルチェーンＩＤ
		/// </summary>
		public int skillChainId { get; protected set; }

		/// <summary>
		/// オーナーのユニットＩＤ
		/// </summary>
		virtual public int ownerUnitId { get { return skillCollision.ownerUnitId; } }

		/// <summary>
		/// オーナーのチームＩＤ
		/// </summary>
		virtual public int ownerTeamId { get { return skillCollision.ownerTeamId; } }

		/// <summary>
		/// オーナーの座標
		/// </summary>
		virtual public Transform ownerTransform { get { return skillCollision.ownerTransform; } }

		/// <summary>
		/// ターゲットの方向
		/// </summary>
		virtual public Vector3 targetDirection { get { return skillCollision.targetDirection; } }

		/// <summary>
		/// 生成場所：座標
		/// </summary>
		virtual public Vector3 originSpownPosition { get; protected set; }

		/// <summary>
		/// 生成場所：回転
		/// </summary>
		virtual public Vector3 originSpownRotation { get; protected set; }

		/// <summary>
		/// 開始時の座標でリセットする（状況により、開始時ではなく、コリジョン発生時とする可能性があるため）
		/// </summary>
		virtual public bool isReInitTransform { get; protected set; }

		/// <summary>
		/// Runs parallel to collisionGroupElements: entry i turns true in Update once element i has
		/// spawned its collisions, and it stays true.
		/// </summary>
		virtual public bool[] isInvokeds
		{
			get { return _isInvokeds; }
			protected set { _isInvokeds = value; }
		}
		public bool[] _isInvokeds;

		/// <summary>
		/// ロケーションの指定：位置指定
		/// </summary>
		virtual public bool isPositionTarget { get; protected set; }

		/// <summary>
		/// 再初期化が必要か
		/// </summary>
		virtual public bool isNeedReInitTransform
		{
			get
			{
				// A spawn point passed in through the positional constructor is kept as given and
				// never refreshed.
				if (isPositionTarget) { return false; }

				// Origins of type Self or Target are read again from the owner transform when the
				// first element fires, so an owner that moved after construction is followed.
				if (collisionGroupElement.spown_origin_type == Data.CollisionSpownOriginType.Self) { return true; }
				if (collisionGroupElement.spown_origin_type == Data.CollisionSpownOriginType.Target) { return true; }

				return false;
			}
		}

		/// <summary>
		/// 進行時間
		/// </summary>
		virtual public float progressTime { get; protected set; }

		/// <summary>
		/// コントローラ管理で有効かどうか
		/// </summary>
		virtual public bool isEnable
		{
			get
			{
				// While any element has not fired yet, the group stays alive, even if no
				// controller exists at that moment.
				var itemPredicate = new Predicate<bool>((bool isInvoked) => { return !isInvoked; });
				var result = isInvokeds.Contains(itemPredicate);
				if (result) { return true; }

				// With hit_delete set, a single recorded hit on any unit ends the group, even
				// while its controllers are still running.
				if (collisionGroupElement.hit_delete && isAlreadyHit) { return false; }

				// Otherwise the group lives while any controller is still waiting or active.
				var predicate = new Predicate<CollisionController>((CollisionController item) => { return item.state != CollisionState.Finished; });
				return collisions.Contains(predicate);
			}
		}

		virtual public HitTestHistory[] hitTestHistoryArray { get { return hitTestHistorys.ToArray(); } }

		protected virtual List<HitTestHistory> hitTestHistorys { get { return _hitTestHistorys; } }

		/// <summary>
		/// 既にヒットしたか
		/// </summary>
		virtual protected bool isAlreadyHit { get { return CheckAlreadyHit(); } }
#endregion "プロパティ"

#region "メソッド"
		/// <summary>
		/// 初期化
		/// </summary>
		public CollisionGroupController(SkillCollisionController skillCollision, Data.CollisionGroup[] collisionGroupElements, Data.Collision[] collisionElements)
		{
			/// X軸。左右方向→の移動が正。←の移動が負
			/// Y軸。上方向↑の移動が正。下方向↓の移動が負
			/// Z軸。奥方向の移動が正。手前方向の移動が負。

			this.skillCollision = skillCollision;
			this.collisionGroupElements = collisionGroupElements;
			this.collisionElements = collisionElements;
			this.isInvokeds = new bool[collisionGroupElements.Length];

			InitializeOrigin();
		}

		/// <summary>
		/// 位置を変更して初期化
		/// </summary>
		public CollisionGroupController(SkillCollisionController skillCollision, Data.CollisionGroup[] collisionGroupElements, Data.Collision[] collisionElements, Vector3 spownPosition, Vector3 spownAngle)
		{
			/// X軸。左右方向→の移動が正。←の移動が負
			/// Y軸。上方向↑の移動が正。下方向↓の移動が負
			/// Z軸。奥方向の移動が正。手前方向の移動が負。

			this.skillCollision = skillCollision;
			this.collisionGroupElements = collisionGroupElements;
			this.collisionElements = collisionElements;
			this.isInvokeds = new bool[collisionGroupElements.Length];

			InitializeOrigin(spownPosition, spownAngle);
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected virtual void InitializeOrigin()
		{
			// 通常：ここではSkillからオーナーの値をもらうのでオーナー座標
			originSpownPosition = ownerTransform.position;
			// The rotation is stored as Euler angles because CollisionController adds its offset
			// rotation in degrees before building a quaternion.
			originSpownRotation = ownerTransform.rotation.eulerAngles;

			// キャラクターの高さを無視してy方向は常に原点に合わせる
			if (collisionGroupElement.is_force_land) { originSpownPosition = new Vector3(originSpownPosition.x, 0.0f, originSpownPosition.z); }
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected virtual void InitializeOrigin(Vector3 spownPosition, Vector3 spownAngle)
		{
			// 引数を指導：スキル発動時の位置指定
			originSpownPosition = spownPosition;
			originSpownRotation = spownAngle;

			// キャラクターの高さを無視してy方向は常に原点に合わせる
			if (collisionGroupElement.is_force_land) { originSpownPosition = new Vector3(originSpownPosition.x, 0.0f, originSpownPosition.z); }

			// Fixes the origin: isNeedReInitTransform then returns false, so Update never
			// overwrites it with the owner's position.
			isPositionTarget = true;
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public virtual void Update()
		{
			// Unscaled time keeps the group running while the game's time scale is zero.
			progressTime += Time.unscaledDeltaTime;// 開始時から0とする

			/// `progressTime`をこのまま使うとオーナーがポーズで一時停止したとき、エフェクトが再生されない→子要素の時間は止めてはいけない

			for (int i = 0; i < collisionGroupElements.Length; i++)
			{
				var isInvoked = isInvokeds[i];
				// An element fires on the first frame progressTime reaches hit_start. With
				// hit_start 0.5 and frames of 0.016 s, it fires on the frame the clock passes 0.5,
				// and never again.
				var element = collisionGroupElements[i];

				// 発動前 & 発動時間になったら
				// ※浮動少数同士の比較に注意する。今回は発動時間が必ずくる前提なので、実行時間が過ぎていたら発動とする（発行が条件を超えるまで待ったりするとハングアップする可能性がある）
				if (!isInvoked && progressTime >= element.hit_start)
				{
					// The origin is read again here, before any controller is built, because each
					// CollisionController computes its position and rotation from
					// originSpownPosition and originSpownRotation in its constructor.
					// isReInitTransform limits this to the first element that fires.
					if (isNeedReInitTransform && !isReInitTransform)
					{
						// 再初期化
						InitializeOrigin();
						// 再起動有効化
						isReInitTransform = true;
					}

					// 要素取得
					var targetElements = Array.ConvertAll(element.collisions, id => Array.Find(collisionElements, item => item.id == id));

					// 同時生成数分初期化して保存しておく
					foreach (var collisionElement in targetElements)
					{
						// 判定生成
						CollisionController collisionController = Context.Collision.CreateCollisionController(this, element, collisionElement);
						// Controllers are created through Context.Collision and are stepped below
						// in the same frame they are made.
						collisions.Add(collisionController);
					}

					// 発動済
					isInvokeds[i] = true;
				}
			}

			// 更新
			foreach (var collision in collisions)
			{
				// Every controller is stepped, including Finished ones that have not yet been
				// removed.
				collision.Update();
			}
			// 不要なものを破棄
			collisions.RemoveAll((CollisionController item) =>
			{
				// Disposal runs inside the predicate, so each removed controller closes its effect
				// at the moment it leaves the list.
				var result = !item.isEnable;
				// 削除データは破棄
				if (result)
				{
					item.Dispose();
				}
				return result;
			});
		}

		/// <summary>
		/// 判定
		/// ターゲット側で呼ぶ形にしたのは、相対座標の管理をターゲットに任せるため。
		/// 演算負荷的にはターゲット×コリジョンのため距離計算で２回計算要素が走ることになるが、許容範囲とした。
		/// 当たり判定の対象は肉体管理スクリプトを想定
		/// </summary>
		virtual public HitTestResult[] HitTest(Sphere3 target, bool isInvincible, int targetUnitId, int targetTeamId, bool isTestOnely = false)
		{
			// 判定グループが有効でない場合は「nil」以外の結果Ｂは返らないのでここで弾いて良い
			if (!isEnable) { return null; }

			// 記録ヒットテストの作成
			HitTestHistory history = FindOrCreateHistory(targetUnitId);

			// 各種コリジョンの判定
			var results = new List<HitTestResult>();
			// The history check sits inside the loop, so a hit from an earlier controller in the
			// same call can use up hit_count or start the interval for later ones. With hit_count
			// 1, only the first controller that hits reports.
			foreach (CollisionController collision in collisions)
			{
				// ヒット判定記録のチェック
				if (history.count > 0)
				{
					// ヒット回数チェック
					if (history.count >= collisionGroupElement.hit_count) { continue; }
					// ヒット間隔チェック
					if (Time.realtimeSinceStartup - history.lastHitTime < collisionGroupElement.hit_interval) { continue; }
				}

				// 判定が発生しないタイプは飛ばす
				if (collision.state != CollisionState.Active) { continue; }

				// 判定チェック
				var result = collision.HitCheck(target, isInvincible, targetUnitId, targetTeamId);
				// HitCheck returns null when the collision is past its life, deals no damage, is
				// blocked by invincibility, targets the wrong side or misses.
				if (result.IsNull()) { continue; }
				// In test-only mode, hits are reported but neither count nor lastHitTime changes,
				// so a probe never uses up hits or starts the interval.
				if (!isTestOnely)
				{
					// ヒット状態の更新
					history.count += 1;
					// Real time since startup keeps the interval counting while the time scale is
					// zero. With hit_interval 0.5 and a hit at 10.0, this target is skipped until
					// 10.5.
					history.lastHitTime = Time.realtimeSinceStartup;
				}

				// 結果を確保
				results.Add(result);
			}

			// An enabled group with no hits returns an empty array, unlike the null returned when
			// the group is disabled.
			return results.ToArray();
		}

		/// <summary>
		/// 記録ヒットテストの作成
		/// </summary>
		virtual protected HitTestHistory FindOrCreateHistory(int unitId)
		{
			var predicate = new Predicate<HitTestHistory>((HitTestHistory item) => { return item.unitId == unitId; });
			var history = hitTestHistorys.Find(predicate);
			if (!history.IsNull()) { return history; }

			// 新規作成
			history = new HitTestHistory();
			history.unitId = unitId;
			history.count = 0;
			history.lastHitTime = 0.0f;

			// New entries start with count 0, so CheckAlreadyHit ignores targets that were only
			// probed and never hit.
			hitTestHistorys.Add(history);

			return history;
		}

		/// <summary>
		/// 既にヒットしたかチェック
		/// </summary>
		virtual protected bool CheckAlreadyHit()
		{
			foreach (var item in hitTestHistorys)
			{
				if (item.count > 0) { return true; }
			}
			return false;
		}

		/// <summary>
		/// 廃棄
		/// </summary>
		public void Dispose()
		{
			// 子要素も破棄
			foreach (var collision in collisions)
			{
				// Disposing each controller closes its effect before the list is emptied; the hit
				// history is left as it is.
				collision.Dispose();
			}
			collisions.Clear();
		}
#endregion "メソッド"
	}

	/// <summary>
	/// 判定記録
	/// </summary>
	public class HitTestHistory
	{
		public HitTestHistory() { }

		/// <summary>
		/// ユニットＩＤ
		/// </summary>
		public int unitId { get; set; }

		/// <summary>
		/// 現在の判定回数
		/// </summary>
		public int count { get; set; }

		/// <summary>
		/// 最終ヒット時間
		/// </summary>
		public float lastHitTime { get; set; }
	}

	/// <summary>
	/// 判定結果
	/// </summary>
	public class HitTestResult
	{
		public HitTestResult() { }

		/// <summary>
		/// オーナーのユニットＩＤ
		/// </summary>
		virtual public int ownerUnitId { get; set; }

		virtual public Data.SkillChain skillChain { get; set; }

		virtual public Data.CollisionGroup collisionGroup { get; set; }

		virtual public Data.Collision collision { get; set; }

		/// <summary>
		/// This is the point reported by the shape test for the collision's shape type.
		/// </summary>
		virtual public Vector3 hitPosition { get; set; }

		/// <summary>
		/// Normalized from the controller's moveDirection, so a collision with zero move_speed
		/// reports a zero vector.
		/// </summary>
		virtual public Vector3 direction { get; set; }
	}

}
