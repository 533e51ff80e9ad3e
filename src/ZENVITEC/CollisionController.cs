namespace ZENVITEC
{
	using System;
	using System.Diagnostics;
	using UnityEngine;
	using UnityEngine.UI;
	using Solnemex;
	using Solnemex.Extension.Standard;
	using ZENVITEC.Algorithm;

	/// <summary>
	/// コリジョンのコントローラ
	/// </summary>
	public class CollisionController : IDisposable
	{
		static public UtilAbstract Util { get { return UtilAbstract.instance; } }

#region "プロパティ"
		/// <summary>
		/// 状態
		/// </summary>
		virtual public CollisionState state
		{
			get
			{
				var result = CollisionState.Finished;

				if (progressTime < collisionElement.collision_start) { result = CollisionState.Wait; }
				else if (isEnable) { result = CollisionState.Active; }

				return result;
			}
		}

		/// <summary>
		/// コリジョン要素
		/// </summary>
		virtual public Data.Collision collisionElement { get; protected set; }

		/// <summary>
		/// コリジョングループＣ
		/// </summary>
		virtual public CollisionGroupController collisionGroup { get; protected set; }

		/// <summary>
		/// コリジョングループ要素
		/// </summary>
		virtual public Data.CollisionGroup collisionGroupElement { get; protected set; }

		/// <summary>
		/// オーナーのユニットＩＤ
		/// </summary>
		virtual public int ownerUnitId { get { return collisionGroup.ownerUnitId; } }

		/// <summary>
		/// オーナーのチームＩＤ
		/// </summary>
		virtual public int ownerTeamId { get { return collisionGroup.ownerTeamId; } }

		/// <summary>
		/// オーナーの座標
		/// </summary>
		virtual public Transform ownerTransform { get { return collisionGroup.ownerTransform; } }

		/// <summary>
		/// ターゲットの方向
		/// </summary>
		virtual public Vector3 targetDirection { get { return collisionGroup.targetDirection; } }

		/// <summary>
		/// 進行時間
		/// </summary>
		virtual public float progressTime { get; protected set; }

		/// <summary>
		/// 座標
		/// </summary>
		virtual public Vector3 position { get; protected set; }

		/// <summary>
		/// 回転
		/// </summary>
		virtual public Quaternion rotation { get; protected set; }

		/// <summary>
		/// 移動方向
		/// </summary>
		virtual public Vector3 moveDirection { get; protected set; }

		/// <summary>
		/// 有効：
		/// </summary>
		virtual public bool isEnable
		{
			get
			{
				return
					isCollisionEnable ||
					isEffectEnable;
			}
		}

		/// <summary>
		/// 有効：
		/// </summary>
		virtual public bool isCollisionEnable
		{
			get
			{
				return progressTime < collisionElement.collision_life_time;
			}
		}

		/// <summary>
		/// 有効：
		/// </summary>
		virtual public bool isEffectEnable
		{
			get
			{
				return progressTime < collisionElement.effect_life_time;
			}
		}

		/// <summary>
		/// エフェクト表示
		/// </summary>
		virtual public EffectController effectPlayer { get; protected set; }

		/// <summary>
		/// スポーン生成時の方向（判定）
		/// </summary>
		virtual public bool isSpownFowrd
		{
			get
			{
				bool result = false;

				switch (collisionGroupElement.spown_set_type)
				{
				case Data.CollisionSpownSetType.Position:
					result = (collisionGroup.originSpownPosition.z >= 0.0f);
					break;
				case Data.CollisionSpownSetType.DistanceVector:
					if (Mathf.Abs(collisionGroup.originSpownPosition.x) <= 90.0f) { result = true; }
					if (Mathf.Abs(collisionGroup.originSpownPosition.y) <= 90.0f) { result = true; }
					break;
				}

				return result;
			}
		}

		/// <summary>
		/// コリジョン判定
		/// </summary>
		virtual public Sphere3 shapeSphere { get { return collisionElement.CreateShapeSphere(position); } }
		virtual public Cylinder3 shapeSylinder { get { return collisionElement.CreateShapeCylinder(); } }
		virtual public Cone3 shapeCone { get { return collisionElement.CreateShapeCone(position, rotation); } }
		virtual public Capsule3 shapeCapsule { get { return collisionElement.CreateShapeCapsule(position, rotation); } }
#endregion "プロパティ"

#region "メソッド"
		/// <summary>
		/// 初期化
		/// </summary>
		public CollisionController(CollisionGroupController collisionGroup, Data.CollisionGroup collisionGroupElement, Data.Collision collisionElement)
		{
			this.collisionGroup = collisionGroup;
			this.collisionGroupElement = collisionGroupElement;
			this.collisionElement = collisionElement;

			// 初期化
			Vector3 angle = collisionGroup.originSpownRotation;
			// TargetDirectionの回転角度
			if (collisionGroupElement.spown_direction_type == Data.CollisionSpownDirectionType.TargetDirection || collisionElement.hit_generation == Data.CollisionSpownType.Fly)
			{
				angle = Quaternion.LookRotation(targetDirection - collisionGroup.originSpownPosition).eulerAngles;
				// 逆回転：Xを０に
				angle.x = 0.0f;
			}

			///強制ターゲット方向：ターゲットが後ろにいる場合は反転させる）
			if (isSpownFowrd)
			{
				Vector3 originAngle = (Quaternion.Euler(collisionGroup.originSpownRotation) * Vector3.forward);// 常に前方方向をみているとは限らない（奥行きも有効）
				Vector3 targetVector = targetDirection - collisionGroup.originSpownPosition;
				var angleDir = Vector3.Angle(originAngle, targetVector);
				if (Mathf.Abs(angleDir) > 90.0f)
				{
					angle = collisionGroup.originSpownRotation;
				}
			}

			// ターゲットを捉えた角度で回転
			var rot = Quaternion.Euler(angle + collisionGroupElement.optimize_spown_rotation);
			Vector3 dist = Quaternion.Euler(angle) * collisionGroupElement.optimize_spown_set_vector;
			var pos = collisionGroup.originSpownPosition + dist;

			// Eulerベースで求めるとZが加算されてしまう・・・なのでQuaternionで計算
			rotation = rot;
			position = pos;
			moveDirection = rot.ToNormalizeDirection() * collisionGroupElement.move_speed;

			// エフェクト表示
			if (collisionElement.effect_id > 0)
			{
				effectPlayer = Context.Effect.PlayEffect(collisionElement.effect_id, collisionElement.effect_start, collisionElement.effect_duration, true);
				effectPlayer.transform.position = position;
			}

			// サウンド再生
			if (!StringExtension_Standard.IsNullOrEmpty(collisionElement.sound_file))
			{
				Context.Sound.PlaySound(collisionElement.sound_file, position, collisionElement.sound_start);
			}
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public virtual void Update()
		{
			progressTime += Time.unscaledDeltaTime;// 開始時から0とする

			switch (collisionGroupElement.move_type)
			{
			case Data.CollisionMoveType.None:// 移動と当たり判定なし
				break;
			case Data.CollisionMoveType.Still:// 移動なし
				break;
			case Data.CollisionMoveType.Linearly:// 直線
				position += moveDirection * Time.unscaledDeltaTime;
				break;
			case Data.CollisionMoveType.TrackingSelf:// 追尾：自身
				var angle = ownerTransform.rotation.eulerAngles + collisionGroupElement.optimize_spown_rotation;
				/// ターゲットを捉えた角度で回転
				rotation = Quaternion.Euler(angle);
				position = ownerTransform.position + rotation.ToNormalizeDirection(collisionGroupElement.optimize_spown_set_vector);

				// キャラクターの高さを無視してy方向は常に原点に合わせる
				if (collisionGroupElement.is_force_land) { position = new Vector3(position.x, position.y - ownerTransform.position.y, position.z); }
				break;
			case Data.CollisionMoveType.TrackingTarget:// 追尾：ターゲット
				break;
			case Data.CollisionMoveType.TrackingBone:// 追尾：ボーン
				break;
			}

			// 座標はCollision.Updateで管理し、CollisionControllerはその値をセットするだけ
			if (!effectPlayer.IsNull())
			{
				effectPlayer.transform.position = position;
				effectPlayer.transform.rotation = rotation;
			}

#if BUILD_DEBUG
			UpdateHitShapeVisible();
#endif
		}

		/// <summary>
		/// 判定
		/// </summary>
		virtual public HitTestResult HitCheck(Sphere3 target, bool isInvincible, int targetUnitId, int targetTeamId)
		{
			// 有効な場合のみ
			if (!isCollisionEnable) { return null; }
			// ダメージ可能か
			if (collisionElement.damage_kind == Definition.DamageKindType.None) { return null; }
			// 無敵中にダメージを受けるか
			if (collisionElement.rolling_invincible)
			{
				if (isInvincible) { return null; }
			}
			// 判定対称のダメージか
			var isTargetEnemy = EnumExtension.CheckFlag(collisionElement.hit_target, Data.CollisionTargetType.Enemy);
			var isTargetAlly = EnumExtension.CheckFlag(collisionElement.hit_target, Data.CollisionTargetType.Ally);
			var isTargetSelf = EnumExtension.CheckFlag(collisionElement.hit_target, Data.CollisionTargetType.Self);

			var isTarget = false;
			if (isTargetSelf)
			{
				// 自分
				if (ownerUnitId == targetUnitId) { isTarget = true; }
			}
			if (isTargetAlly)
			{
				// 味方
				if ((ownerUnitId != targetUnitId) && (ownerTeamId == targetTeamId)) { isTarget = true; }
			}
			if (isTargetEnemy)
			{
				// 敵
				if (ownerTeamId != targetTeamId) { isTarget = true; }
			}
			if (!isTarget) { return null; }

			// 判定
			Vector3? result = null;
			switch (collisionElement.shape_type)
			{
			case Data.CollisionShapeType.Sphere:
				result = HitTest.Sphere_Sphere(target, shapeSphere);
				break;
			case Data.CollisionShapeType.Capsule:
				result = HitTest.Sphere_Capsule(target, shapeCapsule);
				break;
			case Data.CollisionShapeType.Cone:
				result = HitTest.Sphere_Cone(target, shapeCone);
				break;
			}
			if (!result.HasValue) { return null; }

			// 結果
			var hit = new HitTestResult();
			// 攻撃者のユニットＩＤ
			hit.ownerUnitId = ownerUnitId;
			// 攻撃情報
			hit.skillChain = collisionGroup.skillCollision.skillChainElement;
			hit.collisionGroup = collisionGroupElement;
			hit.collision = collisionElement;
			// ヒット座標
			hit.hitPosition = result.Value;
			// 飛んできた方向
			hit.direction = moveDirection.normalized;

			return hit;
		}

		/// <summary>
		/// 閉じる
		/// </summary>
		virtual public void Close()
		{
			// エフェクト削除
			if (!effectPlayer.IsNull())
			{
				effectPlayer.Close();
			}
		}

		/// <summary>
		/// 廃棄
		/// </summary>
		virtual public void Dispose()
		{
			Close();
		}
#endregion "メソッド"

#region "デバッグ"
		private GameObject debugHitShapeGameObject { get; set; }

		/// <summary>
		/// 当たり判定表示のオン・オフ
		/// </summary>
		/// <param name="visible"></param>
		[Conditional("BUILD_DEBUG")]
		private void ChangeHitShapeVisiable(bool visible)
		{
			if (debugHitShapeGameObject.IsNull()) { return; }
			debugHitShapeGameObject.SetActive(visible);
		}

		/// <summary>
		/// 判定領域の視認化：初期化
		/// </summary>
		/// <param name="element"></param>
		[Conditional("BUILD_DEBUG")]
		private void InitializeHitShapeVisual(Data.Collision element)
		{
			if (element.damage_kind == Definition.DamageKindType.None) { return; }

			// 判定データから生成
			GameObject gameObject = null;
			switch (element.shape_type)
			{
			case Data.CollisionShapeType.Sphere:
				// サイズ
				var sphereDiameter = element.shape_radius * 2.0f;

				// 生成
				var sphereObject = GameObject.CreatePrimitive(PrimitiveType.Sphere);
				Util.RemoveComponent<SphereCollider>(sphereObject);
				// サイズ
				sphereObject.transform.localScale = new Vector3(sphereDiameter, sphereDiameter, sphereDiameter);

				gameObject = sphereObject;
				break;

			case Data.CollisionShapeType.Capsule:
				// サイズ
				var capsuleDiameter = element.shape_radius * 2.0f;

				// 生成
				var capsuleObject = GameObject.CreatePrimitive(PrimitiveType.Sphere);
				Util.RemoveComponent<SphereCollider>(capsuleObject);
				// サイズ
				capsuleObject.transform.localScale = new Vector3(capsuleDiameter, capsuleDiameter, element.shape_length);

				gameObject = capsuleObject;
				break;

			case Data.CollisionShapeType.Cone:
				// サイズ
				var coneDiameter = element.shape_radius * 2.0f;

				// 生成
				var bodyObject = GameObject.CreatePrimitive(PrimitiveType.Capsule);
				Util.RemoveComponent<CapsuleCollider>(bodyObject);
				// サイズ
				bodyObject.transform.localScale = new Vector3(coneDiameter, coneDiameter, element.shape_length);

				gameObject = bodyObject;
				break;
			}
			if (gameObject.IsNull()) { return; }
			gameObject.name = "[Collision]" + element.id;

			// メッシュ設定
			var meshFilter = Util.GetComponent<MeshFilter>(gameObject);
			meshFilter.mesh.SetIndices(meshFilter.mesh.GetIndices(0), MeshTopology.LineStrip, 0);

			// 描画
			var meshRenderer = Util.GetComponent<MeshRenderer>(gameObject);
			meshRenderer.material.color = Color.yellow;
			meshRenderer.material = Resources.Load<Material>("Sprites-Default");

			gameObject.transform.position = position;
			gameObject.transform.rotation = rotation;

			// 保存
			debugHitShapeGameObject = gameObject;
		}

		/// <summary>
		/// 判定領域の視認化：更新
		/// </summary>
		[Conditional("BUILD_DEBUG")]
		private void UpdateHitShapeVisible()
		{
			if (debugHitShapeGameObject.IsNull()) { return; }

			debugHitShapeGameObject.transform.position = position;
			debugHitShapeGameObject.transform.rotation = rotation;

			var meshRenderer = Util.GetComponent<MeshRenderer>(debugHitShapeGameObject);
			switch (state)
			{
			case CollisionState.Wait:
				meshRenderer.material.color = Color.yellow;
				break;
			case CollisionState.Active:
				meshRenderer.material.color = Color.red;
				break;
			case CollisionState.Finished:
				meshRenderer.material.color = Color.gray;
				break;
			}
		}

		/// <summary>
		/// 判定領域の視認化：廃棄
		/// </summary>
		[Conditional("BUILD_DEBUG")]
		private void DisposeDebug()
		{
			if (debugHitShapeGameObject.IsNull()) { return; }
			Util.DestroyGameObject(debugHitShapeGameObject);
		}
#endregion "デバッグ"
	}

}
