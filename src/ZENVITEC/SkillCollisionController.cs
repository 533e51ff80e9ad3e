/*
 * Owns every collision group of one skill activation and gives each group the owner identity,
 * transform and target direction, which the group reads back through its properties. The
 * constructors bundle the CollisionGroup records by id and create one CollisionGroupController per
 * id, placed either at the owner's transform or at a given spawn point. Update steps each group
 * and disposes those no longer enabled, so the skill counts as enabled until its last group has
 * ended. HitTest gathers the hits of all groups against one target.
 */
namespace ZENVITEC
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using Solnemex;
	using Solnemex.Extension.Standard;

	/// <summary>
	/// スキル判定のコントローラ
	/// </summary>
	public class SkillCollisionController : IDisposable
	{
#region "変数"
		/// <summary>
		/// Groups are built in a constructor; after that the list only shrinks, in Update.
		/// </summary>
		private List<CollisionGroupController> _collisionGroups = new List<CollisionGroupController>();
#endregion "変数"

#region "プロパティ"
		virtual public Data.SkillChain skillChainElement { get; protected set; }

		virtual public Data.CollisionGroup[] collisionGroupElements { get; protected set; }

		/// <summary>
		/// オーナーのユニットＩＤ
		/// </summary>
		virtual public int ownerUnitId { get; protected set; }

		/// <summary>
		/// オーナーのチームＩＤ
		/// </summary>
		virtual public int ownerTeamId { get; protected set; }

		/// <summary>
		/// オーナーの座標
		/// </summary>
		virtual public Transform ownerTransform { get; protected set; }

		/// <summary>
		/// ターゲットの方向
		/// </summary>
		virtual public Vector3 targetDirection { get; protected set; }

		/// <summary>
		/// 進行時間
		/// </summary>
		virtual public float progressTime { get; protected set; }

		/// <summary>
		/// コントローラ管理で有効かどうか
		/// </summary>
		virtual public bool isEnable { get { return !collisionGroups.IsNullOrEmpty(); } }

		/// <summary>
		/// A copy is returned, so callers cannot change the live list.
		/// </summary>
		virtual public CollisionGroupController[] collisionGroupArray { get { return collisionGroups.ToArray(); } }

		protected virtual List<CollisionGroupController> collisionGroups { get { return _collisionGroups; } }
#endregion "プロパティ"

#region "メソッド"
		/// <summary>
		/// 初期化
		/// </summary>
		public SkillCollisionController(
			Data.SkillChain skillChainElement,
			Data.CollisionGroup[] collisionGroupElements,
			int ownerUnitId, int ownerTeamId,
			Transform ownerTransform, Vector3 targetDirection
		)
		{
			/// X軸。左右方向→の移動が正。←の移動が負
			/// Y軸。上方向↑の移動が正。下方向↓の移動が負
			/// Z軸。奥方向の移動が正。手前方向の移動が負。

			this.skillChainElement = skillChainElement;
			this.collisionGroupElements = collisionGroupElements;
			this.ownerUnitId = ownerUnitId;
			this.ownerTeamId = ownerTeamId;
			this.ownerTransform = ownerTransform;
			// These fields are assigned before any group is made because each group's constructor
			// reads the owner transform back through this controller.
			this.targetDirection = targetDirection;


			// 初期化
			var temp = new Dictionary<int, List<Data.CollisionGroup>>();
			foreach (var item in collisionGroupElements)
			{
				// Records that share an id go into one list and become a single group. For
				// example, ids 5, 5 and 7 give two groups, one of them holding two records.
				var group = temp.TryCreateKey(item.id);

				// 同時発動または交合相対ならば一つの単位に同化
				group.Add(item);
			}
			foreach (var item in temp)
			{
				// 判定生成
				CollisionGroupController collisionGroupController = Context.Collision.CreateCollisionGroupController(this, item.Value.ToArray());
				// Groups are created through Context.Collision, each one starting its origin from
				// the owner's current transform.
				collisionGroups.Add(collisionGroupController);
			}
		}

		/// <summary>
		/// 座標を差し込んで初期化
		/// </summary>
		public SkillCollisionController(
			Data.SkillChain skillChainElement,
			Data.CollisionGroup[] collisionGroupElements,
			int ownerUnitId, int ownerTeamId,
			Vector3 spownPosition, Vector3 spownAngle
		)
		{
			/// X軸。左右方向→の移動が正。←の移動が負
			/// Y軸。上方向↑の移動が正。下方向↓の移動が負
			/// Z軸。奥方向の移動が正。手前方向の移動が負。

			this.skillChainElement = skillChainElement;
			this.collisionGroupElements = collisionGroupElements;
			this.ownerUnitId = ownerUnitId;
			this.ownerTeamId = ownerTeamId;
			this.ownerTransform = ownerTransform;
			this.targetDirection = targetDirection;


			// 初期化
			var temp = new Dictionary<int, List<Data.CollisionGroup>>();
			foreach (var item in collisionGroupElements)
			{
				var group = temp.TryCreateKey(item.id);

				// 同時発動または交合相対ならば一つの単位に同化
				group.Add(item);
			}
			foreach (var item in temp)
			{
				// 判定生成：スキルから見える座標で
				CollisionGroupController collisionGroupController = Context.Collision.CreateCollisionGroupController(this, item.Value.ToArray(), spownPosition, spownAngle);
				// Every group gets the same spawn point and angle, which stay fixed for the
				// group's life.
				collisionGroups.Add(collisionGroupController);
			}
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public virtual void Update()
		{
			// Tracks the skill's elapsed unscaled time; each group keeps its own clock.
			progressTime += Time.unscaledDeltaTime;// 開始時から0とする

			/// `progressTime`をこのまま使うとオーナーがポーズで一時停止したとき、エフェクトが再生されない→子要素の時間は止めてはいけない

			foreach (var collision in collisionGroups)
			{
				collision.Update();
			}
			collisionGroups.RemoveAll((CollisionGroupController group) =>
			{
				// A group is dropped once its isEnable is false, checked after its own Update has
				// run this frame, and is disposed inside the predicate.
				if (!group.isEnable)
				{
					group.Dispose();
					return true;
				}
				else
				{
					return false;
				}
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

			// 各種コリジョンの判定
			var results = new List<HitTestResult>();
			foreach (CollisionGroupController collisionGroup in collisionGroups)
			{
				// Each group applies its own hit history and returns null when disabled or an
				// empty array when nothing hit; both cases are skipped.
				HitTestResult[] hits = collisionGroup.HitTest(target, isInvincible, targetUnitId, targetTeamId, isTestOnely);
				if (hits.IsNullOrEmpty()) { continue; }

				// 結果を確保
				results.AddRange(hits);
			}

			// 判定結果があるかどうか
			if (0 < results.Count)
			{
				// Unlike a group, the skill returns null rather than an empty array when nothing
				// hit, so null here covers both a disabled skill and a miss.
				return results.ToArray();
			}

			// ヒットなし
			return null;
		}

		/// <summary>
		/// 廃棄
		/// </summary>
		public void Dispose()
		{
			// 子要素も破棄
			foreach (var collisionGroup in collisionGroups)
			{
				// Disposing a group in turn disposes its controllers and closes their effects.
				collisionGroup.Dispose();
			}
			collisionGroups.Clear();
		}
#endregion "メソッド"
	}

}
