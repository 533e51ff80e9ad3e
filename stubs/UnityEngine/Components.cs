// Stand-in for the Unity engine's built-in components: rendering, animation, audio and physics hold their values and do nothing else.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public RenderTexture targetTexture { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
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
	}

	public class Renderer : Component
	{
		Material[] materialList = { new Material(Shader.Find("Standard")) };
		public bool enabled { get; set; } = true;
		/// <summary>
		/// This and sharedMaterial give the same instance; Unity's material copies the shared one
		/// on first use, for this renderer only.
		/// </summary>
		public Material material { get { return this.materialList[0]; } set { this.materialList[0] = value; } }
		public Material sharedMaterial { get { return this.materialList[0]; } set { this.materialList[0] = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		Mesh meshValue = new Mesh();
		public Mesh mesh { get { return this.meshValue; } set { this.meshValue = value; } }
	}

	// No state machine runs.
	public class Animator : Behaviour { }

	public sealed class AnimationState
	{
		internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }
		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public float speed { get; set; } = 1f;
	}

	// Legacy animation: keeps its clips and which one plays; no pose is sampled.
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		string playing;
		public AnimationState this[string name] { get { return this.states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return this.states.ToArray().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			this.states.RemoveAll(s => s.name == newName);
			this.states.Add(new AnimationState(clip, newName));
		}
		public AnimationClip GetClip(string name) { return this[name]?.clip; }
		public bool Play(string animation) { return this.Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			if(this[animation] == null) { return false; }
			this.playing = animation;
			return true;
		}
		/// <summary>
		/// The fade length is ignored and the clip switches at once; Unity blends over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { this.Play(animation); }
		public AnimationState PlayQueued(string animation) { return this.PlayQueued(animation, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { return this.Play(animation) ? this[animation] : null; }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return this.PlayQueued(animation); }
		public bool IsPlaying(string name) { return this.playing == name; }
		public void Stop() { this.playing = null; }
	}

	// Keeps what plays and where; no sound is made.
	public class AudioSource : Behaviour
	{
		float playStart = -1f;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float maxDistance { get; set; } = 500f;
		public int priority { get; set; } = 128;
		public bool isPlaying
		{
			get { return this.playStart >= 0f && this.clip != null && (this.loop || Time.time - this.playStart < this.clip.length); }
		}
		public void Play() { this.playStart = Time.time; }
		public void PlayDelayed(float delay) { this.playStart = Time.time + delay; }
	}

	public class Collider : Component { }

	public class SphereCollider : Collider { }

	public class CapsuleCollider : Collider { }

	// No colliders exist to hit: Move goes where it is told, and the ground is taken to be under the feet.
	public class CharacterController : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float slopeLimit { get; set; } = 45f;
		public float stepOffset { get; set; } = 0.3f;
		public bool isGrounded { get; private set; } = true;
		public CollisionFlags collisionFlags { get; private set; }

		public CollisionFlags Move(Vector3 motion)
		{
			this.transform.position += motion;
			this.isGrounded = motion.y <= 0f;
			this.collisionFlags = this.isGrounded ? CollisionFlags.Below : CollisionFlags.None;
			return this.collisionFlags;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		/// <summary>
		/// Always reports no hit, whatever lies on the ray; Unity's Raycast tests the scene's
		/// colliders.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default(RaycastHit); return false; }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		// The engine's user layers come from the project's settings; here each new name takes the next free layer from 8.
		public static int NameToLayer(string layerName)
		{
			int i = names.IndexOf(layerName);
			if(i >= 0 && layerName.Length > 0) { return i; }
			// Unity returns -1 for a name no layer has; here only a full list does.
			if(names.Count >= 32) { return -1; }
			names.Add(layerName);
			return names.Count - 1;
		}
	}

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public int sortingOrder { get; set; }
		public float scaleFactor { get; set; } = 1f;
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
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
	}
}
