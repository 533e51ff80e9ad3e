// Stand-in for the Unity engine's Transform and RectTransform: a real hierarchy with real maths.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPositionValue = Vector3.zero;
		Quaternion localRotationValue = Quaternion.identity;
		Vector3 localScaleValue = Vector3.one;

		public Vector3 localPosition { get { return this.localPositionValue; } set { this.localPositionValue = value; } }
		public Quaternion localRotation { get { return this.localRotationValue; } set { this.localRotationValue = value; } }
		public Vector3 localScale { get { return this.localScaleValue; } set { this.localScaleValue = value; } }
		public Vector3 localEulerAngles { get { return this.localRotationValue.eulerAngles; } set { this.localRotationValue = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return this.parentTransform == null ? this.localPositionValue : this.parentTransform.TransformPoint(this.localPositionValue); }
			set { this.localPositionValue = this.parentTransform == null ? value : this.parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return this.parentTransform == null ? this.localRotationValue : this.parentTransform.rotation * this.localRotationValue; }
			set { this.localRotationValue = this.parentTransform == null ? value : Quaternion.Inverse(this.parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return this.rotation.eulerAngles; } set { this.rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			// Scales are multiplied axis by axis and the parent's rotation is ignored, where Unity
			// folds rotation into the lossy scale, so results differ under a rotated parent with
			// uneven scale.
			get { return this.parentTransform == null ? this.localScaleValue : Vector3.Scale(this.parentTransform.lossyScale, this.localScaleValue); }
		}
		public Vector3 forward { get { return this.rotation * Vector3.forward; } set { this.rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return this.rotation * Vector3.right; } set { this.rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return this.rotation * Vector3.up; } set { this.rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Transform parent { get { return this.parentTransform; } set { this.SetParent(value, true); } }
		public Transform root { get { Transform t = this; while(t.parentTransform != null) { t = t.parentTransform; } return t; } }
		public int childCount { get { return this.children.Count; } }
		public Transform GetChild(int index) { return this.children[index]; }
		public IEnumerator GetEnumerator() { return this.children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { this.SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if(p == this.parentTransform) { return; }
			GameObject go = this.gameObject;
			bool was = go.activeInHierarchy;
			Vector3 worldPosition = this.position;
			Quaternion worldRotation = this.rotation;
			Vector3 worldScale = this.lossyScale;
			if(this.parentTransform != null) { this.parentTransform.children.Remove(this); }
			this.parentTransform = p;
			if(p != null) { p.children.Add(this); }
			else { go.sceneName = SceneManagement.SceneManager.activeSceneName; }
			if(worldPositionStays)
			{
				this.position = worldPosition;
				this.rotation = worldRotation;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				this.localScaleValue = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			}
			if(p != null && p.gameObject.isAsset != go.isAsset)
			{
				if(!p.gameObject.isAsset) { go.EnterScene(); return; }
			}
			go.OnHierarchyActiveChanged(was);
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }
		public void SetSiblingIndex(int index)
		{
			// A root object keeps its place here, where Unity reorders roots within the scene.
			if(this.parentTransform == null) { return; }
			List<Transform> list = this.parentTransform.children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}
		public void DetachChildren() { foreach(Transform child in this.children.ToArray()) { child.SetParent(null, true); } }

		public Transform Find(string n)
		{
			if(this.gameObject.blank) { return Blank.Find(this, n); }
			Transform current = this;
			foreach(string part in n.Split('/'))
			{
				if(part.Length == 0) { continue; }
				Transform next = null;
				foreach(Transform child in current.children) { if(child.name == part) { next = child; break; } }
				if(next == null) { return null; }
				current = next;
			}
			return current;
		}
		public Transform FindChild(string n) { return this.Find(n); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = this.localRotationValue * Vector3.Scale(this.localScaleValue, p) + this.localPositionValue;
			return this.parentTransform == null ? local : this.parentTransform.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = this.parentTransform == null ? p : this.parentTransform.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(this.localRotationValue) * (inParent - this.localPositionValue);
			return new Vector3(Div(v.x, this.localScaleValue.x), Div(v.y, this.localScaleValue.y), Div(v.z, this.localScaleValue.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return this.rotation * d; }
		public void LookAt(Vector3 worldPosition) { this.LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - this.position;
			if(d.sqrMagnitude > 0f) { this.rotation = Quaternion.LookRotation(d, worldUp); }
		}
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if(relativeTo == Space.Self) { this.localRotationValue = this.localRotationValue * q; }
			else { this.rotation = q * this.rotation; }
		}
		public void Rotate(float x, float y, float z) { this.Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { this.Rotate(new Vector3(x, y, z), relativeTo); }
		public void Translate(Vector3 translation) { this.Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			this.position += relativeTo == Space.Self ? this.TransformDirection(translation) : translation;
		}
		public void Translate(float x, float y, float z) { this.Translate(new Vector3(x, y, z), Space.Self); }

		internal virtual void CopyLocalFrom(Transform other)
		{
			this.localPositionValue = other.localPositionValue;
			this.localRotationValue = other.localRotationValue;
			this.localScaleValue = other.localScaleValue;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 anchoredPosition
		{
			// This is taken straight from localPosition, without the offset from the anchors and
			// the parent's pivot that Unity applies.
			get { return new Vector2(this.localPosition.x, this.localPosition.y); }
			set { this.localPosition = new Vector3(value.x, value.y, this.localPosition.z); }
		}
		public Vector2 offsetMin
		{
			get { return this.anchoredPosition - Vector2.Scale(this.sizeDelta, this.pivot); }
			set
			{
				Vector2 max = this.offsetMax;
				this.sizeDelta = max - value;
				this.anchoredPosition = value + Vector2.Scale(this.sizeDelta, this.pivot);
			}
		}
		public Vector2 offsetMax
		{
			get { return this.anchoredPosition + Vector2.Scale(this.sizeDelta, Vector2.one - this.pivot); }
			set
			{
				Vector2 min = this.offsetMin;
				this.sizeDelta = value - min;
				this.anchoredPosition = min + Vector2.Scale(this.sizeDelta, this.pivot);
			}
		}
		public Rect rect
		{
			get
			{
				Vector2 size = this.sizeDelta;
				var p = this.parentTransform as RectTransform;
				if(p != null)
				{
					Vector2 ps = p.rect.size;
					size += Vector2.Scale(this.anchorMax - this.anchorMin, ps);
				}
				return new Rect(-size.x * this.pivot.x, -size.y * this.pivot.y, size.x, size.y);
			}
		}

		internal override void CopyLocalFrom(Transform other)
		{
			base.CopyLocalFrom(other);
			if(other is RectTransform r)
			{
				this.anchorMin = r.anchorMin;
				this.anchorMax = r.anchorMax;
				this.pivot = r.pivot;
				this.sizeDelta = r.sizeDelta;
			}
		}
	}
}
