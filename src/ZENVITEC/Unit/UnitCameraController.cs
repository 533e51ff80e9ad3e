/*
 * Positions a camera rig that orbits one unit. Each LateUpdate undoes the previous shake and reads
 * drag, pinch and double-tap input. It then yaws the rig by free drag, by tracking a lock-on
 * target, or by swinging behind the unit, and pitches it within limits that depend on device
 * orientation. Finally it eases the look-at point, backs the camera off by the zoom distance and
 * reapplies the shake. Initialize builds the rig and must run first, since nearly every member
 * reads the unit controller and camera it sets. Lock-on follows the unit controller's target
 * event, and a device rotation rescales zoom, pitch and field of view.
 */
using UnityEngine;
using Solnemex.Extension.Standard;

namespace ZENVITEC.Unit
{
	public class UnitCameraController : Solnemex.SolnemexBehaviour
	{
		protected enum CameraType
		{
			Type1,
			Type2
		}

		protected enum CameraState
		{
			Normal,
			Back,
			Lockon
		}

		/// <summary>
		/// _state is the current yaw mode: Normal follows drag, Lockon tracks lockonUnit, and Back
		/// turns toward the unit's stored forward and then returns to Normal.
		/// </summary>
		[SerializeField] CameraState _state;
		[SerializeField] protected CameraType _type;

		protected UnitControllerAbstract unitController
		{
			get;
			set;
		}

		protected UnitModule unit
		{
			get { return unitController.unitModule; }
		}

		protected UnitModule lockonUnit
		{
			get;
			set;
		}

		protected Transform lockonTransform
		{
			get { return lockonUnit.transform; }
		}

		protected Camera targetCamera
		{
			get;
			set;
		}

		protected virtual Transform cameraTransform
		{
			get;
			set;
		}

		protected PlayerInputGetter inputGetter
		{
			get;
			set;
		}

		public UnitCameraShaker cameraShaker
		{
			get;
			protected set;
		}

		protected CameraState state
		{
			get
			{
				return _state;
			}
			set
			{
				_state = value;
			}
		}

		protected CameraType type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}

		protected float DistanceMin
		{
			get { return DeviceRotateProvider.isActiveLandscape ? Environment.Camera.DistanceMinLandscape : Environment.Camera.DistanceMinPortrait; }
		}

		protected float DistanceMax
		{
			get { return DeviceRotateProvider.isActiveLandscape ? Environment.Camera.DistanceMaxLandscape : Environment.Camera.DistanceMaxPortrait; }
		}

		protected float RotateMinV
		{
			get { return DeviceRotateProvider.isActiveLandscape ? Environment.Camera.RotateMinVLandscape : Environment.Camera.RotateMinVPortrait; }
		}

		protected float RotateMaxV
		{
			get { return DeviceRotateProvider.isActiveLandscape ? Environment.Camera.RotateMaxVLandscape : Environment.Camera.RotateMaxVPortrait; }
		}

		protected float lookAtOffsetV
		{
			get { return DeviceRotateProvider.isActiveLandscape ? Environment.Camera.LookAtOffsetVLandscape : Environment.Camera.LookAtOffsetVPortrait; }
		}

		protected float lookAtOffsetH
		{
			get { return DeviceRotateProvider.isActiveLandscape ? Environment.Camera.LookAtOffsetHLandscape : Environment.Camera.LookAtOffsetHPortrait; }
		}

		protected float distance
		{
			get;
			set;
		}

		protected Vector3 camLookAtPos
		{
			get;
			set;
		}

		/// <summary>
		/// The orbit centre is the unit's position raised by lookAtOffsetV; LateUpdate also shifts
		/// it sideways by lookAtOffsetH along the rig's right axis.
		/// </summary>
		protected Vector3 unitOffsetPos
		{
			get
			{
				var pos = unit.transform.position;
				pos.y += lookAtOffsetV;
				return pos;
			}
		}

		protected Vector3 backPlayerForward
		{
			get;
			set;
		}

