// Stand-in for the Unity engine's player loop, seen from the host: frames, lifecycle messages, coroutines,
// deferred destruction, cloning, scene loading, input and pointer events, and the record of what the game did.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public static event Action<string> Recorded;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static string pendingScene;
		static bool inFrame;
		internal static int frameCount;
		internal static string activeScene = "";
		internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), frameKeys = new HashSet<KeyCode>();
		internal static readonly bool[] mouseHeld = new bool[3];
		internal static Vector3 mousePosition;
		internal static readonly HashSet<AudioSource> playingAudio = new HashSet<AudioSource>();

		// ---- host API ----

		public static void Record(string line) => Recorded?.Invoke(line);

		public static void Reset(string prefsFile)
		{
			inFrame = true;
			try { foreach (GameObject go in GetRootObjects()) DestroyNow(go); }
			finally { inFrame = false; }
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear(); playingAudio.Clear();
			pendingScene = null; activeScene = ""; frameCount = 0;
			Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f;
			pendingKeys.Clear(); frameKeys.Clear(); mousePosition = Vector3.zero;
			Array.Clear(mouseHeld);
			Screen.width = 1280; Screen.height = 720;
			PlayerPrefs.Open(prefsFile);
		}

		public static void Step(float dt)
		{
			frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += dt;
			frameKeys.Clear(); frameKeys.UnionWith(pendingKeys); pendingKeys.Clear();
			inFrame = true;
			try
			{
				RunStarts();
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.started && mb.ActiveAndEnabled) Call(mb, "Update");
				RunCoroutines();
				foreach (AudioSource a in new List<AudioSource>(playingAudio)) a.Advance(dt);
				EndOfFrame();
			}
			finally
			{
				inFrame = false;
				frameKeys.Clear();
			}
		}

		public static void Wait(float seconds)
		{
			int n = (int)Math.Ceiling(seconds * 60f - 0.001f);
			for (int i = 0; i < n; i++) Step(1f / 60f);
		}

		public static void SetMousePosition(Vector3 position) => mousePosition = position;
		public static void PressKey(KeyCode key) => pendingKeys.Add(key);
		public static void SetMouseButton(int button, bool held) => mouseHeld[button] = held;

		public static void PointerEnter(GameObject go) => Pointer<IPointerEnterHandler>(go, false, h => h.OnPointerEnter(NewEventData()));
		public static void PointerExit(GameObject go) => Pointer<IPointerExitHandler>(go, false, h => h.OnPointerExit(NewEventData()));
		public static void PointerDown(GameObject go) => Pointer<IPointerDownHandler>(go, true, h => h.OnPointerDown(NewEventData()));
		public static void PointerUp(GameObject go) => Pointer<IPointerUpHandler>(go, true, h => h.OnPointerUp(NewEventData()));
		public static void Click(GameObject go)
		{
			PointerDown(go);
			PointerUp(go);
			Pointer<IPointerClickHandler>(go, true, h => h.OnPointerClick(NewEventData()));
		}

		public static GameObject[] GetRootObjects() => objects.FindAll(o => !o.destroyed && o.transform.parent == null).ToArray();

		// ---- pointer events: to the handlers on go (down/up/click bubble to the nearest parent holding one, like Unity) ----

		static PointerEventData NewEventData() => new PointerEventData();

		static void Pointer<T>(GameObject go, bool bubble, Action<T> send) where T : class
		{
			Scoped(() =>
			{
				for (GameObject g = go; g; g = bubble && g.transform.parent != null ? g.transform.parent.gameObject : null)
				{
					if (!g.activeInHierarchy) return;
					bool any = false;
					foreach (Component c in g.components.ToArray())
					{
						if (!(c is T h) || c is Behaviour b && !b.ActiveAndEnabled) continue;
						any = true;
						Guard(() => send(h));
					}
					if (any) return;
				}
			});
		}

		static void Scoped(Action action)
		{
			if (inFrame) { action(); return; }
			inFrame = true;
			try { action(); EndOfFrame(); }
			finally { inFrame = false; }
		}

		// ---- registry ----

		internal static void Register(GameObject go) => objects.Add(go);
		internal static IEnumerable<GameObject> AllObjects() => objects.FindAll(o => !o.destroyed);

		internal static IEnumerable<T> FindAll<T>(bool includeInactive) where T : Object
		{
			foreach (GameObject go in AllObjects())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (go is T g) { yield return g; continue; }
				foreach (Component c in go.components.ToArray()) if (c is T t && !c.destroyed) yield return t;
			}
		}

		// ---- lifecycle ----

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				if (c.go.activeInHierarchy) Enable(mb);
			}
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (!wasActive && now) Activate(go);
			else if (wasActive && !now) Deactivate(go);
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (c is MonoBehaviour mb && !mb.destroyed) Enable(mb);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
		}

		static void Enable(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.isEnabled && !mb.live && !mb.destroyed && mb.go.activeInHierarchy) { mb.live = true; Call(mb, "OnEnable"); }
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) { StopCoroutines(mb); Disable(mb); }
			foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
		}

		static void Disable(MonoBehaviour mb)
		{
			if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || b.go == null || !b.go.activeInHierarchy) return;
			if (mb.isEnabled) Enable(mb); else Disable(mb);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.started || !mb.awoken || !mb.ActiveAndEnabled) continue;
					mb.started = any = true;
					if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
				}
				if (!any) return;
			}
		}

		// ---- reflection ----

		static readonly Dictionary<(Type, string), MethodInfo> lifecycle = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<(Type, string), List<MethodInfo>> messages = new Dictionary<(Type, string), List<MethodInfo>>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static object Call(MonoBehaviour mb, string name)
		{
			Type type = mb.GetType();
			if (!lifecycle.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
				lifecycle[(type, name)] = m;
			}
			return m == null ? null : Invoke(m, mb, null);
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); return null; }
		}

		static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { LogException(e); }
		}

		static void LogException(Exception e)
		{
			Console.Error.WriteLine(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message);
		}

		internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (Component c in go.components.ToArray())
				{
					if (c.destroyed) continue;
					Type type = c.GetType();
					if (!messages.TryGetValue((type, name), out List<MethodInfo> list))
					{
						list = new List<MethodInfo>();
						for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
							foreach (MethodInfo m in t.GetMethods(Declared))
								if (m.Name == name && m.GetParameters().Length <= 1) list.Add(m);
						messages[(type, name)] = list;
					}
					foreach (MethodInfo m in list)
					{
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length == 1 && !(value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) continue;
						if (ps.Length == 0 && value != null && list.Exists(o => o.GetParameters().Length == 1 && o.GetParameters()[0].ParameterType.IsInstanceOfType(value))) continue;
						received = true;
						Invoke(m, c, ps.Length == 0 ? null : new[] { value });
						break;
					}
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy || owner.destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				bool more;
				try { more = co.routine.MoveNext(); }
				catch (Exception e) { LogException(e); more = false; }
				if (!more || co.done) { Finish(co); return; }
				co.frame = frameCount;
				co.waitFor = null;
				co.resumeAt = 0f;
				object y = co.routine.Current;
				if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
				else if (y is IEnumerator inner)
				{
					co.waitFor = StartCoroutine(co.owner, inner);
					if (co.waitFor != null) { co.waitFor.nested = true; co.waitFor.waiter = co; }
				}
				else if (y is Coroutine c) { co.waitFor = c; if (!c.done) c.waiter = co; }
				if (co.waitFor == null || !co.waitFor.done) return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			Coroutine w = co.waiter;
			co.waiter = null;
			if (w != null && !w.done && w.waitFor == co) Advance(w);
		}

		static void RunCoroutines()
		{
			for (int i = 0; i < coroutines.Count; i++)
			{
				Coroutine co = coroutines[i];
				if (co.done || co.frame >= frameCount) continue;
				if (co.waitFor != null ? co.waitFor.done : Time.time >= co.resumeAt) Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner && !co.done)
					Stop(co);
		}

		static void Stop(Coroutine co)
		{
			co.done = true;
			co.waiter = null;
			if (co.waitFor != null && co.waitFor.nested) Stop(co.waitFor);
		}

		// ---- destruction ----

		internal static void Destroy(Object obj)
		{
			if (!obj) return;
			// Outside a frame the object is destroyed before this returns, while Unity's Destroy
			// always waits until the current update loop ends. Inside a frame it is queued and
			// destroyed in EndOfFrame.
			if (inFrame) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); }
			else DestroyNow(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				go.transform.parentTransform?.children.Remove(go.transform);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
				if (c is MonoBehaviour mb) { StopCoroutines(mb); Disable(mb); if (mb.awoken) Call(mb, "OnDestroy"); behaviours.Remove(mb); }
				if (c is AudioSource a) playingAudio.Remove(a);
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) { StopCoroutines(mb); if (mb.awoken) Call(mb, "OnDestroy"); }
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour mb) behaviours.Remove(mb);
				if (c is AudioSource a) playingAudio.Remove(a);
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		static void EndOfFrame()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				while (destroyQueue.Count > 0)
				{
					Object o = destroyQueue[0];
					destroyQueue.RemoveAt(0);
					DestroyNow(o);
				}
				if (pendingScene == null) return;
				string scene = pendingScene;
				pendingScene = null;
				DoLoadScene(scene);
			}
		}

		// ---- scenes ----

		internal static void LoadScene(string name)
		{
			// The scene is swapped at the end of the current Step, or before this returns when no
			// frame is running, while Unity's LoadScene completes it only in the next frame.
			if (inFrame) pendingScene = name;
			else Scoped(() => DoLoadScene(name));
		}

		static void DoLoadScene(string name)
		{
			string old = activeScene;
			foreach (GameObject root in GetRootObjects()) if (!root.keep) DestroyNow(root);
			if (!string.IsNullOrEmpty(old)) Guard(() => SceneManager.RaiseUnloaded(old));
			activeScene = name;
			Record("scene " + name);
			if (SceneManager.sceneBuilder != null) Guard(() => SceneManager.sceneBuilder(name));
			else new GameObject(name);
			Guard(() => SceneManager.RaiseLoaded(name));
		}

		// ---- cloning ----

		static readonly object Skip = new object();

		internal static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = original.CloneObject();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneShell(source, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component c) CopyComponent(c, (Component)pair.Value, map);
			root.transform.localPosition = source.transform.position;
			if (source.active) root.SetActive(true);
			return (Object)map[original];
		}

		static GameObject CloneShell(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.active = false;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				go.components.Add(copy);
				if (copy is MonoBehaviour mb) behaviours.Add(mb);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cc = CloneShell(child.gameObject, map);
				cc.transform.parentTransform = go.transform;
				go.transform.children.Add(cc.transform);
				cc.active = child.gameObject.active;
			}
			return go;
		}

		static void CopyComponent(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Transform ft)
			{
				// Only localPosition, localScale and sizeDelta reach the clone's transform, while
				// Unity's Instantiate also keeps the rotation.
				var tt = (RectTransform)to;
				tt.localPosition = ft.localPosition;
				tt.localScale = ft.localScale;
				tt.sizeDelta = ((RectTransform)ft).sizeDelta;
				return;
			}
			if (from is Behaviour fb) ((Behaviour)to).isEnabled = fb.isEnabled;
			CopyFields(from, to, map, 0);
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			Assembly engine = typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					// Engine-side types copy their whole state; the game's own types what Unity serializes.
					if (t.Assembly != engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					object v = CopyValue(f.GetValue(from), map, depth);
					if (v != Skip) f.SetValue(to, v);
				}
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out object m) ? m : o;
				case string _: return v;
				case Delegate _: return Skip;
				case Array a:
					Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map, depth + 1); if (e == Skip) return Skip; na.SetValue(e, i); }
					return na;
			}
			Type type = v.GetType();
			if (type.IsValueType) return v;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) { object c = CopyValue(e, map, depth + 1); if (c == Skip) return Skip; nl.Add(c); }
				return nl;
			}
			bool own = type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System");
			if (!own || depth > 7 || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return Skip;
			object copy = Activator.CreateInstance(type, true);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}
	}
}
