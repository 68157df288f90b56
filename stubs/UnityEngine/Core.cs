// Stand-in for the Unity engine (not Unity's code): objects, components, transforms, the
// lifecycle found by reflection, Invoke, coroutines, scene loading and the frame loop.
// No rendering: what a scene shows is read back by the host's `show`.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, destroyed;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Engine.objects.Add(this);
			foreach (var t in components) AddComponent(t);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable is called, as Unity would call on a
		/// change of state.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) {
				if (Engine.building) Engine.toAwake.Add(b); else Engine.Call(b, "Awake");
			}
			return c;
		}

		/// <summary>Active objects only, as in Unity.</summary>
		public static GameObject Find(string name)
		{
			// The name is matched whole, with no path; Unity's Find also takes a path such as
			// parent/child.
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T GetComponentInChildren<T>()
		{
			var own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform) {
				var found = child.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get => _parent;
			// The local position is kept, so the world position moves with the new parent; Unity's
			// parent setter keeps the world position instead.
			set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
		}

		public Transform root => _parent == null ? this : _parent.root;

		/// <summary>World position: a child's follows its parent's.</summary>
		public Vector3 position {
			// A parent's rotation and scale are ignored: the world position is the sum of local
			// positions up the chain, where Unity also rotates and scales by each parent.
			get => _parent == null ? localPosition : _parent.position + localPosition;
			set => localPosition = _parent == null ? value : value - _parent.position;
		}

		/// <summary>All children, inactive ones too.</summary>
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Engine.timers.Add((this, Engine.time + time, methodName));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, routine = routine };
			Engine.Step(co);
			if (!co.done) Engine.coroutines.Add(co);
			return co;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }

	[AttributeUsage(AttributeTargets.Method)]
	public class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
		public readonly RuntimeInitializeLoadType loadType;
		public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
	}

	/// <summary>The part of Unity that runs the game: the host registers scenes and runs frames.</summary>
	public static class Engine
	{
		public const float deltaTime = 1f / 60f;
		public static float time { get; private set; }
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour owner, float due, string method)> timers = new List<(MonoBehaviour, float, string)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<MonoBehaviour> toAwake = new List<MonoBehaviour>();
		internal static bool building;
		internal static string pendingScene, activeScene;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		internal static void Load(string name)
		{
			if (scenes.ContainsKey(name)) pendingScene = name;
			else Print("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
		}

		/// <summary>The roots of the live objects, in the order they were made.</summary>
		public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null);

		/// <summary>One frame: pending scene load, Start, physics, Update, due Invokes, coroutines.</summary>
		public static void Frame()
		{
			time += deltaTime;
			if (pendingScene != null) LoadPending();
			var live = Behaviours();
			foreach (var b in live.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
			// Physics steps once a frame by the frame's time and no FixedUpdate message is sent,
			// where Unity steps physics at its fixed time step and calls FixedUpdate on each step.
			Physics2D.Step(deltaTime);
			foreach (var b in live.Where(b => b.started && b.gameObject.activeInHierarchy)) Call(b, "Update");
			foreach (var t in timers.Where(t => t.due <= time + 1e-4f).ToList()) {
				timers.Remove(t);
				if (!t.owner.gameObject.destroyed) Call(t.owner, t.method);
			}
			foreach (var co in coroutines.ToList()) {
				if (co.owner.gameObject.destroyed) co.done = true;
				else if (co.resumeAt <= time + 1e-4f) Step(co);
			}
			coroutines.RemoveAll(co => co.done);
			Input.key = null;
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		static void LoadPending()
		{
			bool first = activeScene == null;
			activeScene = pendingScene;
			pendingScene = null;
			foreach (var o in objects.Where(o => !o.transform.root.gameObject.kept)) o.destroyed = true;
			objects.RemoveAll(o => o.destroyed);
			Print("scene " + activeScene);
			building = true;
			scenes[activeScene]();
			building = false;
			var awake = toAwake.ToList();
			toAwake.Clear();
			foreach (var b in awake) Call(b, "Awake");
			if (!first) return;
			foreach (var m in AppDomain.CurrentDomain.GetAssemblies()
				.Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine")).SelectMany(a => a.GetTypes())
				.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == RuntimeInitializeLoadType.AfterSceneLoad))
				Invoke(() => m.Invoke(null, null));
		}

		/// <summary>Calls a message method, found on the most derived type first, private ones too.</summary>
		internal static void Call(MonoBehaviour b, string name, params object[] args)
		{
			var type = b.GetType();
			if (!methods.TryGetValue((type, name), out var m)) {
				for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[(type, name)] = m;
			}
			if (m != null) Invoke(() => m.Invoke(b, args));
		}

		/// <summary>Runs script code; an exception is logged and the game goes on, as in Unity.</summary>
		public static void Invoke(Action action)
		{
			try { action(); } catch (Exception e) {
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Print(e.GetType().Name + ": " + e.Message);
			}
		}

		internal static void Step(Coroutine co)
		{
			bool more = false;
			Invoke(() => more = co.routine.MoveNext());
			if (!more) { co.done = true; return; }
			var wait = co.routine.Current;
			// The frame loop blocks here until the task ends, where Unity lets frames go on and
			// resumes the coroutine once the operation is done.
			if (wait is AsyncOperation op) op.task.Wait();
			co.resumeAt = wait is WaitForSeconds w ? time + w.seconds : time + deltaTime;
		}

		internal static void Print(string line) { Console.WriteLine(line); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>Takes effect at the next frame.</summary>
		public static void LoadScene(string sceneName) { Engine.Load(sceneName); }

		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
	}
}