		public static UnitCameraController Initialize(PlayerInputGetter getter,
			UnitControllerAbstract unitController, Camera camera = null)
		{
			// Without a camera argument the main camera is used. It is reparented at the origin of
			// a new rig object, and all later rotation and placement act on that rig.
			if (camera.IsNull())
			{
				camera = Camera.main;
			}

			var obj = new GameObject("UnitCamera");
			var tr = camera.transform;
			tr.SetParent(obj.transform);
			tr.localPosition = Vector3.zero;
			tr.localRotation = Quaternion.identity;

			var controller = Util.FindReference<UnitCameraController>(obj);
			controller.targetCamera = camera;
			controller.targetCamera.fieldOfView = DeviceRotateProvider.isActiveLandscape ? Environment.Camera.CameraFOVLandscape : Environment.Camera.CameraFOVPortrait;
			controller.cameraShaker = new UnitCameraShaker();

			controller.inputGetter = getter;

			controller.cameraTransform = obj.transform;
			// Pitch and zoom start at a fraction of their ranges; for example, limits of 10 to 50
			// with RotateDefaultV01 at 0.25 give a pitch of 20 degrees.
			controller.cameraTransform.localEulerAngles = new Vector3(
				controller.RotateMinV + (controller.RotateMaxV - controller.RotateMinV) * Environment.Camera.RotateDefaultV01,
				0f,
				0f);
			controller.distance = controller.DistanceMin + (controller.DistanceMax - controller.DistanceMin) * Environment.Camera.DistanceDefault01;

			// unitController must be set before MoveImmediate, which reads the unit through it.
			controller.unitController = unitController;

			DeviceRotateProvider.onRotateDevice.AddListener(controller.OnChangeOrientation);
			unitController.onTargetUpdate.AddListener(controller.SetLockonCamera);

			controller.MoveImmediate();

			return controller;
		}

		protected virtual void Start()
		{
			// Seeding the eased look-at point with the unit's position keeps the first LateUpdate
			// from sliding in from the world origin.
			camLookAtPos = unitOffsetPos;
		}

		protected virtual void LateUpdate()
		{
			// Undoing last frame's shake first keeps the shake rotation from being added into this
			// frame's rotation.
			cameraShaker.RevertShake(cameraTransform);

			Vector2 dragInput = Vector2.zero;
			bool doubleTap = false;
			float pinch = 0;
			ReceiveInput(ref dragInput, ref doubleTap, ref pinch);

			// A pinch or a horizontal drag clears the unit's skill target; a double tap only
			// swings the camera back when neither happened this frame.
			if (pinch != 0 || dragInput.x != 0)
			{
				unit.skillTargetUnit = null;
			}
			else if (doubleTap)
			{
				SetMoveBack();
			}

			float moveH = 0f;
			float moveV = InputCameraLateUpdateV(dragInput.y);

			switch (state)
			{
				case CameraState.Normal:
					moveH = InputCameraLateUpdateH(dragInput.x);
					break;
				case CameraState.Lockon:
					moveH = LockonCameraLateUpdateH();
					break;
				case CameraState.Back:
					moveH = BackCameraLateUpdateH();
					break;
			}

			// Yaw turns around the world up axis and pitch around the rig's own right axis, so the
			// view never rolls.
			cameraTransform.Rotate(0f, moveH, 0f, Space.World);
			cameraTransform.Rotate(moveV, 0f, 0f, Space.Self);

			PinchUpdate(pinch);

			// 回転終了
			var lookAt = unitOffsetPos + cameraTransform.right * lookAtOffsetH;
			// The look-at point eases toward its goal by 10 × deltaTime per frame, about a sixth
			// of the gap at 60 fps. The camera is then moved back along its own forward axis by
			// distance.
			camLookAtPos = Vector3.Lerp(camLookAtPos, lookAt, 10f * Time.deltaTime);
			cameraTransform.position = camLookAtPos;
			cameraTransform.Translate(Vector3.back * distance);
			cameraShaker.UpdateShake(cameraTransform, camLookAtPos, distance);
		}

		protected virtual void FixedUpdate()
		{
			cameraShaker.FixedUpdate();
		}

		public virtual void MoveImmediate()
		{
			state = CameraState.Normal;
			var dir = cameraTransform.eulerAngles;
			dir.y = unit.transform.eulerAngles.y;
			cameraTransform.eulerAngles = dir;
			var lookAt = unitOffsetPos + cameraTransform.right * lookAtOffsetH;
			cameraTransform.position = lookAt;
			cameraTransform.Translate(Vector3.back * distance);
		}

		public virtual void SetMoveBack()
		{
			if (state == CameraState.Back)
			{
				return;
			}

			state = CameraState.Back;
			backPlayerForward = unit.transform.forward;
		}

