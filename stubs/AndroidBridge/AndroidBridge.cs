// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJNI, jvalue) and for the
// Android activity that hosts the game (ads, offer wall, leaderboard, share, market, quit prompt). There is
// no Java here: the activity prints each call as "activity: Name(args)" and answers Call<int> from a table
// that the start or a test sets with Answer, 0 by default.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		static readonly Dictionary<string, int> answers = new Dictionary<string, int>();

		/// The activity answers Call<int>(name) with this value from now on.
		public static void Answer(string name, int value)
		{
			answers[name] = value;
		}

		public static void ClearAnswers()
		{
			answers.Clear();
		}

		internal static void Print(string name, object[] args)
		{
			Console.WriteLine("activity: " + name + "(" + string.Join(", ", args.Select(a => a.ToString())) + ")");
		}

		/// There is no native reference here to release.
		public void Dispose()
		{
		}

		public void Call(string methodName, params object[] args)
		{
			Print(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Print(methodName, args);
			return (T)(object)(answers.TryGetValue(methodName, out int value) ? value : 0);
		}
	}

	/// Only UnityPlayer's static currentActivity is there: the host activity.
	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		public T GetStatic<T>(string fieldName)
		{
			if (className != "com.unity3d.player.UnityPlayer" || fieldName != "currentActivity")
				throw new InvalidOperationException("no static field " + className + "." + fieldName);
			return (T)(object)new AndroidJavaObject();
		}
	}

	public struct jvalue
	{
	}

	/// Handles are indices into a table of class names, field names and method names. The host activity is an
	/// instance of android/app/Activity and of the game's activity class, whose simple name ActivityClass holds.
	public static class AndroidJNI
	{
		public static string ActivityClass = "GameSceneActivity";
		const string activity = "activity";
		static readonly List<string> handles = new List<string> { null };

		static IntPtr Handle(string name)
		{
			if (!handles.Contains(name))
				handles.Add(name);
			return new IntPtr(handles.IndexOf(name));
		}

		static string Name(IntPtr handle)
		{
			return handles[handle.ToInt32()];
		}

		public static int AttachCurrentThread()
		{
			return 0;
		}

		public static IntPtr FindClass(string name)
		{
			return Handle(name);
		}

		public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig)
		{
			return Handle(Name(clazz) + "." + name);
		}

		public static IntPtr GetStaticObjectField(IntPtr clazz, IntPtr fieldID)
		{
			return Name(fieldID) == "com/unity3d/player/UnityPlayer.currentActivity" ? Handle(activity) : IntPtr.Zero;
		}

		public static IntPtr GetMethodID(IntPtr clazz, string name, string sig)
		{
			return Handle(name);
		}

		public static bool IsInstanceOf(IntPtr obj, IntPtr clazz)
		{
			return Name(obj) == activity && (Name(clazz).EndsWith("/" + ActivityClass) || Name(clazz) == "android/app/Activity");
		}

		public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			if (Name(obj) == activity)
				AndroidJavaObject.Print(Name(methodID), new object[0]);
		}
	}
}
