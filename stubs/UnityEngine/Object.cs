// Stand-in for the Unity engine's object model: Object, ScriptableObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int nextInstanceId = 1;
		int instanceId = nextInstanceId++;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return this.objectName; } set { this.objectName = value ?? ""; } }
		public HideFlags hideFlags { get; set; }
		public override int GetHashCode() { return this.instanceId; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && this.destroyed; }
		public override string ToString() { return this.name + " (" + this.GetType().FullName + ")"; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if(aNull || bNull) { return aNull && bNull; }
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if(obj == null) { return; }
			EngineLoop.QueueDestroy(obj, Time.time + t);
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored, so an asset is destroyed like any other object. Unity
		/// refuses to destroy an asset unless this is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if(obj == null) { return; }
			obj.DestroyNow();
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if(go == null) { return; }
			go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		internal virtual void DestroyNow() { this.destroyed = true; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }
		public static Object Instantiate(Object original) { return Instantiate(original, null, false); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			if(original == null) { throw new ArgumentException("The Object you want to instantiate is null."); }
			GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
			if(sourceRoot == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.ResetIdentity(original.name + "(Clone)");
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject cloneRoot = GameObject.CloneHierarchy(sourceRoot, map);
			cloneRoot.name = sourceRoot.name + "(Clone)";
			foreach(Object o in map.Values) { (o as Component)?.RemapReferences(map); }
			cloneRoot.transform.SetParent(parent, instantiateInWorldSpace);
			if(parent == null) { cloneRoot.transform.CopyLocalFrom(sourceRoot.transform); }
			cloneRoot.EnterScene();
			return original is GameObject ? cloneRoot : map[original];
		}

		internal Object ResetIdentityCopy() { return ((Object)this.MemberwiseClone()).ResetIdentity(this.objectName); }

		internal Object ResetIdentity(string newName)
		{
			this.instanceId = nextInstanceId++;
			this.destroyed = false;
			this.objectName = newName;
			return this;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach(Object o in FindObjectsOfType(type)) { return o; }
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach(Object o in FindObjectsOfType(typeof(T))) { list.Add((T)o); }
			return list.ToArray();
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			var result = new List<Object>();
			foreach(GameObject root in SceneManagement.SceneManager.AllRootObjects())
			{
				if(!root.activeInHierarchy) { continue; }
				if(type.IsAssignableFrom(typeof(GameObject))) { result.Add(root); }
				foreach(Component c in root.GetComponentsInChildren(type, false)) { result.Add(c); }
			}
			return result.ToArray();
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineLoop.SendMessageTo(so, "Awake");
			EngineLoop.SendMessageTo(so, "OnEnable");
			return so;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return this.owner; } }
		public Transform transform { get { return this.owner?.transform; } }
		public override string name { get { return this.owner != null ? this.owner.name : base.name; } set { if(this.owner != null) { this.owner.name = value; } else { base.name = value; } } }

		public T GetComponent<T>() { return this.owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return this.owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return this.owner.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return this.owner.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return this.owner.GetComponentsInParent<T>(includeInactive); }

		internal override void DestroyNow()
		{
			if(this.destroyed) { return; }
			// The Transform of a GameObject that is still alive is silently kept. Unity keeps it
			// too but logs an error.
			if(this is Transform && this.owner != null && !this.owner.destroyed) { return; }
			this.owner?.RemoveComponentNow(this);
		}

		// After a hierarchy is cloned: engine objects of the source hierarchy that the copy's fields point at
		// become their clones, lists and arrays are copied, and events keep their inspector's calls but no runtime listeners.
		internal void RemapReferences(Dictionary<Object, Object> map)
		{
			for(Type t = this.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(f.IsInitOnly && f.FieldType.IsValueType) { continue; }
					object value = f.GetValue(this);
					if(value == null || f.FieldType.IsValueType) { continue; }
					object mapped = RemapValue(value, map);
					if(!ReferenceEquals(mapped, value)) { f.SetValue(this, mapped); }
				}
			}
		}

		static object RemapValue(object value, Dictionary<Object, Object> map)
		{
			if(value is Object uo) { return map.TryGetValue(uo, out Object clone) ? clone : value; }
			if(value is Events.UnityEventBase e)
			{
				var copy = (Events.UnityEventBase)Activator.CreateInstance(value.GetType());
				foreach(KeyValuePair<GameObject, string> p in e.persistentCalls) { copy.persistentCalls.Add(new KeyValuePair<GameObject, string>((GameObject)RemapValue(p.Key, map), p.Value)); }
				return copy;
			}
			if(value is Array array)
			{
				var copy = (Array)array.Clone();
				for(int i = 0; i < copy.Length; i++) { object v = copy.GetValue(i); if(v != null && !v.GetType().IsValueType) { copy.SetValue(RemapValue(v, map), i); } }
				return copy;
			}
			Type vt = value.GetType();
			if(vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(vt);
				foreach(object v in (IList)value) { list.Add(v != null && !v.GetType().IsValueType ? RemapValue(v, map) : v); }
				return list;
			}
			return value;
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return this.isEnabled; }
			set
			{
				if(this.isEnabled == value) { return; }
				this.isEnabled = value;
				if(this.owner == null || !this.owner.activeInHierarchy || this.owner.isAsset) { return; }
				EngineLoop.SendMessageTo(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return this.isEnabled && this.owner != null && this.owner.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if(routine == null) { throw new NullReferenceException("routine is null"); }
			if(this.owner == null || !this.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + this.name + "' is inactive!");
				return null;
			}
			return EngineLoop.StartCoroutine(this, routine);
		}
		public Coroutine StartCoroutine(string methodName) { return this.StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineLoop.FindMethod(this.GetType(), methodName, value == null ? 0 : 1);
			Coroutine co = this.StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }));
			if(co != null) { co.methodName = methodName; }
			return co;
		}
		public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutine(routine); }
		public void StopCoroutine(string methodName) { EngineLoop.StopCoroutine(this, methodName); }
	}
}