		protected virtual float BackCameraLateUpdateH()
		{
			float moveH;
			var cameraDir = cameraTransform.forward;
			float angle = Vector2.Angle(
				new Vector2(cameraDir.x, cameraTransform.forward.z),
				new Vector2(backPlayerForward.x, backPlayerForward.z));

			// Within one degree of the stored forward, the swing ends and the camera returns to
			// Normal. Otherwise it turns by the remaining angle times ResetSpeed times unscaled
			// frame time, with the sign taken from the cross product so it turns the short way.
			if (angle < 1f)
			{
				state = CameraState.Normal;
				return 0;
			}

			moveH = angle;
			if (moveH < 1f)
			{
				moveH = 1f;
			}
			if (angle < moveH)
			{
				moveH = angle;
			}

			if (Vector3.Dot(Vector3.Cross(cameraTransform.forward, backPlayerForward), Vector3.up) < 0f)
			{
				angle = (360f - (360f - angle)) * -1f;
				moveH = angle;
			}

			return moveH * Environment.Camera.ResetSpeed * Time.unscaledDeltaTime;
		}

		public virtual void SetLockonCamera(UnitModule target)
		{
			if (!target.IsNull())
			{
				state = CameraState.Lockon;
				lockonUnit = target;
			}
			else
			{
				state = CameraState.Normal;
				lockonUnit = null;
			}
		}

		protected virtual float LockonCameraLateUpdateH()
		{
			var targetV = lockonUnit.forecastPosition - unit.transform.position;
			// A zero offset normalizes to zero length, so a target at the unit's own position
			// causes no turn.
			if (targetV.normalized.sqrMagnitude < 0.9f)
			{
				return 0;
			}
			var cameraV = unit.transform.position - cameraTransform.position;
			// angle is the cosine between the camera's view across the unit and the direction to
			// the target. Above 0.983, about 11 degrees, no turn is made.
			float angle = Vector2.Dot(new Vector2(targetV.x, targetV.z).normalized,
				new Vector2(cameraV.x, cameraV.z).normalized);
			if (angle > 0.983f)
			{
				return 0;
			}
			// sum maps that cosine linearly onto 0 to 180 (1 gives 0, 0 gives 90, -1 gives 180).
			// The turn scales with ground distance, so mag 5 with sum 90 turns 45 degrees, kept
			// between 1 and sum. The 2D cross product picks the side.
			float sum = (1f - (angle + 1f) / 2f) * 180f;
			var disV = lockonTransform.position - unit.transform.position;
			float mag = new Vector2(disV.x, disV.z).magnitude;
			float moveH = sum / (10f / mag);
			if (moveH < 1f)
			{
				moveH = 1f;
			}
			if (sum < moveH)
			{
				moveH = sum;
			}
			if (targetV.x * cameraV.z - targetV.z * cameraV.x < 0f)
			{
				moveH *= -1f;
			}

			return moveH;
		}

		protected virtual void ReceiveInput(
			ref Vector2 dragInput,
			ref bool doubleTap,
			ref float pinch)
		{
			// Only the dominant drag axis survives, and only past its dead zone, with a tie
			// keeping x. For example, (0.3, 0.1) clears y, and clears x too if 0.3 is within
			// InputLooseH.
			dragInput = inputGetter.GetCameraAxis();
			doubleTap = inputGetter.GetCameraReset();
			pinch = inputGetter.GetCameraZoom();

			float absX = Mathf.Abs(dragInput.x);
			float absY = Mathf.Abs(dragInput.y);

			if (absX <= Environment.Camera.InputLooseH || absX < absY)
			{
				dragInput.x = 0f;
			}

			if (absY <= Environment.Camera.InputLooseV || absX >= absY)
			{
				dragInput.y = 0f;
			}
		}

		protected virtual float InputCameraLateUpdateH(float speedH)
		{
			// Drag is clamped to ±InputMaxDist and scaled to a fraction of RotateMaxSpeedH. The
			// sensitivity maps through 0.2 + 0.8 × s, so s = 0.5 gives 0.6 of the speed.
			speedH = speedH > Environment.Camera.InputMaxDist ? Environment.Camera.InputMaxDist : speedH;
			speedH = speedH < -Environment.Camera.InputMaxDist ? -Environment.Camera.InputMaxDist : speedH;

			float pow = 0.2f + Environment.GameConfig.cameraDragSensitivity * 0.8f;

			return speedH / Environment.Camera.InputMaxDist * Environment.Camera.RotateMaxSpeedH * pow * Time.unscaledDeltaTime;
		}

