// Stand-in for the Unity engine's Android bridge: there is no Android here, so a call answers its type's default, an object
// call answers another such stand-in object, and the package's versionName is the player's Application.version.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		protected readonly string className;
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		public T Get<T>(string fieldName) { return Answer<T>(fieldName); }
		public void Set<T>(string fieldName, T val) { }
		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
		public void SetStatic<T>(string fieldName, T val) { }
		public void Dispose() { }

		static T Answer<T>(string name)
		{
			if(typeof(T) == typeof(AndroidJavaObject)) { return (T)(object)new AndroidJavaObject(name); }
			if(typeof(T) == typeof(string) && name == "versionName") { return (T)(object)Application.version; }
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
