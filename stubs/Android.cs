// Stand-in for the Android device (not rebuilt): one activity of the app whose package name and
// versionName come from the app's manifest beside the game (Plugins/Android/AndroidManifest.xml),
// its package manager, its window and the window's decor view, which keeps the UI flags it was given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

public class AndroidJavaException : Exception
{
	public AndroidJavaException(string message) : base(message)
	{
	}
}

public class AndroidJavaObject : IDisposable
{
	internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();
	readonly Dictionary<string, Func<object[], object>> methods = new Dictionary<string, Func<object[], object>>();

	internal AndroidJavaObject With(string method, Func<object[], object> body)
	{
		methods[method] = body;
		return this;
	}

	public T Call<T>(string methodName, params object[] args)
	{
		return (T)Invoke(methodName, args);
	}

	public void Call(string methodName, params object[] args)
	{
		Invoke(methodName, args);
	}

	object Invoke(string methodName, object[] args)
	{
		if (!methods.TryGetValue(methodName, out Func<object[], object> body))
		{
			throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
		}
		return body(args);
	}

	public T Get<T>(string fieldName)
	{
		if (!fields.TryGetValue(fieldName, out object value))
		{
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
		}
		return (T)value;
	}

	public void Dispose()
	{
	}
}

public class AndroidJavaClass : AndroidJavaObject
{
	static AndroidJavaObject activity;

	public AndroidJavaClass(string className)
	{
		if (className != "com.unity3d.player.UnityPlayer")
		{
			throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}
		fields["currentActivity"] = activity ?? (activity = CreateActivity());
	}

	public T GetStatic<T>(string fieldName)
	{
		return Get<T>(fieldName);
	}

	static AndroidJavaObject CreateActivity()
	{
		XElement manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Plugins", "Android", "AndroidManifest.xml")).Root;
		string package = (string)manifest.Attribute("package");
		AndroidJavaObject packageInfo = new AndroidJavaObject();
		packageInfo.fields["versionName"] = (string)manifest.Attribute(XNamespace.Get("http://schemas.android.com/apk/res/android") + "versionName");
		AndroidJavaObject packageManager = new AndroidJavaObject().With("getPackageInfo", args =>
		{
			if ((string)args[0] != package)
			{
				throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + args[0]);
			}
			return packageInfo;
		});
		AndroidJavaObject decorView = new AndroidJavaObject();
		decorView.With("setSystemUiVisibility", args => decorView.fields["systemUiVisibility"] = (int)args[0]);
		AndroidJavaObject window = new AndroidJavaObject().With("getDecorView", args => decorView);
		return new AndroidJavaObject()
			.With("getPackageName", args => package)
			.With("getPackageManager", args => packageManager)
			.With("getWindow", args => window);
	}
}
