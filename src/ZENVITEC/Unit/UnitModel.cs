/*
 * Loads a unit's model from an asset bundle, then drives its per-frame movement, animation and
 * attached effects. LoadUnitModel is a coroutine that must finish before Update or any other call.
 * It assigns transform, animation, charCtrl, renderers and the master animation rig that every
 * other method reads. Each Update integrates moveDirection plus a one-frame forceVelocity into a
 * CharacterController move, then pins the shadow to the ground height. Motion-driven movement
 * plays a clip on a dummy bone under a separate Animation and turns that bone's frame-to-frame
 * offset into world velocity. Ground and water checks are cached lazily, and the ground cache is
 * cleared after every movement step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Solnemex;
using Solnemex.Extension.Standard;
using ZENVITEC.Context;

namespace ZENVITEC.Unit
{
	public class UnitModel
	{
		#region Read Only

		/// <summary>
		/// Motion ids whose load is in progress; PlayAnimation(int) does not start a second load
		/// for an id found here.
		/// </summary>
		readonly List<int> _loadingMotionIdList = new List<int>();

		// cache
		Transform _shadowTra = null;
		/// <summary>
		/// Null here means both "not checked yet" and "no water", so checkedWaterHeight is what
		/// tells the two apart.
		/// </summary>
		float? _waterHeight = null;

		#endregion


		#region Instance
		/// <summary>
		/// Velocity in units per second that persists across frames; gravity accumulates into its
		/// y, and ExecMove scales it by deltaTime.
		/// </summary>
		protected Vector3 moveDirection;
		/// <summary>
		/// One-frame velocity: ExecMove zeroes it after each move, so any push (see BlowOff) must
		/// be added again every frame.
		/// </summary>
		protected Vector3 forceVelocity;
		public UnitModel() {}

		private Solnemex.UtilAbstract Util {
			get { return Solnemex.UtilAbstract.instance; }
		}

		private MasterDataManager masterDataManager {
			get { return SystemManager.instance.masterDataManager; }
		}

		private CoroutineManager coroutineManager {
			get { return SystemManager.instance.coroutineManager; }
		}

		#endregion


		#region Delegate

		protected virtual UnitModule parent {
			get;
			set;
		}

		public GameObject unitGameObject {
			get;
			protected set;
		}

		protected Renderer[] renderers {
			get;
			set;
		}

		protected Shader[] defaultShaders {
			get;
			set;
		}

		public bool isRendering {
			get;
			protected set;
		}

		#endregion


		#region Declaration of Unit

		/// <summary>
		/// ユニットのモデルを読み込む
		/// </summary>
		/// <returns>The unit model.</returns>
		/// <param name="parent">UnitModuleの親</param>
		public virtual IEnumerator LoadUnitModel(UnitModule parent, int unitId) {
			// Flags are set first so the first Update after loading moves the unit, applies
			// gravity and treats it as visible.
			isCalcMovement = true;
			isCalcGravity = true;
			isRendering = true;
			this.parent = parent;

			// One charge slot per skill instance; SetChargeEffect ignores indices at or beyond
			// this length.
			chargeObjects = new GameObject[parent.skillController.skillInstances.Length];

			Data.Unit info = SystemManager.instance.masterDataManager.unit.Find(unitId);
			GameObject unitObj = null;

			// Waits until the bundle at model_path plus ".unity3d" is loaded; the callback stores
			// its main asset, which is then instantiated.
			yield return Load.LoadManagedAssetBundle((bundle) => unitObj = bundle.MainAsset(), info.model_path + ".unity3d");
			unitGameObject = Util.InstantiateGameObject(unitObj);
			transform = unitGameObject.transform;
			animation = unitGameObject.GetComponent<Animation>();
			// The model may ship without an Animation component, so one is added to let the
			// animation methods run.
			if (animation.IsNull())
				animation = unitGameObject.AddComponent<Animation>();

			charCtrl = unitGameObject.AddComponent<CharacterController>();
			hipsTransform = Util.FindReference<Transform>(unitGameObject, Environment.Unit.HipsName);

			// The shadow effect is created asynchronously and, when created, parented to the unit;
			// MoveShadow then corrects only its height each frame.
			yield return Effect.CreateEffect(Environment.Unit.ShadowEffectId, (effect) => shadowObject = effect);
			if (!shadowObject.IsNull())
				shadowTra.parent = transform;

			// Master rig: an object with its own Animation under the unit, with masterBone as its
			// child. SetupMotionMove plays a copied clip here so that masterBone's local position
			// can be read as the motion's displacement.
			GameObject masterAnim = new GameObject(Environment.Unit.MasterAnimName, new System.Type[] { typeof(Animation) });
			masterAnim.transform.SetParent(transform);
			masterAnimation = masterAnim.GetComponent<Animation>();

			GameObject master = new GameObject(Environment.Unit.MasterRootName);
			masterBone = master.transform;
			masterBone.SetParent(masterAnim.transform);

			// Runs after AddComponent, so charCtrl already exists.
			SetUpCharCtrl();

			unitGameObject.layer = LayerMask.NameToLayer(Environment.LayerNames.Unit);
			// Plays the idle motion by id; when its clip is absent, this starts a load instead of
			// playing.
			PlayAnimation(Environment.Unit.SystemMotion.Standby);

			renderers = Util.GetComponentsInChildren<Renderer>(unitGameObject);
			// Original shaders are captured per renderer, index-aligned with renderers, so a fade
			// can restore each one after switching to the transparent shader.
			defaultShaders = new Shader[renderers.Length];
			for (int i = 0; i < renderers.Length; i++) {
				defaultShaders[i] = renderers[i].material.shader;
			}
		}

		/// <summary>
		/// Movement runs first. UpdateMovement clears the ground cache, so MoveShadow's groundY is
		/// re-queried at the position reached this frame.
		/// </summary>
		public virtual void Update() {
			UpdateMovement();
			UpdateEffect();
		}

		/// <summary>
		/// 指定秒数フェード処理を行いながら表示・非表示を行う
		/// </summary>
		/// <returns>Coroutine Action</returns>
		/// <param name="isRendering">To be drawn true</param>
		/// <param name="delay">Wait time until the start of processing</param>
		/// <param name="duration">Time required for fade processing</param>
		public virtual Coroutine SetRenderWithFade(bool isRendering, float delay, float duration) {
			// Runs on the shared coroutine manager; yielding the returned Coroutine waits for the
			// fade to end.
			return coroutineManager.StartCoroutine(SetRenderWithFadeTask(isRendering, delay, duration));
		}

		protected virtual IEnumerator SetRenderWithFadeTask(bool isRendering, float delay, float duration) {
			// The flag changes at once, before the delay and the fade.
			this.isRendering = isRendering;

			// Alpha runs from start by diff over duration. Fade-in goes 0 to 1, fade-out 1 to 0.
			// For a fade-out with duration 0.5 at time 0.25, alpha is 1 - 0.25/0.5 = 0.5.
			float start = (isRendering) ? 0f : 1f;
			float diff = (isRendering) ? 1f : -1f;

			if (delay > 0)
				yield return new WaitForSeconds(delay);

			// All renderers switch to a transparent shader for the fade. On fade-in they are
			// enabled here so they show while alpha rises.
			var transparentShader = Shader.Find("AVABEL/Chara_shader/chara_trans");
			Color[] colors = new Color[renderers.Length];
			for (int i = 0; i < renderers.Length; i++) {
				colors[i] = renderers[i].material.color;
				renderers[i].material.shader = transparentShader;
				if (isRendering)
					renderers[i].enabled = true;
			}

			float time = 0f;
			// Time is clamped to duration, so the last pass writes the exact end alpha and then
			// leaves through the break below.
			while (time <= duration) {
				float value = start + diff * (time / duration);
				for (int i = 0; i < renderers.Length; i++) {
					colors[i].a = value;
					renderers[i].material.color = colors[i];
				}

				// Ends only after the frame that wrote alpha at time == duration; without the
				// clamp below, the loop could exit before writing the final value.
				if (time == duration)
					break;

				time += Time.deltaTime;
				if (time > duration)
					time = duration;
				
				yield return null;
			}

			// Default shaders come back after the fade, whatever the final alpha. A fade-out
			// therefore ends with the original shader, alpha 0 and disabled renderers.
			for (int i = 0; i < renderers.Length; i++) {
				renderers[i].material.shader = defaultShaders[i];
				renderers[i].enabled = isRendering;
			}
		}

        /// <summary>
        /// Toggles renderers at once, with no fade and no shader change.
        /// </summary>
        public virtual void SetRendering(bool isRendering)
        {
			for (int i = 0; i < renderers.Length; i++)
			{
				renderers[i].enabled = isRendering;
			}

			this.isRendering = isRendering;
		}

		public virtual bool AdjustVelocity(ref Vector3 velocity) {
			// Collision shaping is delegated to UnitContext; ExecMove treats a true result as a
			// collision and counts it in moveCancelTime.
			return UnitContext.AdjustVelocity(parent, ref velocity);
		}

		protected virtual bool CheckNearGrounded(ref float groundPosY) {
			return UnitContext.CheckNearGrounded(parent, ref groundPosY);
		}

		protected virtual float? CheckWaterHeight() {
			return UnitContext.CheckWaterHeight(parent);
		}

		#endregion


		#region Motion

		public Animation animation {
			get;
			protected set;
		}

		// モーション移動のための一時アニメーション.
		public Animation masterAnimation {
			get;
			protected set;
		}

		// モーション移動のためのダミーボーン.ここにアニメーションを当てて移動量を計算する.
		public Transform masterBone {
			get;
			protected set;
		}

		protected List<int> loadingMotionIdList {
			get { return _loadingMotionIdList; }
		}

		/// <summary>
		/// アニメーション追加
		/// </summary>
		/// <param name="sources">Sources.</param>
		protected virtual void AddSystemAnimation(AssetBundle sources) {
			AnimationClip[] clips = sources.LoadAllAssets<AnimationClip>();
			foreach (AnimationClip clip in clips) {
				// Clips are keyed by the text after the last underscore, so "x_101" is stored as
				// "101", matching PlayAnimation(int)'s motionId.ToString() lookup. A name without
				// an underscore gives LastIndexOf -1, so the full name is kept.
				this.animation.AddClip(clip, clip.name.Substring(clip.name.LastIndexOf('_') + 1));
			}
		}

		/// <summary>
		/// アニメーションレングスを取得する
		/// </summary>
		/// <returns>The animation length.</returns>
		/// <param name="animName">Animation name.</param>
		public virtual float GetAnimationLength(string animName) {
			var clip = this.animation.GetClip(animName);
			// A missing clip yields length 0 rather than an exception.
			return (!clip.IsNull()) ? clip.length : 0f;
		}

		/// <summary>
		/// アニメーションを再生する
		/// </summary>
		/// <param name="motionType">Motion type.</param>
		/// <param name="fadeTime">フェード時間</param>
		public virtual void PlayAnimation(int motionId, float? fadeTime = null) {
			// With no clip for this id, the method only starts a load, and this call does not play
			// it, so the caller must request it again.
			if (this.animation.GetClip(motionId.ToString()).IsNull()) {
				if (loadingMotionIdList.Contains(motionId)) return;
				coroutineManager.StartCoroutine(Context.UnitContext.LoadSkillMotion(this.animation, motionId));
			} else {
				PlayAnimation(motionId.ToString(), fadeTime);
			}
		}

		/// <summary>
		/// アニメーションを再生する
		/// </summary>
		/// <param name="animName">アニメーション名</param>
		/// <param name="fadeTime">フェード時間/未指定:フェードせずに切り替え</param>
		public virtual void PlayAnimation(string animName, float? fadeTime = null) {
			if (fadeTime != null) {
				// A null fadeTime switches hard with Play; otherwise the clip blends in with
				// CrossFade over fadeTime seconds.
				this.animation.CrossFade(animName, fadeTime.Value);
			} else {
				this.animation.Play(animName);
			}
		}

		/// <summary>
		/// 指定モーションの次に再生するアニメーションをセットする
		/// </summary>
		/// <param name="animName">アニメーション名</param>
		/// <param name="fadeTime">フェード時間/未指定:フェードせずに切り替え</param>
		public virtual void PlayAnimationNext(string animName, float? fadeTime = null) {
			if (fadeTime != null) {
				// The queued variants start after the current animation ends instead of replacing
				// it.
				this.animation.CrossFadeQueued(animName, fadeTime.Value);
			} else {
				this.animation.PlayQueued(animName);
			}
		}


		public virtual void StopAnimation() {
			this.animation.Stop ();
		}


		public virtual bool StopAnimation(int stopAnim) {
			return StopAnimation(stopAnim.ToString());
		}


		public virtual bool StopAnimation(string stopAnim) {
			// Stop() halts every animation on the component, not just stopAnim; it is called only
			// when stopAnim is playing, and the result reports that.
			if (this.animation.IsPlaying(stopAnim)) {
				this.animation.Stop();
				return true;
			}
			return false;
		}

		/// <summary>
		/// モーションを停止する.コルーチンごしに全てのモーションを一時停止する際に利用する.
		/// </summary>
		public virtual void PauseAnimationStart() {
			// Speed 0 on every state freezes playback and keeps its time. PauseAnimationEnd sets
			// 1.0, so any other speed set before the pause is lost.
			foreach (AnimationState state in this.animation) {
				state.speed = 0.0f;
			}
		}

		/// <summary>
		/// 再生中だったモーションを再開する.
		/// </summary>
		public virtual void PauseAnimationEnd() {
			foreach (AnimationState state in this.animation) {
				state.speed = 1.0f;
			}
		}


		#region ModeMove

		/// <summary>
		/// masterBone's local position at the previous GetBoneAnimMove call; the two are subtracted
		/// to get the per-frame displacement.
		/// </summary>
		protected Vector3 previousMasterPosition {
			get;
			set;
		}

		/// <summary>
		/// Lets CalcMoveMotion finish only after it has produced a direction at least once.
		/// </summary>
		protected bool isMotionMovedOnce {
			get;
			set;
		}

		public bool isMotionMoving {
			get;
			protected set;
		}

		/// <summary>
		/// Euler angles holding only the unit's yaw at setup; both movement calculations rotate by
		/// it, even if the unit turns later.
		/// </summary>
		protected Vector3 baseMotionMoveDirection {
			get;
			set;
		}

		protected Vector3 previousAnimationMoveDirection {
			get;
			set;
		}

		protected bool isIgnoreAnimGravity {
			get;
			set;
		}

		/// <summary>
		/// モーション移動のセットアップ。１フレームだけアニメションを見て移動量を算出するためのもの。
		/// 移動専用アニメーション/クリップが存在しない時用.アニメーションをボーン１つのみに対して当てることで移動量を算出する.抽出可能な範囲に制約がある.
		/// </summary>
		/// <param name="animName">Animation name.</param>
		/// <param name="isIgnoreGravity">True to disable gravity.</param>
		public virtual void SetupMotionMove(string animName, bool isIgnoreGravity) {
			// All motion-move state is reset, so a new setup does not inherit the previous
			// motion's positions.
			isMotionMovedOnce = false;

			// ステートを移動中に変更.
			isMotionMoving = true;

			// 移動に使用する角度を変数に遺憾。途中で移動方向が変わっても基準の角度は使用し続ける.
			baseMotionMoveDirection = new Vector3(0, transform.eulerAngles.y, 0);

			// ローカル移動量計算用に基準値を初期化.
			previousMasterPosition = Vector3.zero;

			//1フレーム前のアニメーション再生による移動量を保存.
			previousAnimationMoveDirection = Vector3.zero;

			// The bone is reset together with previousMasterPosition, so the first delta is
			// measured from the origin.
			masterBone.localPosition = Vector3.zero;

			this.isIgnoreAnimGravity = isIgnoreGravity;

			//== anim ==
			if (masterAnimation.GetClip (animName).IsNull ()) {
				//クリップがなかったらコピー
				AnimationClip clip = animation.GetClip(animName);
				if (!clip.IsNull ()) {
					// The clip is copied from the model's Animation into masterAnimation once
					// under the same name; later setups reuse it. With neither copy available, the
					// method returns without playing.
					masterAnimation.AddClip (clip, animName);
				} else {
					//もとのアニメーションが抽出できなかった
					return;
				}
			}
			// Re-enabled because StopMotionMove disables masterAnimation.
			this.masterAnimation.enabled = true;
			this.masterAnimation.Play (animName);
		}

		/// <summary>
		/// モーション移動の計算を毎フレーム呼び出す。
		/// </summary>
		/// <param name="currentMotion">Current motion.</param>
		/// <returns>true:移動終了</returns>
		public virtual bool CalcMoveMotion(Data.MoveMotion currentMotion, float currentTime, ref Vector3? retMoveDirection) {
			// Before start, returns false and leaves retMoveDirection unchanged. For start 0.2 and
			// duration 0.5: at 0.1 nothing happens; at 0.3 a direction is set; at 0.8 (>= 0.7) it
			// returns true and resets isMotionMovedOnce.
			if (currentTime >= currentMotion.start) {
				if (isMotionMovedOnce && (currentTime >= currentMotion.start + currentMotion.duration)) {
					isMotionMovedOnce = false;
					return true;
				}
				else {
					//行列生成の計算量  => 計算回数を控える事で、パフォーマンスがかなり改善される。
					var matrix = Matrix4x4.identity;
					// Pitch comes from rotate_v and yaw from rotate_h, added to the base yaw. The
					// direction is the rotated forward scaled by speed, recomputed on every call
					// inside the window. With base yaw 90, no extra rotation and speed 3, the
					// result is (3,0,0).
					var rotation = new Vector3((float)currentMotion.rotate_v, (float)currentMotion.rotate_h, 0);
					matrix.SetTRS(Vector3.zero, Quaternion.Euler(baseMotionMoveDirection + rotation), Vector3.one );

					retMoveDirection = matrix.MultiplyVector(Vector3.forward) * (float)currentMotion.speed;
					isMotionMovedOnce = true;
				}
			}
			return false;
		}

		/// <summary>
		/// アニメーションによる移動量を得る.
		/// </summary>
		/// <returns>移動量(ワールド座標)</returns>
		/// <param name="oldMoveDirection">移動方向。アニメーション遷移時に移動力を引き継ぐ.</param>
		public virtual Vector3 CalcAnimMove(Vector3 oldMoveDirection) {
			var animDeltaPos = Vector3.zero;

			//移動中の全アニメーションの移動量を計算.移動中にアニメーションが変わったとき用.
			var boneAnimMove = GetBoneAnimMove();

			// When gravity is ignored, the result is bone velocity minus the caller's current
			// velocity, so adding it back gives the bone velocity. Otherwise it is the change in
			// bone velocity since the last call: (0,0,2) then (0,0,3) gives (0,0,1).
			if (isIgnoreAnimGravity)
			{
				// アニメーションによる移動力 + 重力(Y軸の移動力)で移動量を計算
				animDeltaPos = boneAnimMove - oldMoveDirection;
			}
			else
			{
				//一瞬前のアニメーション移動量で現在のアニメーション移動量を減算して差分を求める
				animDeltaPos = boneAnimMove - previousAnimationMoveDirection;
			}

			// Stored in both modes so the next non-gravity call differences against this frame.
			previousAnimationMoveDirection = boneAnimMove;

			return animDeltaPos;
		}

		/// <summary>
		/// ドーム移動ボーンによるアニメーション量を得る.
		/// ボーンのLocalPositionを基準原点に対して取得するため、必ず１フレーム分のアニメーションであること.
		/// 移動量はAnimから得られるためカメラのアングル（Rotate）によらず、アニメーションの３要素に対応する.
		/// </summary>
		/// <returns>アニメーションによる移動量(ワールド座標)</returns>
		public virtual Vector3 GetBoneAnimMove() {
			// Local displacement divided by deltaTime gives units per second, rotated by the base
			// yaw into world space. A 0.1 move along local z over 0.02 s is 5 forward; with yaw 90
			// it becomes (5,0,0). A second call in the same frame returns zero, since the stored
			// position has already caught up.
			var diff = (masterBone.localPosition - previousMasterPosition) / Time.deltaTime;
			var matrix = Matrix4x4.identity;
			matrix.SetTRS(Vector3.zero,
				Quaternion.Euler (baseMotionMoveDirection),
				Vector3.one);

			var retMoveDirection = matrix.MultiplyVector(diff);

			//一瞬前のアニメーションの位置データを保存
			previousMasterPosition = masterBone.localPosition;

			return retMoveDirection;
		}

		/// <summary>
		/// アニメーション移動を停止する。アニメーション最終フレームの移動量をもつ座標情報を取得する
		/// </summary>
		/// <returns>最終フレームの移動量。アニメーションをしていない場合は前回の値。</returns>
		public virtual Vector3 StopMotionMoveAndGetDirection() {
			// With no motion move active, the current velocity is returned unchanged.
			if (!isMotionMoving) {
				//アニメーション移動していない場合は保存してある移動方向を返す
				return moveDirection;
			}

			//何かしら移動している途中の場合
			var retVelocity = moveDirection;
			Vector3 retDirection = Vector3.zero;
			//移動方向をアニメーションの最終値に更新する
			StopMotionMove();
			//更新された移動方向を取得する
			retDirection = moveDirection;

			//下記はジャンプ移動途中だったものを再セットする
			moveDirection = retVelocity;
			return retDirection;
		}

		/// <summary>
		/// モーション中のアニメーション移動を停止する.
		/// </summary>
		public virtual void StopMotionMove() {
			// Repeated calls do nothing once motion movement has stopped.
			if (!isMotionMoving) {
				return;
			}

			//ステートを通常に変更.
			isMotionMoving = false;

			//base止めの処理でアニメーション移動量にギャップが出ないよう調整する.
			if (!UnitGameData.JumpState.OnAir.CheckFlag(parent.jumpState)) {
				// Only when the jump state lacks the in-air flag are x, z and y cleared; an
				// airborne unit keeps its velocity.
				Stop (true);
			}

			// マスターアニメーションを停止.
			this.masterAnimation.Stop ();
			// Disabled so masterBone is no longer animated until the next SetupMotionMove.
			this.masterAnimation.enabled = false;
		}

		#endregion


		#region Effect

		/// <summary>
		/// shadow 起動時に動的に作成する影エフェクト
		/// </summary>
		/// <value>The shadow object.</value>
		protected GameObject shadowObject {
			get;
			set;
		}

		/// <summary>
		/// charge 起動時に動的に作成するを掲げるエフェクト
		/// </summary>
		/// <value>The charge objects.</value>
		protected GameObject[] chargeObjects {
			get;
			set;
		}

		/// <summary>
		/// splash 起動時に自動的に作成する水面エフェクト
		/// </summary>
		/// <value>The splash object.</value>
		protected GameObject splashObject {
			get;
			set;
		}

		/// <summary>
		/// ripple 起動時に自動的に作成する水面エフェクト
		/// </summary>
		/// <value>The ripple object.</value>
		protected GameObject rippleObject {
			get;
			set;
		}

		protected Transform shadowTra {
			get {
				// The shadow's Transform is fetched once, when a shadow exists and nothing is
				// cached; while shadowObject is null, the cached value (initially null) is
				// returned.
				if (shadowObject.IsNull() == false && _shadowTra.IsNull()) {
					return (_shadowTra = shadowObject.transform);
				} else {
					return _shadowTra;
				}
			}
		}

		/// <summary>
		/// Checked water height
		/// </summary>
		protected bool checkedWaterHeight {
			get;
			set;
		}

		/// <summary>
		/// 水面（海）の高さ
		/// </summary>
		/// <value>The water height.</value>
		protected float? waterHeight {
			get {
				// UnitContext is queried on first access only. The result, including null for no
				// water, stays for the model's life, since the flag is only set here.
				if (checkedWaterHeight) {
					return _waterHeight;
				}

				checkedWaterHeight = true;
				return _waterHeight = Context.UnitContext.CheckWaterHeight(parent);
			}
		}

		protected bool isHitWater {
			get { 
				float? height = waterHeight;
				// Water counts as hit when its surface is at or above the ground below the unit:
				// water 1.0 over ground 0.5 gives true.
				return height.HasValue && waterHeight.Value >= groundY;
			}
		}

		/// <summary>
		/// エフェクト位置更新
		/// </summary>
		protected virtual void UpdateEffect() {
			MoveShadow();
		}

		/// <summary>
		/// 影の移動
		/// </summary>
		protected virtual void MoveShadow() {
			if (shadowObject.IsNull()) {
				return;
			}

			Vector3 shadowPos = shadowTra.position;
			// Only y changes; x and z follow the parent. The shadow sits a fixed offset above the
			// current ground height.
			shadowPos.y = groundY + Environment.Unit.ShadowHeightOffset;
			shadowTra.position = shadowPos;
		}

		/// <summary>
		/// しぶきの生成
		/// </summary>
		protected virtual void UpdateSplash() {
			if (isHitWater && splashObject.IsNull()) {
			}

			if (splashObject.IsNull()) {
				return;
			}

			if (!isHitWater) {
			}
		}

		/// <summary>
		/// 水面のゆれの生成
		/// </summary>
		protected virtual void UpdateRipple() {
			if (isHitWater && rippleObject.IsNull()) {
			}

			if (rippleObject.IsNull()) {
				return;
			}

			if (!isHitWater) {
				Util.DestroyUnityObject (rippleObject);
			}
		}

		/// <summary>
		/// チャージエフェクトを準備する.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="chargeLv">Charge lv.</param>
		public virtual void SetChargeEffect(int index, int? chargeLv) {
			// Out-of-range indices are ignored. An existing effect in the slot is destroyed first,
			// so a null chargeLv just clears the slot.
			if (this.chargeObjects.Length <= index) {
				return;
			}

			if (!chargeObjects[index].IsNull()) {
				Util.DestroyUnityObject (chargeObjects [index]);
			}

			if (!chargeLv.HasValue) {
				return;
			}

			chargeObjects [index] = UnitContext.GetChargeEffect (chargeLv.Value);
			Transform chargeTra = chargeObjects [index].transform;
			chargeTra.parent = transform;
			// The new effect is parented to the unit at a fixed local height above its origin.
			chargeTra.localPosition = new Vector3(0f, 0.95f, 0f);
		}

		/// <summary>
		/// 影の表示切り替え
		/// </summary>
		/// <param name="isActive">If set to <c>true</c> is active.</param>
		public virtual void SetActiveShadow(bool isActive) {
			// Does nothing when no shadow was created at load.
			if (!shadowObject.IsNull()) {
				shadowObject.SetActive(isActive);
			}
		}

		#endregion


		#region Movement

		public Transform transform {
			get;
			protected set;
		}

		// 移動を制御するコンポーネント.
		public CharacterController charCtrl {
			get;
			protected set;
		}

		public Transform hipsTransform
		{
			get;
			protected set;
		}

		/// <summary>
		/// Gets the direction of the move.
		/// </summary>
		/// <returns>移動量</returns>
		public Vector3 GetMoveDirection() {
			return moveDirection;
		}

        public void SetMoveDirection(Vector3 dir)
        {
			moveDirection = dir;
        }

		/// <summary>
		/// Gets the force velocity.
		/// </summary>
		/// <returns>The force velocity.</returns>
		public Vector3 GetForceVelocity() {
			return forceVelocity;
		}

		public bool isCalcMovement {
			get;
			protected set;
		}

		#region Jump
		protected virtual float jumpRiseTime {
			get {
				// Time to reach the apex, v / g; for example JumpSpeed 10 and Gravity 20 give 0.5
				// s.
				return Environment.Unit.JumpSpeed / Environment.Unit.Gravity;
			}
		}

		/// <summary>
		/// Base height that JumpUp adds its parabola to when computing the target y.
		/// </summary>
		protected float jumpStartHeight {
			get;
			set;
		}
		#endregion

		/// <summary>
		/// Seconds of consecutive frames with a collision; the first free move resets it to 0.
		/// </summary>
		public float moveCancelTime {
			get;
			protected set;
		}
		#endregion


		#region Ground
		float _groundY = 0.0f;
		bool? _isGroundedOrNear = null;

		/// <summary>
		/// Both this and groundY fill the cache with a single CheckNearGrounded call, which also
		/// writes _groundY. UpdateMovement clears the cache each frame.
		/// </summary>
		public virtual bool isGroundedOrNear {
			get {
				if(_isGroundedOrNear == null) {
					_isGroundedOrNear = CheckNearGrounded (ref _groundY);
				}
				return (_isGroundedOrNear == true);
			}
		}

		protected float groundY {
			get {
				if (_isGroundedOrNear == null) {
					_isGroundedOrNear = CheckNearGrounded (ref _groundY);
				}
				return _groundY;
			}
		}

		public virtual bool isGrounded {
			// Reflects the CharacterController's last Move, unlike isGroundedOrNear, which comes
			// from the UnitContext ground query.
			get { return charCtrl.isGrounded; }
		}
		#endregion


		#region Gravity
		/// <summary>
		/// 重力を掛けるかどうか.
		/// </summary>
		/// <remarks>
		/// ジャンプ時文は事前時など必要に応じて
		/// </remarks>
		public virtual bool isCalcGravity {
			get;
			protected set;
		}
		#endregion


		#region Collision
		/// <summary>
		/// 吹き飛ばし開始時点での速度
		/// </summary>
		/// <value>The velocity.</value>
		protected virtual Vector3 blowOffVelocity {
			get;
			set;
		}
		#endregion


		/// <summary>
		/// 移動コンポーネントのセットアップ
		/// </summary>
		protected virtual void SetUpCharCtrl() {
			charCtrl.height = Environment.Unit.CharCtrl.Height;
			charCtrl.radius = Environment.Unit.CharCtrl.Radius;
			charCtrl.slopeLimit = Environment.Unit.CharCtrl.SlopeLimit;
			charCtrl.stepOffset = Environment.Unit.CharCtrl.StepOffset;
			charCtrl.center = Environment.Unit.CharCtrl.Center;
		}

		/// <summary>
		/// ユニット移動処理.
		/// </summary>
		protected virtual void UpdateMovement() {
			// isCalcGravity returns to true after every step, so SetGravity(false), JumpStart and
			// JumpUp suppress gravity only for the next ExecMove unless called again each frame.
			if (isCalcMovement) {
				ExecMove();
			}

			_isGroundedOrNear = null;	// 今回の移動後位置で再判定する.
			isCalcGravity = true;
		}

		/// <summary>
		/// ユニット移動処理.
		/// </summary>
		protected virtual void ExecMove() {
			// 重力計算.
			if (isCalcGravity) {
				// Gravity accumulates in moveDirection.y, so fall speed grows across frames until
				// something overwrites it.
				moveDirection.y -= Environment.Unit.Gravity * Time.deltaTime;
			}

			// Per-frame displacement: moveDirection (0,0,4) plus force (1,0,0) at dt 0.02 gives
			// (0.02,0,0.08).
			Vector3 moveVelocity = (moveDirection + forceVelocity) * Time.deltaTime;

			bool isCollide = false;

			// With the NoCollision flag set, AdjustVelocity is skipped and moveVelocity passes
			// unchanged.
			if (!UnitGameData.UnitState.NoCollision.CheckFlag(parent.state)) {
				isCollide = AdjustVelocity(ref moveVelocity);
			}

			// forceは消去.
			forceVelocity = Vector3.zero;

			//パワードライブのための足場補正
			if (isGroundedOrNear && isCalcGravity) {
				// Pulls the unit down onto the ground under it while gravity applies: at y 10.3
				// over ground 10.0, a further -0.3 is added.
				moveVelocity.y -= (transform.position.y - groundY);
			}

			// moveDirectionで移動.
			isCollide |= (charCtrl.Move(moveVelocity) & CollisionFlags.Sides) > 0;

			if (isCollide) {
				moveCancelTime += Time.deltaTime;
			}
			else {
				moveCancelTime = 0f;
			}
		}

		/// <summary>
		/// 重力を処理するかどうかを設定する
		/// </summary>
		/// <param name="isUse">If set to <c>true</c> is use.</param>
		public virtual void SetGravity(bool isUse) {
			isCalcGravity = isUse;
		}


		/// <summary>
		/// ユニット移動
		/// </summary>
		/// <param name="direction">移動力</param>
		public virtual void Move(Vector2 direction) {
			// ２次元前提の処理なので、強制的にXZ平面として扱う.
			Move(new Vector3(direction.x, 0, direction.y), false);
		}

		/// <summary>
		/// ユニット移動
		/// </summary>
		/// <param name="direction">移動方向</param>
		/// <param name="isForceAir">強制移動するかどうか</param>
		public virtual void Move(Vector2 direction, bool isForceAir) {
			// ２次元前提の処理なので、強制的にXZ平面として扱う.
			Move(new Vector3(direction.x, 0, direction.y), isForceAir);
		}

		/// <summary>
		/// ユニット移動
		/// </summary>
		/// <param name="direction">移動力</param>
		public virtual void Move(Vector3 direction) {
			Move(direction, false);
		}

		/// <summary>
		/// ユニット移動（空中限定）
		/// </summary>
		/// <param name="direction">速度</param>
		public virtual void Move(Vector3 direction, bool isForceinAir) {
			//強制指定でなければ地上はスキップ
			if (isGroundedOrNear == false && isForceinAir == false) {
				// Away from the ground and not forced, the request is dropped, so airborne
				// velocity is kept.
				return;
			}

			// The whole vector is replaced, including y, so accumulated fall speed becomes
			// direction.y; it is 0 from the Vector2 overloads.
			moveDirection = direction;

			// 方向を向く
			LookAt(unitGameObject.transform.position + moveDirection);
		}

		/// <summary>
		/// 注視点の指定.
		/// </summary>
		/// <param name="lookPos">Look position.</param>
		/// <param name="isForceAxis"> false:XZ平面l中で方向を決める tru : 高低差も考慮</param>
		public virtual void LookAt(Vector3 lookPos, bool isForceAxis = false )
		{
			Vector3 dir = Vector3.zero;
			if (isForceAxis)
			{
				dir = lookPos;
			}
			else
			{
				// XZ平面上で方向を決める
				dir = new Vector3(lookPos.x, transform.position.y, lookPos.z);
			}

			// Unless isForceAxis is set, the target's y is flattened to the unit's own height, so
			// the unit only yaws.
			transform.LookAt(dir);
		}

		/// <summary>
		/// Xが0,Zが0になるように停止する.
		/// </summary>
		public virtual void Stop(bool isForceY = false) {
			moveDirection.x = 0;
			moveDirection.z = 0;
			moveDirection.y = isForceY ? 0 : moveDirection.y;
		}

		/// <summary>
		/// ジャンプ時のY軸停止
		/// </summary>
		public virtual void StopY() {
			moveDirection.x = moveDirection.x;
			moveDirection.y = 0;
			moveDirection.z = moveDirection.z;
		}

		/// <summary>
		/// 瞬間移動する
		/// </summary>
		/// <param name="position">移動先・向き</param>
		public virtual void MoveImmediate(Vector3 pos, Vector3? rotate = null) {
			if (rotate != null) {
				// With no rotation given, the unit faces the target from its old position before
				// being placed there.
				transform.eulerAngles = (Vector3) rotate;
			} else {
				LookAt(pos);
			}

			// Setting position directly bypasses CharacterController collision, and velocity is
			// cleared.
			transform.position = pos;
			moveDirection = Vector3.zero;
		}

		/// <summary>
		/// 移動を停止してキャラを引き寄せる
		/// </summary>
		/// <param name="position">移動先</param>
		public virtual void MoveToFinish(Vector3 position) {
			SetAdjustPos(position);
			moveDirection = Vector3.zero;
		}


		/// <summary>
		/// キャラの位置を引き寄せる
		/// </summary>
		/// <param name="position">移動先ワールド座標</param>
		/// <param name="lookPos">注視点</param>
		public virtual void SetAdjustPos(Vector3 position, Vector3? lookPos = null) {
			//移動先に向かせる
			if (lookPos != null) {
				// When no look target is given, the facing stays unchanged.
				LookAt((Vector3)lookPos);
			}
			//位置調整
			charCtrl.Move(position - transform.position);
		}

		/// <summary>
		/// 移動計算負荷軽減用
		/// </summary>
		public virtual void PauseMovementStart() {
			// While false, UpdateMovement skips ExecMove but still clears the ground cache and
			// restores gravity.
			isCalcMovement = false;
		}

		/// <summary>
		/// 移動計算負荷軽減用
		/// </summary>
		public virtual void PauseMovementEnd() {
			isCalcMovement = true;
		}


		/// <summary>
		/// ジャンプを行う.ジャンプ移動開始時呼び出し.
		/// </summary>
		/// <param name="inputDirection">Input direction.</param>
		public virtual void JumpStart(Vector2 inputDirection, float speed) {
			// Only horizontal velocity is set, and gravity is off for the next ExecMove; JumpUp
			// then drives y.
			moveDirection = new Vector3(inputDirection.x, 0, inputDirection.y) * speed;
			isCalcGravity = false;
		}

		protected virtual void JumpUpdateCommon(Vector2? inputDirection) {
			//移動入力を受け付ける場合は移動方向に体回転
			if (inputDirection != null) {
				// The input is read on the XZ plane and only rotates the unit; velocity is not
				// changed here.
				LookAt(transform.position + new Vector3(((Vector2)inputDirection).x, 0f, ((Vector2)inputDirection).y));
			}
		}

		/// <summary>
		/// ジャンプ移動(上昇中)
		/// </summary>
		public virtual bool JumpUp(float currentTime, Vector2? inputDirection) {
			JumpUpdateCommon(inputDirection);

			isCalcGravity = false;
			var isJumpPointEnd = false;


			//単位はメートル
			float newHeight = 0;
			//上昇中
			if (currentTime < jumpRiseTime) {
				//y = vt-(1/2)gt^2
				newHeight = Environment.Unit.JumpSpeed * currentTime - Environment.Unit.Gravity * currentTime * currentTime / 2f;
			} else {
				//ジャンプ滞留
				newHeight = 2.1488094f;
				// Past the apex the target height is held and the caller is told the rise has
				// ended.
				isJumpPointEnd = true;
			}

			// The gap to the target height becomes a velocity that ExecMove covers in one frame:
			// target 1.2 at y 1.0 with dt 0.02 gives 10. Gravity is off, so the ground pull-down
			// at the snap step is skipped too.
			var diff = jumpStartHeight + newHeight - transform.position.y;
			//補完に合わせて移動させる
			//Y移動量のみを調整する
			moveDirection.y = diff / Time.deltaTime;
			return isJumpPointEnd;
		}

		/// <summary>
		/// ジャンプ移動(下降中)
		/// </summary>
		public virtual bool JumpDown(Vector2? inputDirection) {
			JumpUpdateCommon(inputDirection);

			// Landing is detected by the near-ground check; JumpEnd clears x and z but keeps y.
			if (isGroundedOrNear) {
				// 着地した.
				JumpEnd();
				return true;
			}

			return false;
		}

		/// <summary>
		/// ジャンプ処理終了.
		/// </summary>
		public virtual void JumpEnd() {
			// ここでは重力停止等をやる.外部からやる可能性もある.
			Stop();
		}


		#region Rolling
		/// <summary>
		/// ローリング処理開始.
		/// </summary>
		/// <param name="inputDirection">向き.</param>
		public virtual void RollingStart(Vector3 inputDirection) {
			// The direction becomes a rotation facing along it.
			RollingStart(Quaternion.LookRotation(inputDirection));
		}

		/// <summary>
		/// ローリング処理開始.
		/// </summary>
		/// <param name="rotation">向き.</param>
		public virtual void RollingStart(Quaternion rotation) {
			// 移動方向にキャラクターの向きを合わせる.
			transform.rotation = rotation;
			// 移動準備.移動は汎用処理に任せる.
			moveDirection = transform.rotation * Vector3.forward;
			//僅かに浮かせないと床のテクスチャ深度判定で居座るときが、稀にあるため調整
			moveDirection.y += Environment.Unit.RollJumpSpeed;
			// The lift is added before scaling, so it is scaled too: forward plus 0.1 lift times 5
			// gives (0,0.5,5).
			moveDirection *= Environment.Unit.RollMoveSpeed;
		}

		/// <summary>
		/// ローリング状態へ遷移させる.
		/// </summary>
		/// <returns>移動継続.</returns>
		public virtual bool Rolling() {
			return false;
		}
		#endregion


		/// <summary>
		/// 吹き飛ばされ開始.
		/// </summary>
		/// <param name="direction">移動方向.</param>
		public virtual float StartBlowOff(Vector3 direction, float distance) {
			//上方に数mだけ上昇してふっとぶ、２mを上限.
			float riseOffDistance = Mathf.Min(distance, Environment.Unit.BlowOffMaxDistance);

			// The first part of the distance, up to the max, is the rise; the remainder travels at
			// BlowOffSpeed. With distance 5, max 2, speed 10 and break speed 4, the result is 3/10
			// + sqrt(2*2/4) = 1.3 seconds.
			distance -= riseOffDistance;
			float speed = distance / Environment.Unit.BlowOffSpeed;
			blowOffVelocity = direction * Environment.Unit.BlowOffSpeed;

			return speed + (float)Math.Sqrt (2 * riseOffDistance / Environment.Unit.BlowOffBreakSpeed); 
		}

		/// <summary>
		/// 吹き飛ばされへの遷移を行います.
		/// </summary>
		public virtual void BlowOff(float currentTime) {
			// Up to the break time the push grows linearly with time along the direction; after
			// it, the full velocity applies. It must be called each frame, since ExecMove clears
			// forceVelocity.
			if (currentTime > Environment.Unit.BlowOffBreakTime) {
				forceVelocity += blowOffVelocity;
			} else {
				forceVelocity += blowOffVelocity.normalized * (currentTime * Environment.Unit.BlowOffBreakSpeed);
			}
		}
		#endregion
	}
}
