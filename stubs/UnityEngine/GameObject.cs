// Stand-in for the Unity engine's GameObject: components, activation and the messages they bring.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool activeFlag = true;
		internal bool isAsset;
		// Part of a blank prefab or scene object (UnityEngine.Blank): it holds what the code asks of it.
		internal bool blank;
		internal bool dontDestroyOnLoad;
		internal string sceneName;

		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { this.EnterScene(); }
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach(Type t in components) { this.AddComponent(t); }
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.isAsset = true;
			this.transformComponent = new Transform();
			this.Attach(this.transformComponent);
		}

		public Transform transform { get { return this.transformComponent; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return this.activeFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				if(!this.activeFlag || this.destroyed) { return false; }
				Transform p = this.transformComponent.parentTransform;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if(this.activeFlag == value) { return; }
			bool was = this.activeInHierarchy;
			this.activeFlag = value;
			this.OnHierarchyActiveChanged(was);
		}

		internal void OnHierarchyActiveChanged(bool was)
		{
			bool now = this.activeInHierarchy;
			if(was == now || this.isAsset) { return; }
			if(now) { this.ActivateTree(); } else { this.DeactivateTree(); }
		}

		void ActivateTree()
		{
			foreach(Component c in this.components.ToArray()) { EngineLoop.AwakeAndEnable(c); }
			foreach(Transform child in this.transformComponent.children.ToArray())
			{
				if(child.gameObject.activeFlag) { child.gameObject.ActivateTree(); }
			}
		}

		void DeactivateTree()
		{
			foreach(Component c in this.components.ToArray()) { EngineLoop.Disable(c); }
			foreach(Transform child in this.transformComponent.children.ToArray())
			{
				if(child.gameObject.activeFlag) { child.gameObject.DeactivateTree(); }
			}
		}

		// A new or cloned hierarchy joins the active scene; its active parts get Awake and OnEnable.
		internal void EnterScene()
		{
			this.SetAssetTree(false);
			if(this.transformComponent.parentTransform == null) { this.sceneName = SceneManagement.SceneManager.activeSceneName; }
			if(this.activeInHierarchy) { this.ActivateTree(); }
		}

		void SetAssetTree(bool asset)
		{
			if(this.isAsset && !asset) { EngineLoop.objects.Add(this); }
			this.isAsset = asset;
			foreach(Transform child in this.transformComponent.children) { child.gameObject.SetAssetTree(asset); }
		}

		void Attach(Component c)
		{
			c.owner = this;
			this.components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)this.AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return this.AddComponent(type, true); }
		internal Component AddComponent(Type type, bool wake)
		{
			if(typeof(Transform).IsAssignableFrom(type))
			{
				if(type == typeof(RectTransform) && !(this.transformComponent is RectTransform)) { this.ReplaceTransform(new RectTransform()); }
				return this.transformComponent;
			}
			if(type.IsAbstract) { Debug.LogError("Cannot add component of abstract type " + type.Name); return null; }
			foreach(RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
			{
				foreach(Type need in new[] { req.m_Type0, req.m_Type1 })
				{
					if(need != null && this.GetComponent(need, false) == null) { this.AddComponent(need, wake); }
				}
			}
			var c = (Component)Activator.CreateInstance(type, true);
			this.Attach(c);
			if(wake && !this.isAsset && this.activeInHierarchy) { EngineLoop.AwakeAndEnable(c); }
			return c;
		}

		void ReplaceTransform(Transform next)
		{
			Transform old = this.transformComponent;
			next.CopyLocalFrom(old);
			next.parentTransform = old.parentTransform;
			if(next.parentTransform != null)
			{
				int i = next.parentTransform.children.IndexOf(old);
				next.parentTransform.children[i] = next;
			}
			foreach(Transform child in old.children) { child.parentTransform = next; next.children.Add(child); }
			old.children.Clear();
			next.owner = this;
			this.components[this.components.IndexOf(old)] = next;
			this.transformComponent = next;
			old.destroyed = true;
		}

		// A blank object that lacks the component asked for holds it from now on.
		public T GetComponent<T>() { return (T)(object)this.GetComponent(typeof(T), this.blank); }
		public Component GetComponent(Type type) { return this.GetComponent(type, this.blank); }
		internal Component GetComponent(Type type, bool hold)
		{
			foreach(Component c in this.components) { if(!c.destroyed && type.IsInstanceOfType(c)) { return c; } }
			return hold ? Blank.Hold(this, type) : null;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach(Component c in this.components) { if(!c.destroyed && c is T t) { list.Add(t); } }
			return list.ToArray();
		}
		public Component[] GetComponents(Type type)
		{
			var list = new List<Component>();
			foreach(Component c in this.components) { if(!c.destroyed && type.IsInstanceOfType(c)) { list.Add(c); } }
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() { return this.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)this.GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return this.GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component[] all = this.GetComponentsInChildren(type, includeInactive);
			return all.Length > 0 ? all[0] : this.blank ? Blank.HoldInChild(this, type) : null;
		}
		public T[] GetComponentsInChildren<T>() { return this.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			foreach(Component c in this.GetComponentsInChildren(typeof(Component), includeInactive)) { if(c is T t) { list.Add(t); } }
			return list.ToArray();
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			this.CollectInChildren(type, includeInactive, list);
			return list.ToArray();
		}
		void CollectInChildren(Type type, bool includeInactive, List<Component> list)
		{
			if(!includeInactive && !this.activeInHierarchy && !this.isAsset) { return; }
			if(!includeInactive && this.isAsset && !this.activeFlag) { return; }
			list.AddRange(this.GetComponents(type));
			foreach(Transform child in this.transformComponent.children) { child.gameObject.CollectInChildren(type, includeInactive, list); }
		}
		public T GetComponentInParent<T>() { return (T)(object)this.GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			// Inactive objects are searched as well; Unity's GetComponentInParent by default
			// returns only components on active objects.
			for(Transform t = this.transformComponent; t != null; t = t.parentTransform)
			{
				Component found = t.gameObject.GetComponent(type, false);
				if(found != null) { return found; }
			}
			return this.blank ? Blank.HoldInParent(this, type) : null;
		}
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			for(Transform t = this.transformComponent; t != null; t = t.parentTransform)
			{
				if(includeInactive || t.gameObject.activeInHierarchy) { list.AddRange(t.gameObject.GetComponents<T>()); }
			}
			return list.ToArray();
		}
		public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			for(Transform t = this.transformComponent; t != null; t = t.parentTransform)
			{
				if(includeInactive || t.gameObject.activeInHierarchy) { list.AddRange(t.gameObject.GetComponents(type)); }
			}
			return list.ToArray();
		}
		public static GameObject FindWithTag(string tag)
		{
			// A tag that is not defined gives null here; Unity throws for a tag missing from its
			// tag list.
			foreach(GameObject go in EngineLoop.objects) { if(!go.destroyed && go.activeInHierarchy && go.tag == tag) { return go; } }
			return null;
		}
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			// Only spheres and capsules get a collider; Unity gives every primitive one: a box for
			// a cube, a capsule for a cylinder, a mesh collider for a plane or quad.
			if(type == PrimitiveType.Sphere) { go.AddComponent<SphereCollider>(); }
			else if(type == PrimitiveType.Capsule) { go.AddComponent<CapsuleCollider>(); }
			return go;
		}

		internal override void DestroyNow()
		{
			if(this.destroyed) { return; }
			if(this.activeInHierarchy && !this.isAsset) { this.DeactivateTree(); }
			this.DestroyTree();
			Transform p = this.transformComponent.parentTransform;
			if(p != null) { p.children.Remove(this.transformComponent); this.transformComponent.parentTransform = null; }
		}

		void DestroyTree()
		{
			foreach(Transform child in this.transformComponent.children.ToArray()) { child.gameObject.DestroyTree(); }
			foreach(Component c in this.components.ToArray())
			{
				if(!this.isAsset) { EngineLoop.Destroyed(c); }
				c.destroyed = true;
			}
			this.destroyed = true;
			EngineLoop.objects.Remove(this);
		}

		internal void RemoveComponentNow(Component c)
		{
			if(!this.isAsset)
			{
				if(this.activeInHierarchy) { EngineLoop.Disable(c); }
				EngineLoop.Destroyed(c);
			}
			c.destroyed = true;
			this.components.Remove(c);
		}

		// Copies a hierarchy as an asset (no scene, no messages); map pairs each source object with its copy.
		internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, true);
			go.activeFlag = source.activeFlag;
			go.blank = source.blank;
			go.layer = source.layer;
			go.tag = source.tag;
			map[source] = go;
			go.components.Clear();
			foreach(Component c in source.components)
			{
				if(c.destroyed) { continue; }
				var copy = (Component)c.ResetIdentityCopy();
				copy.owner = go;
				EngineLoop.ResetState(copy);
				if(copy is Transform t)
				{
					t.parentTransform = null;
					t.children = new List<Transform>();
					go.transformComponent = t;
				}
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach(Transform child in source.transformComponent.children)
			{
				GameObject childCopy = CloneHierarchy(child.gameObject, map);
				childCopy.transformComponent.parentTransform = go.transformComponent;
				go.transformComponent.children.Add(childCopy.transformComponent);
			}
			return go;
		}
	}
}
