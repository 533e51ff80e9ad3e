// Stand-in for the Unity engine's yield instructions and asynchronous operations.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal int resumeFrame;
		internal float resumeTime = float.MinValue;
		internal bool atEndOfFrame;
		internal bool done;
		internal string methodName;

		internal Coroutine(MonoBehaviour owner, IEnumerator root)
		{
			this.owner = owner;
			this.stack.Push(root);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return this.keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !this.predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return this.predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		Func<bool> doneCheck;
		internal bool finished;
		/// <summary>
		/// A handler added after Finish is never called here; Unity calls it at once if the
		/// operation is already done.
		/// </summary>
		public event Action<AsyncOperation> completed;

		internal AsyncOperation() { }

		public bool isDone
		{
			get
			{
				if(!this.finished && this.doneCheck != null && this.doneCheck()) { this.Finish(); }
				return this.finished;
			}
		}
		public float progress { get { return this.isDone ? 1f : (this.allowSceneActivation ? 0f : 0.9f); } }
		public bool allowSceneActivation { get; set; } = true;

		internal void Finish()
		{
			if(this.finished) { return; }
			this.finished = true;
			this.completed?.Invoke(this);
		}

		internal static AsyncOperation Done()
		{
			var op = new AsyncOperation();
			op.finished = true;
			return op;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object loaded;
		internal ResourceRequest(Object asset) { this.loaded = asset; this.finished = true; }
		public Object asset { get { return this.loaded; } }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		readonly AssetBundle bundle;
		internal AssetBundleCreateRequest(AssetBundle bundle) { this.bundle = bundle; this.finished = true; }
		public AssetBundle assetBundle { get { return this.bundle; } }
	}
}
