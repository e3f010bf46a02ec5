// Stand-in for the Unity engine's services (not the engine itself): time, input, the application,
// saved preferences, resources, the device's settings, logging and the scripts' attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>Advanced by the frame loop only, so that runs repeat exactly.</summary>
	public static class Time
	{
		public static float deltaTime { get; private set; } = EngineLoop.Step;
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }

		internal static void Advance(int frame)
		{
			time = realtimeSinceStartup = (float)(frame * (double)EngineLoop.Step);
		}
	}

	public enum KeyCode
	{
		Escape = 27
	}

	/// <summary>Set by the host: a key down for one frame, a mouse button while it is held.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3];

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons[button]; }

		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static void SetMouseButton(int button, bool held) { buttons[button] = held; }

		internal static void EndFrame() { keysDown.Clear(); }
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		/// <summary>Set by Quit; the host reads it.</summary>
		public static bool QuitRequested { get; internal set; }

		public static void Quit() { QuitRequested = true; }

		/// <summary>From the machine's network state: any interface up besides loopback.</summary>
		public static NetworkReachability internetReachability
		{
			get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}
	}

	/// <summary>Kept as key=value lines in a file of the folder that the host sets, so that choices last between runs.</summary>
	public static class PlayerPrefs
	{
		static string folder = AppContext.BaseDirectory;
		static Dictionary<string, string> values;

		public static string Folder
		{
			get { return folder; }
			set { folder = value; values = null; }
		}

		static string FilePath { get { return Path.Combine(folder, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath)
						? File.ReadAllLines(FilePath).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(folder);
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class ScriptableObject : Object
	{
	}

	public static class Resources
	{
		/// <summary>
		/// Makes one asset of each JSON file under Resources/{path} beside the game, named after its file,
		/// its serialized fields filled by name.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (!Directory.Exists(folder))
			{
				return new T[0];
			}
			List<T> assets = new List<T>();
			foreach (string file in Directory.GetFiles(folder, "*.json").OrderBy(f => f, StringComparer.Ordinal))
			{
				T asset = (T)Activator.CreateInstance(typeof(T), true);
				asset.name = Path.GetFileNameWithoutExtension(file);
				using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(file)))
				{
					foreach (JsonProperty property in json.RootElement.EnumerateObject())
					{
						FieldInfo field = typeof(T).GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
						if (field != null)
						{
							field.SetValue(asset, Read(property.Value, field.FieldType));
						}
					}
				}
				assets.Add(asset);
			}
			return assets.ToArray();
		}

		static object Read(JsonElement value, Type type)
		{
			if (type.IsEnum)
			{
				return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt32());
			}
			if (type.IsArray)
			{
				JsonElement[] items = value.EnumerateArray().ToArray();
				Array array = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++)
				{
					array.SetValue(Read(items[i], type.GetElementType()), i);
				}
				return array;
			}
			return value.Deserialize(type);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	}

	/// <summary>Plain defaults that a caller may set.</summary>
	public static class SystemInfo
	{
		public static int graphicsMemorySize { get; set; } = 1024;
	}

	/// <summary>Plain defaults that a caller may set.</summary>
	public static class Screen
	{
		public static int height { get; set; } = 1920;
	}

	public static class QualitySettings
	{
		public static int masterTextureLimit { get; set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent(Type type)
		{
			this.type = type;
		}
	}
}
