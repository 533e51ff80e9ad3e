// Stand-in for the Unity engine's built-in components: rendering, animation, audio and physics hold their values and do nothing else.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public RenderTexture targetTexture { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public static Camera main { get { GameObject go = GameObject.FindWithTag("MainCamera"); return go != null ? go.GetComponent<Camera>() : null; } }

		// A perspective (or orthographic) projection of the camera's transform onto a screen of Screen.width x Screen.height.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(this.transform.rotation) * (position - this.transform.position);
			float halfHeight = this.orthographic ? this.orthographicSize : Mathf.Tan(this.fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
			if(halfHeight == 0f) { return new Vector3(Screen.width / 2f, Screen.height / 2f, local.z); }
			float halfWidth = halfHeight * this.aspect;
			return new Vector3((local.x / halfWidth + 1f) * 0.5f * Screen.width, (local.y / halfHeight + 1f) * 0.5f * Screen.height, local.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 s = this.WorldToScreenPoint(position);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfHeight = this.orthographic ? this.orthographicSize : Mathf.Tan(this.fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
			float halfWidth = halfHeight * this.aspect;
			var local = new Vector3((position.x / Screen.width * 2f - 1f) * halfWidth, (position.y / Screen.height * 2f - 1f) * halfHeight, position.z);
			return this.transform.position + this.transform.rotation * local;
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 far = this.ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
			return new Ray(this.transform.position, far - this.transform.position);
		}
	}

	public class Renderer : Component
	{
		Material[] materialList = { new Material(Shader.Find("Standard")) };
		public bool enabled { get; set; } = true;
		public bool isVisible { get { return false; } }
		public Material material { get { return this.materialList[0]; } set { this.materialList[0] = value; } }
		public Material sharedMaterial { get { return this.materialList[0]; } set { this.materialList[0] = value; } }
		public Material[] materials { get { return this.materialList; } set { this.materialList = value; } }
		public Material[] sharedMaterials { get { return this.materialList; } set { this.materialList = value; } }
		public int sortingOrder { get; set; }
		public Bounds bounds { get { return new Bounds(this.transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		Mesh meshValue = new Mesh();
		public Mesh mesh { get { return this.meshValue; } set { this.meshValue = value; } }
		public Mesh sharedMesh { get { return this.meshValue; } set { this.meshValue = value; } }
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime;
		public float length;
		public bool IsName(string name) { return false; }
	}

	// Holds its parameters; no state machine runs.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed { get; set; } = 1f;
		public void Play(string stateName) { }
		public void Play(string stateName, int layer) { }
		public void Play(string stateName, int layer, float normalizedTime) { }
		public void SetTrigger(string name) { this.parameters[name] = true; }
		public void ResetTrigger(string name) { this.parameters.Remove(name); }
		public void SetBool(string name, bool value) { this.parameters[name] = value; }
		public bool GetBool(string name) { return this.parameters.TryGetValue(name, out object v) && (bool)v; }
		public void SetFloat(string name, float value) { this.parameters[name] = value; }
		public float GetFloat(string name) { return this.parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
		public void SetInteger(string name, int value) { this.parameters[name] = value; }
		public int GetInteger(string name) { return this.parameters.TryGetValue(name, out object v) ? (int)v : 0; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { normalizedTime = 1f }; }
	}

	public sealed class AnimationState
	{
		internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }
		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float normalizedTime { get { return this.length > 0f ? this.time / this.length : 1f; } set { this.time = value * this.length; } }
		public float length { get { return this.clip != null ? this.clip.length : 0f; } }
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }
	}

	// Legacy animation: keeps its clips and which one plays; no pose is sampled.
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		string playing;

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get { return this.playing != null; } }
		public AnimationState this[string name] { get { return this.states.Find(s => s.name == name); } }
		public int GetClipCount() { return this.states.Count; }
		public IEnumerator GetEnumerator() { return this.states.ToArray().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			this.states.RemoveAll(s => s.name == newName);
			this.states.Add(new AnimationState(clip, newName));
		}
		public void RemoveClip(string clipName) { this.states.RemoveAll(s => s.name == clipName); }
		public AnimationClip GetClip(string name) { return this[name]?.clip; }
		public bool Play() { return this.clip != null && this.Play(this.clip.name); }
		public bool Play(string animation) { return this.Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this[animation];
			if(state == null) { return false; }
			foreach(AnimationState s in this.states) { s.enabled = false; }
			state.enabled = true;
			state.time = 0f;
			this.playing = animation;
			return true;
		}
		public void CrossFade(string animation) { this.Play(animation); }
		public void CrossFade(string animation, float fadeLength) { this.Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { this.Play(animation, mode); }
		public AnimationState PlayQueued(string animation) { return this.PlayQueued(animation, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { return this.Play(animation) ? this[animation] : null; }
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode) { return this.PlayQueued(animation, queue); }
		public AnimationState CrossFadeQueued(string animation) { return this.PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return this.PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return this.PlayQueued(animation, queue); }
		public bool IsPlaying(string name) { return this.playing == name; }
		public void Stop() { this.playing = null; foreach(AnimationState s in this.states) { s.enabled = false; } }
		public void Stop(string name) { if(this.playing == name) { this.Stop(); } }
		public void Sample() { }
	}

	// Keeps what plays and where; no sound is made.
	public class AudioSource : Behaviour
	{
		float playStart = -1f;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public int priority { get; set; } = 128;
		public float time { get { return this.isPlaying ? Time.time - this.playStart : 0f; } set { this.playStart = Time.time - value; } }
		public bool isPlaying
		{
			get { return this.playStart >= 0f && this.clip != null && (this.loop || Time.time - this.playStart < this.clip.length); }
		}
		public void Play() { this.playStart = Time.time; }
		public void Play(ulong delay) { this.playStart = Time.time; }
		public void PlayDelayed(float delay) { this.playStart = Time.time + delay; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { this.playStart = -1f; }
		public void Pause() { }
		public void UnPause() { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Bounds bounds { get { return new Bounds(this.transform.position, Vector3.zero); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	// No colliders exist to hit: Move goes where it is told, and the ground is taken to be under the feet.
	public class CharacterController : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float slopeLimit { get; set; } = 45f;
		public float stepOffset { get; set; } = 0.3f;
		public float skinWidth { get; set; } = 0.08f;
		public float minMoveDistance { get; set; }
		public bool detectCollisions { get; set; } = true;
		public Vector3 velocity { get; private set; }
		public bool isGrounded { get; private set; } = true;
		public CollisionFlags collisionFlags { get; private set; }

		public CollisionFlags Move(Vector3 motion)
		{
			this.transform.position += motion;
			this.velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			this.isGrounded = motion.y <= 0f;
			this.collisionFlags = this.isGrounded ? CollisionFlags.Below : CollisionFlags.None;
			return this.collisionFlags;
		}
		public bool SimpleMove(Vector3 speed) { this.Move(speed * Time.deltaTime); return true; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider { get { return null; } }
		public Transform transform { get { return null; } }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool Raycast(Vector3 origin, Vector3 direction) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default(RaycastHit); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default(RaycastHit); return false; }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return new RaycastHit[0]; }
		public static Collider[] OverlapSphere(Vector3 position, float radius) { return new Collider[0]; }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		int mask;
		public int value { get { return this.mask; } set { this.mask = value; } }
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }
		// The engine's user layers come from the project's settings; here each new name takes the next free layer from 8.
		public static int NameToLayer(string layerName)
		{
			int i = names.IndexOf(layerName);
			if(i >= 0 && layerName.Length > 0) { return i; }
			if(names.Count >= 32) { return -1; }
			names.Add(layerName);
			return names.Count - 1;
		}
		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Count ? names[layer] : ""; }
		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach(string n in layerNames) { int l = NameToLayer(n); if(l >= 0) { m |= 1 << l; } }
			return m;
		}
	}

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
		public int sortingOrder { get; set; }
		public bool overrideSorting { get; set; }
		public float planeDistance { get; set; } = 100f;
		public float scaleFactor { get; set; } = 1f;
		public bool isRootCanvas { get { return this.transform.parent == null || this.transform.parent.GetComponentInParent<Canvas>() == null; } }
		public Canvas rootCanvas { get { Canvas[] all = this.GetComponentsInParent<Canvas>(true); return all.Length > 0 ? all[all.Length - 1] : this; } }
		public static void ForceUpdateCanvases() { }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}

	public class CanvasRenderer : Component
	{
		public void SetAlpha(float alpha) { }
		public void SetColor(Color color) { }
	}

	public static class RectTransformUtility
	{
		// Screen point into the rectangle's local plane; a null camera means an overlay canvas in screen pixels.
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 world = cam == null ? new Vector3(screenPoint.x, screenPoint.y, 0f) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
			Vector3 local = rect.InverseTransformPoint(world);
			localPoint = new Vector2(local.x, local.y);
			return true;
		}
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local);
			return rect.rect.Contains(local);
		}
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
		}
	}
}
