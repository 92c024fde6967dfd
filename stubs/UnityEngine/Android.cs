// Stand-in for the Unity engine (UnityEngine): the bridge to Java (AndroidJavaClass/AndroidJavaObject). No Java runs
// here: a call reaches the plug-in stand-in registered under the Java class name (stubs/Plugins), which answers it and
// calls the game back as a device does, with UnitySendMessage(object, method, arg).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// The Java side: a class name and what answers its calls (method name, arguments) -> result.
		public static readonly Dictionary<string, Func<string, object[], object>> JavaSide = new Dictionary<string, Func<string, object[], object>>();
		internal readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		protected object Dispatch(string method, object[] args)
		{
			Func<string, object[], object> side;
			if (!JavaSide.TryGetValue(className, out side)) throw new Exception("java.lang.ClassNotFoundException: " + className);
			return side(method, args ?? new object[0]);
		}
		public void Call(string methodName, params object[] args) { Dispatch(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Convert<T>(Dispatch(methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { Dispatch(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Dispatch(methodName, args)); }
		public T Get<T>(string fieldName) { return Convert<T>(Dispatch(fieldName, null)); }
		public T GetStatic<T>(string fieldName) { return Convert<T>(Dispatch(fieldName, null)); }
		static T Convert<T>(object v) { return v == null ? default(T) : v is T t ? t : (T)System.Convert.ChangeType(v, typeof(T)); }
		public void Dispose() { }

		// What the Java side calls to reach the game: a message to a named GameObject, delivered on the main thread.
		public static void UnitySendMessage(string objectName, string methodName, string arg)
		{
			GameObject go = GameObject.Find(objectName);
			if (go == null) { Debug.LogError("UnitySendMessage: object " + objectName + " not found"); return; }
			go.SendMessage(methodName, arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
