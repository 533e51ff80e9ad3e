// Stand-in for the Unity engine's UnityEvent family: listeners added at run time, invoked in order.
using System;
using System.Collections.Generic;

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
		public void RemoveAllListeners() { this.listeners.Clear(); }
		protected void AddDelegate(Delegate d) { if(d != null) { this.listeners.Add(d); } }
		protected void RemoveDelegate(Delegate d) { int i = this.listeners.LastIndexOf(d); if(i >= 0) { this.listeners.RemoveAt(i); } }
		protected void InvokeAll(Action<Delegate> call)
		{
			foreach(Delegate d in this.listeners.ToArray()) { call(d); }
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
		public void Invoke(T0 arg0) { this.InvokeAll(d => ((UnityAction<T0>)d)(arg0)); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { this.AddDelegate(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { this.RemoveDelegate(call); }
		public void Invoke(T0 arg0, T1 arg1) { this.InvokeAll(d => ((UnityAction<T0, T1>)d)(arg0, arg1)); }
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { this.AddDelegate(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { this.RemoveDelegate(call); }
	}
}
