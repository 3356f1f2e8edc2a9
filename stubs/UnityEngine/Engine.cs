// Plain stand-in for the Unity engine: the player loop (Awake, OnEnable, Start, FixedUpdate, Update,
// coroutines, LateUpdate, destroys), messages by name, and the host's entry points. Not part of Unity's
// API: Engine is what a host program (the example, the tests) calls where Unity would do the work itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Finds and calls a script's message methods, public or private, by name.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo m))
				return m;
			for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return cache[(type, name)] = m;
		}

		/// <summary>Calls the method on one script, starting it as a coroutine if it is one; exceptions are logged.</summary>
		internal static void Call(MonoBehaviour target, MethodInfo m, object value = null, bool hasValue = false)
		{
			try {
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new[] { hasValue ? value : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
				object result = m.Invoke(target, args);
				if (result is IEnumerator routine)
					target.StartCoroutine(routine);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			} catch (Exception e) {
				Debug.LogException(e);
			}
		}

		internal static void Call(MonoBehaviour target, string name)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m != null)
				Call(target, m);
		}

		internal static bool Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) {
				MethodInfo m = Find(mb.GetType(), name);
				if (m == null)
					continue;
				received = true;
				Call(mb, m, value, hasValue);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
			return received;
		}
	}

	/// <summary>The engine's loop and object registry, driven by the host one frame at a time.</summary>
	public static class Engine
	{
		/// <summary>The real length of one frame; every frame has this length, so runs are repeatable.</summary>
		public static float frameLength = 1f / 60f;

		static List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		static List<GameObject> built = new List<GameObject>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static int buildDepth;
		static float fixedAccumulator;

		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed && !g.IsAsset).ToArray(); }

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (buildDepth > 0)
				built.Add(go);
		}

		/// <summary>Registers a new component with the loop and the physics.</summary>
		internal static void Track(Component c)
		{
			if (c is MonoBehaviour mb)
				scripts.Add(mb);
			Physics2D.Track(c);
		}

		internal static void Added(Component c)
		{
			Track(c);
			if (c is MonoBehaviour mb && buildDepth == 0 && !c.go.IsAsset && c.go.activeInHierarchy)
				Wake(mb);
		}

		/// <summary>Keeps a tree out of the scene: a prefab, which only Instantiate brings to life.</summary>
		public static GameObject MakeAsset(GameObject go)
		{
			go.asset = true;
			return go;
		}

		/// <summary>Runs the build and then wakes what it made, as a scene load does once its objects exist.</summary>
		public static void Build(Action build)
		{
			buildDepth++;
			try {
				build();
			} finally {
				buildDepth--;
			}
			if (buildDepth > 0)
				return;
			GameObject[] made = built.ToArray();
			built.Clear();
			foreach (GameObject go in made)
				if (!go.destroyed && !go.IsAsset)
					WakeObject(go);
		}

		static void WakeObject(GameObject go)
		{
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				if (go.activeInHierarchy)
					Wake(mb);
			foreach (AudioSource a in go.GetComponents<AudioSource>())
				if (go.activeInHierarchy)
					a.Awoken();
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed)
				return;
			if (!mb.awoken) {
				mb.awoken = true;
				Serialization.Normalize(mb);
				Messages.Call(mb, "Awake");
			}
			if (mb.enabled && !mb.enableCalled && mb.go.activeInHierarchy && !mb.destroyed) {
				mb.enableCalled = true;
				Messages.Call(mb, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (mb.enableCalled) {
				mb.enableCalled = false;
				Messages.Call(mb, "OnDisable");
			}
		}

		internal static void Activate(GameObject root)
		{
			if (buildDepth > 0 || root.IsAsset || !root.activeInHierarchy)
				return;
			foreach (Transform t in root.GetComponentsInChildren<Transform>())
				WakeObject(t.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (buildDepth > 0 || go.IsAsset || go.destroyed)
				return;
			bool now = go.activeInHierarchy;
			if (!was && now) {
				Activate(go);
			} else if (was && !now) {
				foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
					Sleep(mb);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || buildDepth > 0 || mb.go == null || mb.go.IsAsset || !mb.go.activeInHierarchy || !mb.awoken)
				return;
			if (mb.enabled)
				Wake(mb);
			else
				Sleep(mb);
		}

		internal static void ScheduleDestroy(Object obj, float time)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, time));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go) {
				if (go.destroyed)
					return;
				if (go.activeInHierarchy && !go.IsAsset)
					foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
						Sleep(mb);
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true).Reverse())
					foreach (Component c in t.gameObject.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
							Messages.Call(mb, "OnDestroy");
				go.transform.SetParent(null, false);
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
					foreach (Component c in t.gameObject.components)
						c.destroyed = true;
					t.gameObject.destroyed = true;
				}
			} else if (obj is Component c && !(c is Transform)) {
				if (c.destroyed)
					return;
				if (c is MonoBehaviour mb) {
					Sleep(mb);
					if (mb.awoken)
						Messages.Call(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.go.components.Remove(c);
			} else if (obj != null) {
				obj.destroyed = true;
			}
		}

		static void ProcessDestroys()
		{
			while (true) {
				KeyValuePair<Object, float>[] due = destroys.Where(d => d.Value <= Time.time).ToArray();
				if (due.Length == 0)
					break;
				destroys.RemoveAll(d => d.Value <= Time.time);
				foreach (KeyValuePair<Object, float> d in due)
					DestroyNow(d.Key);
			}
			objects.RemoveAll(g => g.destroyed);
			scripts.RemoveAll(s => s.destroyed);
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.go.activeInHierarchy && !mb.go.IsAsset; }

		/// <summary>Calls the message on the scripts that run when the pass begins; one switched on during it waits for the next frame.</summary>
		static void Each(string message)
		{
			foreach (MonoBehaviour mb in scripts.Where(s => Runs(s) && s.started).ToArray())
				if (Runs(mb))
					Messages.Call(mb, message);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in scripts.ToArray())
				if (!mb.started && mb.awoken && Runs(mb)) {
					mb.started = true;
					Messages.Call(mb, "Start");
				}
		}

		/// <summary>Runs one frame of frameLength.</summary>
		public static void Step()
		{
			Time.BeginFrame(frameLength);
			Input.BeginFrame();
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0) {
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.BeginFixed();
				Each("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
				ProcessDestroys();
				RunStarts();
				Time.EndFixed(frameDelta);
			}
			RunStarts();
			Each("Update");
			Coroutines.Run(null);
			Each("LateUpdate");
			AudioSource.Advance(Time.unscaledDeltaTime);
			Coroutines.Run(typeof(WaitForEndOfFrame));
			ProcessDestroys();
			SceneManagement.SceneManager.EndOfFrame();
		}

		/// <summary>Runs that many frames.</summary>
		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++)
				Step();
		}

		/// <summary>Runs frames until the condition holds, at most the given number; true if it held.</summary>
		public static bool StepUntil(Func<bool> condition, int maxFrames = 600)
		{
			for (int i = 0; i < maxFrames; i++) {
				if (condition())
					return true;
				Step();
			}
			return condition();
		}

		/// <summary>Destroys every object (kept ones too), as when the program ends.</summary>
		internal static void DestroyAll()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			destroys.Clear();
			objects.Clear();
			scripts.Clear();
			built.Clear();
			Coroutines.running.Clear();
		}

		/// <summary>Back to an empty world: no objects or scenes, time and keys at zero, PlayerPrefs from the given folder.</summary>
		public static void Reset(string prefsFolder = null)
		{
			DestroyAll();
			buildDepth = 0;
			fixedAccumulator = 0;
			Time.Reset();
			Input.ReleaseAll();
			Physics2D.Reset();
			SceneManagement.SceneManager.Reset();
			PlayerPrefs.Open(prefsFolder);
			Application.isQuitting = false;
		}

		/// <summary>Unloads what the scene holds (all but the kept objects) before another is built.</summary>
		internal static void UnloadScene()
		{
			foreach (GameObject go in LiveObjects())
				if (go.transform.parent == null && !go.persistent)
					DestroyNow(go);
			destroys.RemoveAll(d => d.Key == null);
			objects.RemoveAll(g => g.destroyed);
			scripts.RemoveAll(s => s.destroyed);
		}
	}
}
