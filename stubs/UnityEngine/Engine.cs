// Stand-in for the Unity engine's player loop: scenes, the messages a component receives, coroutines,
// cloning and destroying objects, and frames of game time. host/ and tests drive it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Does Unity's part for the host: registers a builder per scene build index, loads scenes and steps
	/// frames of fixed game time.
	/// </summary>
	public static class Engine
	{
		/// <summary>
		/// Every frame advances game time by this fixed amount, so deltaTime never varies; in Unity
		/// it is the measured length of the previous frame.
		/// </summary>
		public static float FrameTime = 1f / 30f;

		static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly HashSet<Component> awoken = new HashSet<Component>();
		static readonly HashSet<Component> enabledCalled = new HashSet<Component>();
		static readonly HashSet<Component> started = new HashSet<Component>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static int? pendingScene;
		static int deferActivation;
		static int nextId;
		internal static bool buildingAssets;
		internal static int activeScene;
		public static int Frame { get; private set; }

		internal static int NextId() { return ++nextId; }

		/// <summary>
		/// Forgets every object, scene, tween and stand-in state, and points PlayerPrefs at dataPath.
		/// </summary>
		public static void Reset(string dataPath)
		{
			foreach (GameObject go in objects.ToArray())
				go.destroyedFlag = true;
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			awoken.Clear();
			enabledCalled.Clear();
			started.Clear();
			sceneBuilders.Clear();
			pendingScene = null;
			deferActivation = 0;
			buildingAssets = false;
			activeScene = 0;
			Frame = 0;
			Time.Reset();
			Input.Reset();
			Random.Reset(1);
			Application.persistentDataPath = dataPath;
			PlayerPrefs.Load();
			DG.Tweening.DOTween.Reset();
			ResetStandIns();
		}

		static void ResetStandIns()
		{
			foreach (Type type in typeof(Engine).Assembly.GetTypes())
			{
				MethodInfo reset = type.GetMethod("ResetStandIn", BindingFlags.Static | BindingFlags.NonPublic);
				if (reset != null && reset.GetParameters().Length == 0)
					reset.Invoke(null, null);
			}
		}

		public static void RegisterScene(int buildIndex, Action builder) { sceneBuilders[buildIndex] = builder; }

		/// <summary>
		/// Builds the scene now: the builder makes the objects and sets their fields, then every active
		/// component gets Awake and OnEnable, as after deserialisation.
		/// </summary>
		public static void LoadScene(int buildIndex)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent is null && !go.dontDestroyOnLoad)
					DestroyNow(go);
			activeScene = buildIndex;
			int firstNew = components.Count;
			deferActivation++;
			try
			{
				sceneBuilders[buildIndex]();
			}
			finally
			{
				deferActivation--;
				buildingAssets = false;
			}
			foreach (Component component in components.GetRange(firstNew, components.Count - firstNew))
				if (!component.IsDestroyed && component.gameObject.activeInHierarchy)
					Activate(component);
		}

		/// <summary>
		/// Objects made inside build are prefabs: they get no messages and stay out of the scene.
		/// </summary>
		public static T Asset<T>(Func<T> build)
		{
			bool was = buildingAssets;
			buildingAssets = true;
			try { return build(); }
			finally { buildingAssets = was; }
		}

		internal static void RequestSceneLoad(int buildIndex) { pendingScene = buildIndex; }

		/// <summary>
		/// One frame: a scene load asked for in the last frame completes first, so its objects start
		/// and update before the frame is drawn, as in Unity.
		/// </summary>
		public static void Step()
		{
			Frame++;
			Time.Advance(FrameTime);
			Input.NextFrame();
			if (pendingScene.HasValue)
			{
				int index = pendingScene.Value;
				pendingScene = null;
				LoadScene(index);
			}
			foreach (Component component in components.ToArray())
			{
				var behaviour = component as MonoBehaviour;
				if (behaviour != null && !started.Contains(behaviour) && IsRunning(behaviour))
				{
					started.Add(behaviour);
					object result = Send(behaviour, "Start");
					if (result is IEnumerator routine)
						StartCoroutine(behaviour, routine);
				}
			}
			foreach (Component component in components.ToArray())
				if (component is MonoBehaviour && started.Contains(component) && IsRunning((Behaviour)component))
					Send(component, "Update");
			DG.Tweening.DOTween.Update(Time.deltaTime);
			foreach (Coroutine coroutine in coroutines.ToArray())
				if (!coroutine.finished && coroutine.ReadyToResume())
					coroutine.Advance();
			coroutines.RemoveAll(c => c.finished);
			foreach (Object obj in destroyQueue.ToArray())
				DestroyNow(obj);
			destroyQueue.Clear();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++)
				Step();
		}

		/// <summary>
		/// The app goes to the background (true) or comes back (false).
		/// </summary>
		public static void SetApplicationPaused(bool paused)
		{
			foreach (Component component in components.ToArray())
				if (!component.IsDestroyed && component.gameObject.activeInHierarchy)
					Send(component, "OnApplicationPause", paused);
		}

		public static IEnumerable<GameObject> Objects() { return objects.ToArray(); }

		internal static IEnumerable<Component> Components() { return components.ToArray(); }

		static bool IsRunning(Behaviour behaviour)
		{
			return !behaviour.IsDestroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy && awoken.Contains(behaviour);
		}

		internal static void Register(GameObject go)
		{
			if (!go.isAsset)
				objects.Add(go);
		}

		internal static void ComponentAdded(Component component)
		{
			if (component.gameObject.isAsset)
				return;
			components.Add(component);
			if (deferActivation == 0 && component.gameObject.activeInHierarchy)
				Activate(component);
		}

		static void Activate(Component component)
		{
			if (awoken.Add(component))
				Send(component, "Awake");
			var behaviour = component as Behaviour;
			if (behaviour != null && behaviour.enabled && !component.IsDestroyed && component.gameObject.activeInHierarchy && enabledCalled.Add(component))
				Send(component, "OnEnable");
		}

		static void Deactivate(Component component)
		{
			if (enabledCalled.Remove(component))
				Send(component, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (go.isAsset || deferActivation > 0)
				return;
			foreach (Component component in Hierarchy(go))
			{
				if (active && component.gameObject.activeInHierarchy)
					Activate(component);
				else if (!active)
				{
					Deactivate(component);
					StopCoroutines(component);
				}
			}
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			if (behaviour.gameObject.isAsset || !awoken.Contains(behaviour) || !behaviour.gameObject.activeInHierarchy)
				return;
			if (behaviour.enabled)
				Activate(behaviour);
			else
				Deactivate(behaviour);
		}

		static List<Component> Hierarchy(GameObject go)
		{
			var list = new List<Component>(go.components);
			foreach (Transform child in go.transform.children.ToArray())
				list.AddRange(Hierarchy(child.gameObject));
			return list;
		}

		internal static void Destroy(Object obj)
		{
			if (!(obj is null) && !destroyQueue.Contains(obj))
				destroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.IsDestroyed)
				return;
			var go = obj as GameObject;
			List<Component> doomed = go != null ? Hierarchy(go) : new List<Component> { (Component)obj };
			foreach (Component component in doomed)
			{
				Deactivate(component);
				StopCoroutines(component);
				if (awoken.Contains(component))
					Send(component, "OnDestroy");
			}
			foreach (Component component in doomed)
			{
				component.destroyedFlag = true;
				components.Remove(component);
				awoken.Remove(component);
				started.Remove(component);
				component.gameObject.components.Remove(component);
				if (!(go is null))
				{
					component.gameObject.destroyedFlag = true;
					objects.Remove(component.gameObject);
				}
			}
			if (go != null && !(go.transform.parent is null))
				go.transform.parent.children.Remove(go.transform);
		}

		/// <summary>
		/// Calls a message by name on any access level, the most derived first. An exception is
		/// logged and the frame goes on.
		/// </summary>
		internal static object Send(Component component, string message, params object[] args)
		{
			MethodInfo method = FindMessage(component.GetType(), message);
			if (method == null || method.GetParameters().Length != args.Length)
				return null;
			try
			{
				return method.Invoke(component, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		static MethodInfo FindMessage(Type type, string message)
		{
			Dictionary<string, MethodInfo> messages;
			if (!messageCache.TryGetValue(type, out messages))
				messageCache[type] = messages = new Dictionary<string, MethodInfo>();
			MethodInfo method;
			if (!messages.TryGetValue(message, out method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (candidate.Name == message)
							method = candidate;
				messages[message] = method;
			}
			return method;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine(owner, routine);
			coroutines.Add(coroutine);
			coroutine.Advance();
			return coroutine;
		}

		internal static void StopCoroutines(Component owner)
		{
			foreach (Coroutine coroutine in coroutines)
				if (coroutine.owner == owner)
					coroutine.finished = true;
		}

		/// <summary>
		/// Clones the whole hierarchy of the original's GameObject, copies each component's serialised
		/// fields, points references into the hierarchy at the clones and returns the clone of original.
		/// </summary>
		internal static T Clone<T>(T original, Action<Transform> place) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			bool wasAssets = buildingAssets;
			buildingAssets = false;
			deferActivation++;
			GameObject copy;
			try
			{
				copy = CloneObject(source, map, pairs);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Component, Component> pair in pairs)
					CopyFields(pair.Key, pair.Value, map);
				if (place != null)
					place(copy.transform);
			}
			finally
			{
				deferActivation--;
				buildingAssets = wasAssets;
			}
			if (deferActivation == 0 && copy.activeInHierarchy)
				foreach (Component component in Hierarchy(copy))
					if (component.gameObject.activeInHierarchy)
						Activate(component);
			return (T)map[original];
		}

		static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.activeSelfFlag = source.activeSelfFlag;
			map[source] = copy;
			foreach (Component component in source.components)
			{
				Component clone = component is Transform ? copy.transform : copy.AddComponent(component.GetType());
				map[component] = clone;
				pairs.Add(new KeyValuePair<Component, Component>(component, clone));
			}
			foreach (Transform child in source.transform.children)
				CloneObject(child.gameObject, map, pairs).transform.SetParent(copy.transform, false);
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type type = source.GetType(); type != typeof(Object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
					if (!serialized || field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType))
						continue;
					field.SetValue(target, CopyValue(field.GetValue(source), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object reference = value as Object;
			if (!(reference is null))
				return map.TryGetValue(reference, out Object clone) ? clone : reference;
			// The clone gets a new, empty event, so listeners set up on the original are lost;
			// Unity's Instantiate copies an event's persistent listeners.
			if (value is Events.UnityEventBase)
				return Activator.CreateInstance(value.GetType());
			var array = value as Array;
			if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(CopyValue(copy.GetValue(i), map), i);
				return copy;
			}
			// Any other value is shared with the original by reference. This includes lists,
			// arrays of non-Object elements and serialisable classes. Unity's Instantiate gives
			// the clone its own copies.
			return value;
		}
	}

	public class YieldInstruction
	{
	}

	/// <summary>
	/// A running coroutine: a stack of nested routines and what the top one waits for.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool finished;
		int resumeFrame;
		float resumeTime;
		Coroutine awaited;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool ReadyToResume()
		{
			if (awaited != null)
				return awaited.finished;
			return Engine.Frame >= resumeFrame && Time.time >= resumeTime;
		}

		internal void Advance()
		{
			awaited = null;
			while (!finished)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					finished = true;
					return;
				}
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0)
						finished = true;
					continue;
				}
				object current = top.Current;
				resumeFrame = Engine.Frame + 1;
				resumeTime = 0;
				var wait = current as WaitForSeconds;
				var other = current as Coroutine;
				var nested = current as IEnumerator;
				if (wait != null)
					resumeTime = Time.time + wait.seconds;
				else if (other != null && !other.finished)
					awaited = other;
				else if (other != null)
					continue;
				else if (nested != null)
				{
					stack.Push(nested);
					continue;
				}
				return;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Waits while keepWaiting is true; the coroutine runs it as a nested routine.
	/// </summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
}
