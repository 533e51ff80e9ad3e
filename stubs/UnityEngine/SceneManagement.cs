// Stand-in for the Unity engine's scene manager: the host says what each scene holds (SceneManager.sceneBuilder); a scene it knows nothing of loads empty.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal string sceneName;
		public string name { get { return this.sceneName; } }
		public bool isLoaded { get { return this.sceneName != null && SceneManager.loaded.Contains(this.sceneName); } }
	}

	public static class SceneManager
	{
		internal static readonly List<string> loaded = new List<string> { "Untitled" };
		internal static string activeSceneName = "Untitled";
		static readonly List<KeyValuePair<string, LoadSceneMode>> pending = new List<KeyValuePair<string, LoadSceneMode>>();
		static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();

		/// <summary>Set by the host: makes the objects that a scene holds, once it is loaded and active.</summary>
		public static Action<Scene> sceneBuilder;
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static Scene GetActiveScene() { return new Scene { sceneName = activeSceneName }; }
		public static Scene GetSceneByName(string name) { return loaded.Contains(name) ? new Scene { sceneName = name } : default(Scene); }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode)); pendingOps.Add(null); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
			pendingOps.Add(op);
			return op;
		}

		internal static List<GameObject> AllRootObjects()
		{
			return EngineLoop.objects.FindAll(g => !g.destroyed && g.transform.parent == null);
		}

		// Runs once a frame, after LateUpdate: a scene asked for in this frame is loaded now.
		internal static void ProcessPending()
		{
			for(int i = 0; i < pending.Count; i++)
			{
				AsyncOperation op = pendingOps[i];
				// A held async load stays queued here, and loads queued after it still go ahead,
				// while in Unity later loads wait behind it.
				if(op != null && !op.allowSceneActivation) { continue; }
				string name = pending[i].Key;
				LoadSceneMode mode = pending[i].Value;
				pending.RemoveAt(i);
				pendingOps.RemoveAt(i);
				i--;
				if(mode == LoadSceneMode.Single)
				{
					foreach(string s in loaded.ToArray()) { Unload(s); }
				}
				if(!loaded.Contains(name)) { loaded.Add(name); }
				activeSceneName = name;
				Debug.Log("[Scene] loaded " + name);
				var scene = new Scene { sceneName = name };
				sceneBuilder?.Invoke(scene);
				sceneLoaded?.Invoke(scene, mode);
				op?.Finish();
			}
		}

		static void Unload(string sceneName)
		{
			foreach(GameObject root in AllRootObjects())
			{
				if(root.sceneName == sceneName && !root.dontDestroyOnLoad) { root.DestroyNow(); }
			}
			loaded.Remove(sceneName);
			sceneUnloaded?.Invoke(new Scene { sceneName = sceneName });
		}

		internal static void ResetScenes()
		{
			pending.Clear();
			pendingOps.Clear();
			loaded.Clear();
			loaded.Add("Untitled");
			activeSceneName = "Untitled";
		}
	}
}
