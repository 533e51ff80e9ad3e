// Stand-in for the Unity engine's UnityEvent family: the calls set in the inspector, then the listeners added at run time, invoked in order.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	[Serializable]
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> listeners = new List<Delegate>();
		// The calls set in the inspector, kept with the event when its object is copied: the object they start from and the
		// method that they call, of its first component (on it or above it) that has one.
		internal readonly List<KeyValuePair<GameObject, string>> persistentCalls = new List<KeyValuePair<GameObject, string>>();
		public void RemoveAllListeners() { this.listeners.Clear(); }
		protected void AddDelegate(Delegate d) { if(d != null) { this.listeners.Add(d); } }
		protected void RemoveDelegate(Delegate d) { int i = this.listeners.LastIndexOf(d); if(i >= 0) { this.listeners.RemoveAt(i); } }
		protected void InvokeAll(Action<Delegate> call, params object[] args)
		{
			foreach(KeyValuePair<GameObject, string> p in this.persistentCalls.ToArray()) { Call(p.Key, p.Value, args); }
			foreach(Delegate d in this.listeners.ToArray()) { call(d); }
		}

		static void Call(GameObject from, string method, object[] args)
		{
			for(Transform t = from != null ? from.transform : null; t != null; t = t.parent)
			{
				foreach(Component c in t.gameObject.GetComponents<Component>())
				{
					MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
					if(m != null && m.GetParameters().Length == args.Length) { m.Invoke(c, args); return; }
				}
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { this.AddDelegate(call); }
		public void RemoveListener(UnityAction call) { this.RemoveDelegate(call); }
		public void Invoke() { this.InvokeAll(d => ((UnityAction)d)()); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { this.AddDelegate(call); }
		public void RemoveListener(UnityAction<T0> call) { this.RemoveDelegate(call); }
		public void Invoke(T0 arg0) { this.InvokeAll(d => ((UnityAction<T0>)d)(arg0), arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { this.AddDelegate(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { this.RemoveDelegate(call); }
		public void Invoke(T0 arg0, T1 arg1) { this.InvokeAll(d => ((UnityAction<T0, T1>)d)(arg0, arg1), arg0, arg1); }
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { this.AddDelegate(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { this.RemoveDelegate(call); }
	}
}
