// Stand-in for the Unity engine's player loop (not the engine itself): the frame that a host runs
// at a fixed step, Awake/Start/Update, coroutines, copying and destroying objects, unloading a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>The fixed length of a frame, in seconds.</summary>
		public const float Step = 1f / 60f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly HashSet<GameObject> keptOnLoad = new HashSet<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static int FrameCount { get; private set; }

		/// <summary>Every live object, in the order of creation.</summary>
		public static GameObject[] Objects { get { return objects.ToArray(); } }

		/// <summary>Runs one frame: Start where due, Update, then the coroutines that may go on.</summary>
		public static void RunFrame()
		{
			FrameCount++;
			// Time here is the frame count times Step; in Unity it follows the real clock.
			Time.Advance(FrameCount);
			List<MonoBehaviour> due;
			while ((due = behaviours.FindAll(b => !b.started && b.awoken && Live(b))).Count > 0)
			{
				foreach (MonoBehaviour behaviour in due)
				{
					behaviour.started = true;
					Invoke(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour.started && Live(behaviour))
				{
					Invoke(behaviour, "Update");
				}
			}
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (!coroutine.done && coroutine.Ready)
				{
					coroutine.MoveNext();
				}
			}
			coroutines.RemoveAll(c => c.done);
			Input.EndFrame();
		}

		/// <summary>Destroys every object that was not kept with DontDestroyOnLoad, as loading a new scene does.</summary>
		public static void UnloadScene()
		{
			foreach (GameObject go in Objects)
			{
				if (go.transform.parent == null && !keptOnLoad.Contains(go))
				{
					Destroy(go);
				}
			}
			Application.QuitRequested = false;
		}

		static bool Live(MonoBehaviour behaviour)
		{
			return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		internal static MethodInfo Find(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				}
				methods[(type, name)] = method;
			}
			return method;
		}

		static void Invoke(MonoBehaviour behaviour, string name)
		{
			MethodInfo method = Find(behaviour.GetType(), name);
			if (method != null && method.GetParameters().Length == 0)
			{
				try
				{
					// A Start declared as IEnumerator only builds its iterator here, so its body
					// never runs; Unity runs it as a coroutine.
					method.Invoke(behaviour, null);
				}
				catch (TargetInvocationException e)
				{
					// The callback's exception ends the frame here; Unity logs it and goes on with
					// the other scripts.
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}

		internal static void Awake(MonoBehaviour behaviour)
		{
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Invoke(behaviour, "Awake");
			}
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
			{
				foreach (GameObject o in Tree(child.gameObject))
				{
					yield return o;
				}
			}
		}

		/// <summary>
		/// Applies a change of activity or parent: objects that leave the hierarchy's active part stop their
		/// coroutines and get OnDisable; objects that enter it get Awake, parents first, each checked when reached.
		/// </summary>
		internal static void ChangeHierarchy(GameObject go, Action change)
		{
			List<GameObject> wasActive = Tree(go).Where(o => o.activeInHierarchy).ToList();
			change();
			foreach (GameObject o in wasActive.Where(o => !o.activeInHierarchy))
			{
				foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>())
				{
					StopCoroutines(behaviour);
					if (behaviour.awoken)
					{
						Invoke(behaviour, "OnDisable");
					}
				}
			}
			Activate(go);
		}

		static void Activate(GameObject go)
		{
			if (go.activeInHierarchy)
			{
				foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
				{
					// Only Awake is called: this stub never calls OnEnable, which Unity calls each
					// time an enabled behaviour becomes active.
					Awake(behaviour);
				}
				foreach (Transform child in go.transform.children.ToArray())
				{
					Activate(child.gameObject);
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine coroutine in coroutines)
			{
				if (coroutine.owner == owner)
				{
					coroutine.done = true;
				}
			}
		}

		/// <summary>
		/// Destruction takes effect at once here; Unity's Object.Destroy waits until the end of the
		/// frame.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			if (obj is Component component && !(obj is Transform))
			{
				component.gameObject.components.Remove(component);
				if (component is MonoBehaviour behaviour)
				{
					StopCoroutines(behaviour);
					behaviours.Remove(behaviour);
				}
				return;
			}
			// A Transform takes its whole object with it here; Unity refuses to destroy a
			// Transform and logs an error.
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			go.SetActive(false);
			foreach (GameObject o in Tree(go).ToList())
			{
				foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>())
				{
					if (behaviour.awoken)
					{
						Invoke(behaviour, "OnDestroy");
					}
					behaviours.Remove(behaviour);
				}
				o.destroyed = true;
				objects.Remove(o);
				keptOnLoad.Remove(o);
			}
			go.transform.parent?.children.Remove(go.transform);
		}

		/// <summary>
		/// Copies the whole tree of the original's object with its components and their serialized fields;
		/// references that lead inside the copied tree point at the copies. The copy has no parent and wakes.
		/// </summary>
		internal static T Clone<T>(T original, Vector3 position) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, copies);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in copies.ToList())
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, copies);
				}
			}
			copy.transform.position = position;
			Activate(copy);
			return (T)copies[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(source.name);
			copy.active = source.active;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.SetParent(parent);
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach (Component component in source.components)
			{
				Component c = (Component)Activator.CreateInstance(component.GetType(), true);
				copy.Attach(c);
				copies[component] = c;
			}
			foreach (Transform child in source.transform.children)
			{
				CopyTree(child.gameObject, copy.transform, copies);
			}
			return copy;
		}

		static void CopyFields(Object source, Object target, Dictionary<Object, Object> copies)
		{
			// The walk stops before the base classes, so enabled is not copied and a clone's
			// behaviours start enabled; Unity keeps a disabled component disabled.
			for (Type t = source.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
					if (serialized && !typeof(Delegate).IsAssignableFrom(field.FieldType))
					{
						field.SetValue(target, Remap(field.GetValue(source), copies));
					}
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> copies)
		{
			if (value is Object obj && copies.TryGetValue(obj, out Object copy))
			{
				return copy;
			}
			if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				Array mapped = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					mapped.SetValue(Remap(array.GetValue(i), copies), i);
				}
				return mapped;
			}
			// A List field ends up shared with the original here; Unity gives the copy its own
			// list.
			return value;
		}
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		object waitFor;
		int lastFrame;
		float resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		/// <summary>null waits a frame, WaitForSeconds the scaled time, a coroutine its end.</summary>
		internal bool Ready
		{
			get
			{
				if (waitFor is WaitForSeconds)
				{
					return Time.time >= resumeAt - 1e-4f;
				}
				if (waitFor is Coroutine inner)
				{
					return inner.done;
				}
				return EngineLoop.FrameCount > lastFrame;
			}
		}

		internal void MoveNext()
		{
			lastFrame = EngineLoop.FrameCount;
			if (!routine.MoveNext())
			{
				done = true;
				return;
			}
			waitFor = routine.Current;
			if (waitFor is WaitForSeconds wait)
			{
				resumeAt = Time.time + wait.seconds;
			}
			else if (waitFor is IEnumerator nested)
			{
				waitFor = owner.StartCoroutine(nested);
			}
		}
	}
}
