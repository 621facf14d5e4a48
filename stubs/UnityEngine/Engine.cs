// StandIn.Engine and StandIn.InputHook are this stand-in's own frame loop and host hooks, NOT part of
// the Unity engine's API: whoever plays the host (the example, a test) registers a builder per scene,
// loads scenes and steps frames with them. The rest of the engine's lifecycle (Awake, OnEnable,
// Start, Update, FixedUpdate, coroutines, Invoke, deferred Destroy, level loading) runs from here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static class Engine
	{
		private static readonly List<GameObject> roots = new List<GameObject>();
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<Component> components = new List<Component>();
		private static readonly List<Object> pendingDestroy = new List<Object>();
		private static readonly List<Timer> timers = new List<Timer>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly List<string> sceneOrder = new List<string>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		private static int buildDepth;
		private static readonly List<GameObject> pendingActivation = new List<GameObject>();
		internal static string pendingLoad;
		internal static bool inFixedStep;

		/// <summary>Exceptions thrown by scripts (logged as the engine would, and kept for tests).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		private class Timer
		{
			public float due;
			public bool unscaled;
			public MonoBehaviour owner;
			public string method;
			public Action action;
			public Coroutine coroutine;
		}

		// ---------------- host API ----------------

		/// <summary>Registers the builder that makes a scene's objects when the scene loads.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = builder;
		}

		/// <summary>Loads a scene now, as the engine does when the application starts.</summary>
		public static void LoadScene(string name)
		{
			pendingLoad = null;
			DoLoad(name);
		}

		/// <summary>Makes objects inside <paramref name="build"/> as a scene file would: their Awake and
		/// OnEnable run once the whole build is done, so fields can be set first.</summary>
		public static void Build(Action build)
		{
			buildDepth++;
			try { build(); }
			finally
			{
				if (--buildDepth == 0) FlushActivation();
			}
		}

		/// <summary>Turns a built object into a prefab: an asset outside the scene, which only
		/// Instantiate brings to life.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			if (go.transform.parent != null) go.transform.SetParent(null, false);
			roots.Remove(go);
			MarkAsset(go);
			return go;
		}

		private static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			pendingActivation.Remove(go);
			foreach (Component c in go.components)
			{
				components.Remove(c);
				if (c is MonoBehaviour mb) behaviours.Remove(mb);
			}
			foreach (Transform t in go.transform.children) MarkAsset(t.gameObject);
		}

		/// <summary>Advances one frame of <paramref name="dt"/> seconds.</summary>
		public static void Step(float dt = 1f / 60f)
		{
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				DoLoad(name);
			}
			InputHook.BeginFrame();
			Time.Advance(dt);
			StartPass();
			// Fixed steps have no catch-up cap here: a single 1-second Step runs all 50 steps of
			// 0.02 s. Unity stops adding fixed steps once Time.maximumDeltaTime is reached.
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				inFixedStep = true;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime, components);
				inFixedStep = false;
			}
			StartPass();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
			RunTimers();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
			FlushDestroy();
		}

		/// <summary>Tells every script the application was paused or resumed.</summary>
		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.isActiveAndEnabled) Call(mb, "OnApplicationPause", paused);
		}

		/// <summary>The scene's root objects, in order.</summary>
		public static IEnumerable<GameObject> Roots() { return roots.ToArray(); }

		/// <summary>Every scene object, depth first.</summary>
		public static IEnumerable<GameObject> AllObjects()
		{
			foreach (GameObject root in roots.ToArray())
				foreach (GameObject go in Walk(root)) yield return go;
		}

		private static IEnumerable<GameObject> Walk(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				foreach (GameObject g in Walk(child.gameObject)) yield return g;
		}

		/// <summary>Ends the program, as quitting does (every object is disabled and destroyed, the
		/// newest first), then forgets every scene and setting, for a fresh start.</summary>
		public static void Reset()
		{
			for (int i = roots.Count - 1; i >= 0; i--) DestroyObject(roots[i]);
			roots.Clear(); behaviours.Clear(); components.Clear(); pendingDestroy.Clear(); timers.Clear();
			scenes.Clear(); sceneOrder.Clear(); pendingActivation.Clear(); Errors.Clear();
			buildDepth = 0; pendingLoad = null;
			Time.Reset();
			InputHook.Reset();
			Physics2D.Reset();
			Application.Reset();
			Resources.table.Clear();
			UnityEngine.EventSystems.EventSystem.current = null;
		}

		// ---------------- scenes ----------------

		private static void DoLoad(string name)
		{
			if (!scenes.TryGetValue(name, out Action builder)) throw new ArgumentException("No scene registered as " + name);
			foreach (GameObject root in roots.ToArray())
				if (!root.keepOnLoad) Object.Destroy(root);
			FlushDestroy();
			timers.RemoveAll(t => t.owner != null && t.owner.destroyed);
			Application.loadedLevelName = name;
			Application.loadedLevel = sceneOrder.IndexOf(name);
			Time.levelLoadTime = Time.time;
			Build(builder);
			FlushDestroy();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.isActiveAndEnabled) Call(mb, "OnLevelWasLoaded", Application.loadedLevel);
		}

		// ---------------- objects and lifecycle ----------------

		internal static void RegisterNew(GameObject go)
		{
			roots.Add(go);
			if (buildDepth > 0) pendingActivation.Add(go);
		}

		internal static void ComponentAdded(Component c)
		{
			GameObject go = c.gameObject;
			if (go.isAsset) return;
			components.Add(c);
			if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				if (!pendingActivation.Contains(go.transform.root.gameObject) && go.activeInHierarchy) Activate(mb);
			}
		}

		internal static void Reparenting(GameObject go, Transform oldParent, Transform newParent)
		{
			if (oldParent == null) roots.Remove(go);
			if (newParent == null && !go.isAsset) roots.Add(go);
			if (newParent != null && newParent.gameObject.isAsset && !go.isAsset) MarkAsset(go);
		}

		internal static void MoveRoot(GameObject go, int index)
		{
			if (!roots.Remove(go)) return;
			if (index < 0) roots.Add(go); else roots.Insert(index, go);
		}

		private static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.onEnableSent && mb.gameObject.activeInHierarchy && !mb.destroyed)
			{
				mb.onEnableSent = true;
				Call(mb, "OnEnable");
			}
		}

		private static void Deactivate(MonoBehaviour mb)
		{
			if (!mb.onEnableSent) return;
			mb.onEnableSent = false;
			Call(mb, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (go.isAsset || wasActive == go.activeInHierarchy) return;
			if (pendingActivation.Contains(go.transform.root.gameObject)) return;
			foreach (GameObject g in Walk(go))
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed)
					{
						if (!wasActive && g.activeInHierarchy) Activate(mb);
						else if (wasActive && !g.activeInHierarchy) Deactivate(mb);
					}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || b.gameObject == null || b.gameObject.isAsset || !mb.awoken) return;
			if (mb.enabled) Activate(mb); else Deactivate(mb);
		}

		private static void FlushActivation()
		{
			List<GameObject> list = new List<GameObject>(pendingActivation);
			pendingActivation.Clear();
			foreach (GameObject root in list)
				if (!root.destroyed && !root.isAsset)
					foreach (GameObject g in Walk(root))
						if (g.activeInHierarchy)
							foreach (Component c in g.components.ToArray())
								if (c is MonoBehaviour mb && !mb.destroyed) Activate(mb);
		}

		private static void StartPass()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed)
				{
					mb.started = true;
					Call(mb, "Start");
				}
		}

		internal static void QueueDestroy(Object obj)
		{
			// A Transform is ignored here without any message, while Unity refuses to destroy a
			// transform and logs an error.
			if (obj == null || obj is Transform || pendingDestroy.Contains(obj)) return;
			pendingDestroy.Add(obj);
		}

		private static void FlushDestroy()
		{
			while (pendingDestroy.Count > 0)
			{
				Object obj = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				if (obj.destroyed) continue;
				if (obj is GameObject go) DestroyObject(go);
				else if (obj is Component c) DestroyComponent(c);
				else obj.destroyed = true;
			}
		}

		private static void DestroyObject(GameObject go)
		{
			foreach (GameObject g in Walk(go))
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb) Deactivate(mb);
			foreach (GameObject g in Walk(go))
				foreach (Component c in g.components.ToArray()) DestroyComponent(c);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			go.transform.parentTransform = null;
			roots.Remove(go);
			foreach (GameObject g in Walk(go)) g.destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				Deactivate(mb);
				if (mb.awoken) Call(mb, "OnDestroy");
				behaviours.Remove(mb);
				timers.RemoveAll(t => t.owner == mb);
			}
			c.destroyed = true;
			components.Remove(c);
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}

		// ---------------- Instantiate ----------------

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Component comp)
			{
				GameObject copy = (GameObject)Clone(comp.gameObject, position, rotation);
				return copy.components[comp.gameObject.components.IndexOf(comp)];
			}
			if (!(original is GameObject source))
			{
				Object o = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, o, x => x, true);
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			buildDepth++;
			GameObject clone;
			try
			{
				clone = CloneTree(source, null, map);
				clone.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component src && !(src is Transform))
						CopyFields(src, pair.Value, x => x != null && map.TryGetValue(x, out Object m) ? m : x, IsEngineType(src.GetType()));
				if (position.HasValue) clone.transform.position = position.Value;
				if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			}
			finally { buildDepth--; }
			pendingActivation.Remove(clone);
			if (buildDepth > 0) pendingActivation.Add(clone);
			else if (clone.activeInHierarchy)
				foreach (GameObject g in Walk(clone))
					if (g.activeInHierarchy)
						foreach (Component c in g.components.ToArray())
							if (c is MonoBehaviour mb && !mb.destroyed) Activate(mb);
			return clone;
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			pendingActivation.Remove(copy);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelfFlag = source.activeSelfFlag;
			copy.transform.CopyPose(source.transform);
			if (source.transform is RectTransform srt) ((RectTransform)copy.transform).sizeDelta = srt.sizeDelta;
			if (parent != null)
			{
				roots.Remove(copy);
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed || pendingDestroy.Contains(c)) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				map[c] = cc;
			}
			// What is already waiting to be destroyed is not copied.
			foreach (Transform child in source.transform.children)
				if (!pendingDestroy.Contains(child.gameObject)) CloneTree(child.gameObject, copy.transform, map);
			foreach (Component cc in copy.components)
				if (!(cc is Transform)) ComponentAddedQuiet(cc);
			return copy;
		}

		private static void ComponentAddedQuiet(Component c)
		{
			components.Add(c);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
		}

		private static bool IsEngineType(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

		// Engine components copy all their state; scripts copy what the editor would save: public
		// fields and fields marked SerializeField. References into the cloned tree are remapped.
		private static void CopyFields(object src, object dst, Func<Object, Object> remap, bool allFields)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				if (t == typeof(Behaviour) || t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!allFields && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), remap));
				}
			}
			if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
		}

		private static object CopyValue(object value, Func<Object, Object> remap)
		{
			if (value is Object o) return remap(o);
			if (value is UnityEngine.Events.ICopiedEvent e) return e.Copy();
			if (value is Array a)
			{
				Array copy = (Array)a.Clone();
				if (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					for (int i = 0; i < copy.Length; i++) copy.SetValue(remap((Object)copy.GetValue(i)), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(item is Object io ? remap(io) : item);
				return copy;
			}
			// A field holding a plain serializable class, or such an item in a list, is shared by
			// reference with the original. Unity's Instantiate gives the clone its own copy.
			return value;
		}

		// ---------------- messages ----------------

		private static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && !mi.IsGenericMethod) { m = mi; break; }
				if (m != null) break;
			}
			methods[(type, name)] = m;
			return m;
		}

		private static bool Call(MonoBehaviour mb, string name, params object[] args)
		{
			return Send(mb, name, args);
		}

		/// <summary>Calls a script's message method by name; exceptions are logged, as the engine does.</summary>
		internal static bool Send(MonoBehaviour mb, string name, object[] args)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] callArgs = ps.Length == 0 ? null : ps.Length == (args?.Length ?? 0) ? args : null;
			if (ps.Length > 0 && callArgs == null) return false;
			try
			{
				object result = m.Invoke(mb, callArgs);
				if (result is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			return true;
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogException(e);
		}

		// ---------------- Invoke, coroutines, timed host actions ----------------

		internal static void Schedule(MonoBehaviour mb, string method, float delay)
		{
			timers.Add(new Timer { due = Time.time + delay, owner = mb, method = method });
		}

		internal static void CancelScheduled(MonoBehaviour mb, string method)
		{
			timers.RemoveAll(t => t.owner == mb && t.method == method);
		}

		/// <summary>Runs <paramref name="action"/> after <paramref name="delay"/> seconds of unscaled time
		/// (used for the host's animation clip events).</summary>
		public static void After(float delay, Action action)
		{
			timers.Add(new Timer { due = Time.unscaledTime + delay, unscaled = true, action = action });
		}

		internal static void StepCoroutine(Coroutine c)
		{
			if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) return;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); return; }
			if (!more) return;
			// Only WaitForSeconds delays a coroutine here. Any other yielded value, such as a
			// nested coroutine, an AsyncOperation or WaitForEndOfFrame, resumes after no wait,
			// whereas Unity waits for the nested routine to end or the load to finish.
			float wait = c.routine.Current is WaitForSeconds w ? w.seconds : 0;
			timers.Add(new Timer { due = Time.time + wait, owner = c.owner, coroutine = c });
		}

		private static void RunTimers()
		{
			foreach (Timer t in timers.ToArray())
			{
				if (!timers.Contains(t) || (t.unscaled ? Time.unscaledTime : Time.time) < t.due - 1e-6f) continue;
				timers.Remove(t);
				if (t.action != null)
				{
					try { t.action(); } catch (Exception e) { Report(e); }
				}
				else if (t.coroutine != null) StepCoroutine(t.coroutine);
				else if (!t.owner.destroyed && !Send(t.owner, t.method, null))
					Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
			}
		}
	}

	/// <summary>The stand-in's input hook: the host sets what the player presses, tilts and touches.
	/// Down and Up are true for the one frame in which the state changed.</summary>
	public static class InputHook
	{
		private static bool mouseHeld, mouseWasHeld;
		private static readonly HashSet<string> buttons = new HashSet<string>();
		private static readonly HashSet<string> buttonsBefore = new HashSet<string>();
		private static readonly HashSet<string> buttonsNow = new HashSet<string>();
		private static bool mouseNow;
		private static GameObject clickTarget;

		public static Vector3 MousePosition;
		public static Vector3 Acceleration;

		/// <summary>Holds or releases the primary mouse button (a touch) at a screen position.</summary>
		public static void SetMouse(bool held, Vector2? screenPosition = null)
		{
			mouseHeld = held;
			if (screenPosition.HasValue) MousePosition = screenPosition.Value;
			if (held && UnityEngine.EventSystems.EventSystem.current != null)
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
		}

		/// <summary>Holds or releases a named input button (such as Jump).</summary>
		public static void SetButton(string name, bool held)
		{
			if (held) buttons.Add(name); else buttons.Remove(name);
		}

		/// <summary>Taps a UI object, as a finger does: the press lands on it in the next frame (the
		/// event system selects it, scripts see the mouse go down), and in the frame after that the
		/// finger lifts and a button on it is clicked, or a toggle on it flipped, if interactable.</summary>
		public static void Click(GameObject uiObject)
		{
			mouseHeld = true;
			clickTarget = uiObject;
			if (UnityEngine.EventSystems.EventSystem.current == null) new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(uiObject);
		}

		private static void Release(GameObject uiObject)
		{
			mouseHeld = false;
			UnityEngine.UI.Button button = uiObject.GetComponent<UnityEngine.UI.Button>();
			if (button != null && button.interactable && button.isActiveAndEnabled) button.onClick.Invoke();
			UnityEngine.UI.Toggle toggle = uiObject.GetComponent<UnityEngine.UI.Toggle>();
			if (toggle != null && toggle.interactable && toggle.isActiveAndEnabled) toggle.isOn = !toggle.isOn;
		}

		internal static void BeginFrame()
		{
			if (clickTarget != null && mouseNow)
			{
				GameObject target = clickTarget;
				clickTarget = null;
				Release(target);
			}
			mouseWasHeld = mouseNow;
			mouseNow = mouseHeld;
			buttonsBefore.Clear();
			buttonsBefore.UnionWith(buttonsNow);
			buttonsNow.Clear();
			buttonsNow.UnionWith(buttons);
		}

		internal static void Reset()
		{
			mouseHeld = mouseWasHeld = mouseNow = false;
			clickTarget = null;
			buttons.Clear(); buttonsBefore.Clear(); buttonsNow.Clear();
			MousePosition = Vector3.zero;
			Acceleration = Vector3.zero;
		}

		internal static bool Mouse(int state) { return state == 0 ? mouseNow : state == 1 ? mouseNow && !mouseWasHeld : !mouseNow && mouseWasHeld; }
		internal static bool Button(string name, int state)
		{
			bool now = buttonsNow.Contains(name), before = buttonsBefore.Contains(name);
			return state == 0 ? now : state == 1 ? now && !before : !now && before;
		}
	}
}

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public static class Time
	{
		private static float scaledTime, realTime, frameDelta, realDelta;
		internal static float fixedTime, levelLoadTime;

		public static float time { get { return StandIn.Engine.inFixedStep ? fixedTime : scaledTime; } }
		public static float deltaTime { get { return StandIn.Engine.inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float unscaledDeltaTime { get { return realDelta; } }
		public static float unscaledTime { get { return realTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float timeSinceLevelLoad { get { return scaledTime - levelLoadTime; } }

		internal static void Advance(float dt)
		{
			realDelta = dt;
			realTime += dt;
			frameDelta = dt * timeScale;
			scaledTime += frameDelta;
		}

		internal static void Reset()
		{
			scaledTime = realTime = frameDelta = realDelta = fixedTime = levelLoadTime = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}

	public static class Input
	{
		/// <summary>
		/// Only button 0 is ever pressed here, so buttons 1 and 2 always read false. In Unity they
		/// report the right and middle mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && StandIn.InputHook.Mouse(0); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && StandIn.InputHook.Mouse(1); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && StandIn.InputHook.Mouse(2); }
		public static bool GetButton(string name) { return StandIn.InputHook.Button(name, 0); }
		public static bool GetButtonDown(string name) { return StandIn.InputHook.Button(name, 1); }
		public static bool GetButtonUp(string name) { return StandIn.InputHook.Button(name, 2); }
		public static Vector3 mousePosition { get { return StandIn.InputHook.MousePosition; } }
		public static Vector3 acceleration { get { return StandIn.InputHook.Acceleration; } }
	}

	public static class Screen
	{
		/// <summary>
		/// The size stays 768 by 1024 until SetResolution, which ignores fullscreen. Unity reports
		/// the real screen or window size.
		/// </summary>
		public static int width { get; private set; } = 768;
		public static int height { get; private set; } = 1024;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	/// <summary>
	/// This has no members, unlike Unity's AsyncOperation, which has isDone, progress and
	/// allowSceneActivation.
	/// </summary>
	public class AsyncOperation : YieldInstruction { }

	public static class Application
	{
		/// <summary>URLs the game asked to open, in order (the stand-in opens nothing).</summary>
		public static readonly List<string> OpenedUrls = new List<string>();

		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		public static bool isLoadingLevel { get { return StandIn.Engine.pendingLoad != null; } }
		/// <summary>
		/// The stub defaults to NotReachable and can be set by the host. Unity's property is
		/// read-only and reports the device's network.
		/// </summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;

		public static void LoadLevel(string name) { StandIn.Engine.pendingLoad = name; }

		/// <summary>
		/// The scene loads exactly as with LoadLevel, all at once at the start of the next Step.
		/// Unity loads asynchronously over several frames.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			StandIn.Engine.pendingLoad = name;
			return new AsyncOperation();
		}

		/// <summary>
		/// The URL is only recorded, whereas Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { OpenedUrls.Add(url); }

		internal static void Reset()
		{
			OpenedUrls.Clear();
			loadedLevelName = null;
			internetReachability = NetworkReachability.NotReachable;
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> table = new Dictionary<string, Object>();

		/// <summary>Stand-in hook: the host puts an asset at a Resources path.</summary>
		public static void Register(string path, Object asset) { table[path] = asset; }

		/// <summary>
		/// Only assets put in by Register are found. Unity loads from the project's Resources
		/// folders.
		/// </summary>
		public static Object Load(string path) { return table.TryGetValue(path, out Object o) ? o : null; }
		public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	/// <summary>Kept in a file in the folder named by the STANDIN_PREFS_DIR environment variable (the
	/// user's local application data folder when it is not set); written by Save.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;

		private static string FilePath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("STANDIN_PREFS_DIR");
				if (string.IsNullOrEmpty(dir)) dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "standin");
				return System.IO.Path.Combine(dir, "playerprefs.json");
			}
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					string path = FilePath;
					values = System.IO.File.Exists(path)
						? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(path))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		/// <summary>Stand-in hook: forgets the values in memory, so the next read comes from the
		/// file, as after a restart.</summary>
		public static void Reload() { values = null; }

		private static string Get(string key, char type) { return Values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(1) : null; }

		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = "i" + value; }
		public static void SetString(string key, string value) { Values[key] = "s" + value; }

		/// <summary>
		/// Only this call writes the file, while Unity also writes its prefs to disk when the
		/// application quits.
		/// </summary>
		public static void Save()
		{
			string path = FilePath;
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
			System.IO.File.WriteAllText(path, System.Text.Json.JsonSerializer.Serialize(Values));
		}
	}

	/// <summary>
	/// The messages go to the process's standard error stream rather than Unity's console, and
	/// there is no plain Log method.
	/// </summary>
	public static class Debug
	{
		public static void LogWarning(object message) { Console.Error.WriteLine("[warning] " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("[error] " + message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception e) { Console.Error.WriteLine("[exception] " + e); }
	}
}

namespace UnityEngine.SceneManagement
{
	// The scripts import this namespace; the stand-in's loading lives in Application.
	public static class SceneManager { }
}
