// Stand-in for the Unity engine's player loop: messages, coroutines, deferred destroys and scene loads, frame by frame, run by the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly HashSet<Component> awoken = new HashSet<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static float fixedAccumulator;
		static bool endOfFramePhase;

		/// <summary>True once Application.Quit was called.</summary>
		public static bool quitRequested { get; internal set; }

		/// <summary>Runs one frame: FixedUpdate, Start, Update, coroutines, LateUpdate, scene loads, end of frame, destroys.</summary>
		public static void RunFrame(float deltaTime)
		{
			Time.Advance(deltaTime);
			fixedAccumulator += deltaTime * Time.timeScale;
			for(int n = 0; fixedAccumulator >= Time.fixedDeltaTime && n < 10; n++)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
			}
			foreach(MonoBehaviour mb in behaviours.ToArray())
			{
				if(!mb.started && !mb.destroyed && mb.isActiveAndEnabled)
				{
					mb.started = true;
					SendMessageTo(mb, "Start");
				}
			}
			Broadcast("Update");
			StepCoroutines(false);
			Broadcast("LateUpdate");
			SceneManagement.SceneManager.ProcessPending();
			endOfFramePhase = true;
			StepCoroutines(true);
			endOfFramePhase = false;
			ProcessDestroyQueue();
		}

		/// <summary>Destroys every object and forgets all state, for a fresh start (tests).</summary>
		public static void Reset()
		{
			// An OnDestroy may make a new object (a singleton's instance), so this runs until none is left.
			while(objects.Exists(go => go.transform.parent == null)) { foreach(GameObject go in objects.FindAll(go => go.transform.parent == null)) { go.DestroyNow(); } }
			objects.Clear();
			behaviours.Clear();
			awoken.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			quitRequested = false;
			SceneManagement.SceneManager.ResetScenes();
			Time.ResetClock();
		}

		static void Broadcast(string message)
		{
			foreach(MonoBehaviour mb in behaviours.ToArray())
			{
				if(mb.started && !mb.destroyed && mb.isActiveAndEnabled) { SendMessageTo(mb, message); }
			}
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			string key = type.AssemblyQualifiedName + ":" + name + ":" + parameterCount;
			if(methodCache.TryGetValue(key, out MethodInfo cached)) { return cached; }
			MethodInfo found = null;
			for(Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(m.Name == name && m.GetParameters().Length == parameterCount && !m.IsAbstract) { found = m; break; }
				}
			}
			methodCache[key] = found;
			return found;
		}

		internal static object SendMessageTo(object target, string message)
		{
			MethodInfo m = FindMethod(target.GetType(), message, 0);
			if(m == null) { return null; }
			try
			{
				object result = m.Invoke(target, null);
				if(result is IEnumerator routine && target is MonoBehaviour mb) { mb.StartCoroutine(routine); }
				return result;
			}
			catch(TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void AwakeAndEnable(Component c)
		{
			if(c.destroyed) { return; }
			if(awoken.Add(c))
			{
				if(c is MonoBehaviour mb) { behaviours.Add(mb); }
				SendMessageTo(c, "Awake");
			}
			if(c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) { SendMessageTo(c, "OnEnable"); }
		}

		internal static void Disable(Component c)
		{
			if(c is MonoBehaviour mb) { StopAllCoroutines(mb); }
			if(c is Behaviour b && b.enabled && awoken.Contains(c)) { SendMessageTo(c, "OnDisable"); }
		}

		internal static void Destroyed(Component c)
		{
			if(awoken.Remove(c))
			{
				SendMessageTo(c, "OnDestroy");
				if(c is MonoBehaviour mb) { behaviours.Remove(mb); StopAllCoroutines(mb); }
			}
		}

		internal static void ResetState(Component copy)
		{
			if(copy is MonoBehaviour mb) { mb.started = false; }
		}

		internal static void QueueDestroy(Object obj, float time)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
		}

		static void ProcessDestroyQueue()
		{
			var due = destroyQueue.FindAll(e => e.Value <= Time.time);
			destroyQueue.RemoveAll(e => e.Value <= Time.time);
			foreach(var e in due) { if(e.Key != null) { e.Key.DestroyNow(); } }
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine(owner, routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutine(Coroutine co) { if(co != null) { co.done = true; } }
		internal static void StopCoroutine(MonoBehaviour owner, string methodName)
		{
			foreach(Coroutine co in coroutines) { if(co.owner == owner && co.methodName == methodName) { co.done = true; } }
		}
		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach(Coroutine co in coroutines) { if(co.owner == owner) { co.done = true; } }
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach(Coroutine co in coroutines.ToArray())
			{
				if(co.done) { continue; }
				if(co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if(co.atEndOfFrame == endOfFrame) { Step(co); }
			}
			coroutines.RemoveAll(co => co.done);
		}

		static bool IsReady(Coroutine co)
		{
			if(co.waitFor is Coroutine inner) { return inner.done; }
			if(co.waitFor is AsyncOperation op) { return op.isDone; }
			if(co.atEndOfFrame) { return endOfFramePhase && Time.frameCount >= co.resumeFrame; }
			return Time.frameCount >= co.resumeFrame && Time.time >= co.resumeTime;
		}

		static void Step(Coroutine co)
		{
			while(!co.done)
			{
				if(!IsReady(co)) { return; }
				co.waitFor = null;
				co.atEndOfFrame = false;
				co.resumeFrame = 0;
				co.resumeTime = float.MinValue;
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch(Exception e)
				{
					Debug.LogException(e);
					co.done = true;
					return;
				}
				if(co.done) { return; }
				if(!moved)
				{
					co.stack.Pop();
					if(co.stack.Count == 0) { co.done = true; }
					continue;
				}
				object current = top.Current;
				switch(current)
				{
					case null:
						co.resumeFrame = Time.frameCount + 1;
						return;
					case IEnumerator nested:
						co.stack.Push(nested);
						continue;
					case Coroutine inner:
						co.waitFor = inner;
						continue;
					case AsyncOperation op:
						co.waitFor = op;
						continue;
					case WaitForSeconds wait:
						co.resumeTime = Time.time + wait.seconds;
						return;
					case WaitForEndOfFrame _:
						co.atEndOfFrame = true;
						co.resumeFrame = Time.frameCount + (endOfFramePhase ? 1 : 0);
						return;
					default:
						co.resumeFrame = Time.frameCount + 1;
						return;
				}
			}
		}
	}
}
