// Stand-in for the Android activity (com.unity3d.player.UnityPlayer's currentActivity), a device
// that can't run here: each call prints its method and arguments in order; nothing answers, so a
// call that expects a value gets the default (false for ReturnIsAdmobReady: no ad is loaded here).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public void Call(string methodName, params object[] args) { Console.WriteLine("Android: " + methodName + "(" + string.Join(", ", args) + ")"); }

		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return default(T);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }

		public T GetStatic<T>(string fieldName) where T : new() => new T();
	}
}
