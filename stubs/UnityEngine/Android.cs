// Stand-in for the Unity engine's Android bridge: there is no Android here, so a call answers its type's default (an object call another such object, versionName Application.version).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		public T Get<T>(string fieldName) { return Answer<T>(fieldName); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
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