		protected virtual float InputCameraLateUpdateV(float speedV)
		{
			speedV = speedV > Environment.Camera.InputMaxDist ? Environment.Camera.InputMaxDist : speedV;
			speedV = speedV < -Environment.Camera.InputMaxDist ? -Environment.Camera.InputMaxDist : speedV;

			// Local pitch is read as a signed angle (350 becomes -10) so it can be compared with
			// the limits. The step is then cut so pitch stops exactly at RotateMinV or RotateMaxV
			// instead of passing it. An upward drag gives a negative step.
			float euler = cameraTransform.localEulerAngles.x;
			if (euler > 180f)
			{
				euler -= 360f;
			}

			float pow = 0.2f + Environment.GameConfig.cameraDragSensitivity * 0.8f;

			float val = -(speedV / Environment.Camera.InputMaxDist) * Environment.Camera.RotateMaxSpeedV * pow * Time.unscaledDeltaTime;
			if (euler + val > RotateMaxV)
			{
				val = RotateMaxV - euler;
			}
			if (euler + val < RotateMinV)
			{
				val = RotateMinV - euler;
			}

			return val;
		}

		public virtual void PinchUpdate(float moveValue)
		{
			float pow = 0.2f + Environment.GameConfig.cameraPinchSensitivity * 0.8f;

			// A positive pinch value shortens the distance, zooming in, and the result is clamped
			// to the current orientation's range.
			moveValue *= pow * Time.unscaledDeltaTime;
			distance = Mathf.Clamp(distance - moveValue, DistanceMin, DistanceMax);
		}

		public virtual Vector2 ConvertToCameraDir(Vector2 inpuDir)
		{
			// Forward and right are flattened onto the ground so pitch does not tilt the result.
			// Input (0, 1) maps to the camera's ground-plane forward, and zero input gives zero.
			var forwardXZ = Vector3.Scale(cameraTransform.forward, new Vector3(1f, 0f, 1f));
			var rightXZ = Vector3.Scale(cameraTransform.right, new Vector3(1f, 0f, 1f));

			var dir = rightXZ * inpuDir.x + forwardXZ * inpuDir.y;
			return new Vector2(dir.x, dir.z).normalized;
		}

		protected virtual void OnChangeOrientation(DeviceRotateType type)
		{
			// Pitch is made signed before its ratio is taken, so a view of 350 degrees counts as
			// -10.
			var eulerAngles = cameraTransform.eulerAngles;
			if (eulerAngles.x > 180f)
			{
				eulerAngles.x -= 360f;
			}

			// The limit properties already report the new orientation here, so the ratios are taken
			// with the old orientation's limits and reapplied with the new limits. This keeps zoom
			// and pitch at the same place in their range.
			bool toLandscape = type == DeviceRotateType.Landscape;
			float oldDistMin = toLandscape ? Environment.Camera.DistanceMinPortrait : Environment.Camera.DistanceMinLandscape;
			float oldDistMax = toLandscape ? Environment.Camera.DistanceMaxPortrait : Environment.Camera.DistanceMaxLandscape;
			float oldRotMin = toLandscape ? Environment.Camera.RotateMinVPortrait : Environment.Camera.RotateMinVLandscape;
			float oldRotMax = toLandscape ? Environment.Camera.RotateMaxVPortrait : Environment.Camera.RotateMaxVLandscape;
			var distanceRatio = (distance - oldDistMin) / (oldDistMax - oldDistMin);
			var eulerRatio = (eulerAngles.x - oldRotMin) / (oldRotMax - oldRotMin);

			targetCamera.fieldOfView = type == DeviceRotateType.Landscape ? Environment.Camera.CameraFOVLandscape : Environment.Camera.CameraFOVPortrait;

			eulerAngles.x = RotateMinV + (RotateMaxV - RotateMinV) * eulerRatio;
			cameraTransform.eulerAngles = eulerAngles;

			distance = DistanceMin + (DistanceMax - DistanceMin) * distanceRatio;
		}

		protected virtual void OnDestroy()
		{
			DeviceRotateProvider.onRotateDevice.RemoveListener(OnChangeOrientation);
		}
	}
}
