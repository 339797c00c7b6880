// Stand-in for the Unity engine: the player loop. It keeps the live objects, calls the
// MonoBehaviour messages by reflection, runs coroutines and Invoke, loads scenes from the
// Player's scene list and builds prefabs from text files. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { public string method; public float at; }

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Coroutine> endOfFrame = new List<Coroutine>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<KeyValuePair<string, string>> scenes = new List<KeyValuePair<string, string>>();
		static List<Component> loading;
		internal static bool BuildingAsset;
		internal static int frameCount;
		internal static AsyncOperation pendingLoad;

		/// <summary>The folder that holds Resources/ (prefab text files and text assets).</summary>
		public static string ContentRoot = AppContext.BaseDirectory;
		/// <summary>Called by Application.Quit.</summary>
		public static Action OnQuit = () => Environment.Exit(0);

		/// <summary>The Player's scene list: each scene's name and its roots in the prefab text form.</summary>
		public static void SetScenes(IEnumerable<KeyValuePair<string, string>> list)
		{
			scenes.Clear();
			scenes.AddRange(list);
		}
		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }
		internal static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].Key : null; }

		/// <summary>Raised by Reset, for stand-ins that keep a run's listeners in statics.</summary>
		public static event Action Resetting;

		/// <summary>Forgets every object and all engine state, so a run can begin anew.</summary>
		public static void Reset()
		{
			if (Resetting != null) Resetting();
			// Statics of the game that still point at the old objects must see them as destroyed.
			foreach (GameObject g in AllLive().ToArray()) { foreach (Component c in g.components) c.destroyed = true; g.destroyed = true; }
			lock (Debug.History) Debug.History.Clear();
			roots.Clear(); toStart.Clear(); toDestroy.Clear(); endOfFrame.Clear(); prefabs.Clear();
			loading = null; pendingLoad = null; frameCount = 0;
			Time.Reset();
			Input.Reset();
			GUI.Clear();
			Application.loadedLevel = -1;
		}

		internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
		public static IEnumerable<GameObject> Roots() { return roots.Where(r => !r.destroyed).ToArray(); }
		internal static IEnumerable<GameObject> AllLive()
		{
			foreach (GameObject r in Roots())
				foreach (GameObject g in Tree(r)) yield return g;
		}
		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToArray())
				foreach (GameObject g in Tree(c.gameObject)) yield return g;
		}

		// The object and those below it that are active themselves: an inactive child hides its whole subtree.
		static IEnumerable<GameObject> ActiveTree(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToArray())
				if (c.gameObject.activeSelf)
					foreach (GameObject g in ActiveTree(c.gameObject)) yield return g;
		}

		// ---- messages ----
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static MethodInfo FindMethod(Type type, string name, object arg)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo best = null;
				foreach (MethodInfo m in t.GetMethods(All | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 && best == null) best = m;
					if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
				}
				if (best != null) return best;
			}
			return null;
		}

		/// <summary>Calls a method by name with an optional argument; false when the object has none.</summary>
		public static bool Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, arg);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e && m.ReturnType == typeof(IEnumerator)) StartCoroutine(mb, e, name);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			return true;
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && Call(mb, name, arg)) any = true;
			return any;
		}

		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Call(mb, "Awake");
			if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
			if (!toStart.Contains(mb)) toStart.Add(mb);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.isAsset) return;
			if (loading != null) { loading.Add(c); return; }
			if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Awake(mb);
		}

		internal static void ActivationChanged(GameObject go, bool now)
		{
			foreach (GameObject g in ActiveTree(go))
			{
				foreach (Component c in g.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					if (now)
					{
						if (!mb.awoken) Awake(mb);
						else if (mb.enabled) Call(mb, "OnEnable");
					}
					else if (mb.awoken)
					{
						if (mb.enabled) Call(mb, "OnDisable");
						mb.coroutines.Clear();
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b, bool now)
		{
			if (b is MonoBehaviour mb && mb.awoken) Call(mb, now ? "OnEnable" : "OnDisable");
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			var co = new Coroutine { owner = mb, methodName = name };
			if (routine == null) { co.done = true; return co; }
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				co.done = true;
				return co;
			}
			co.stack.Push(routine);
			mb.coroutines.Add(co);
			Step(co);
			return co;
		}

		static bool Ready(object w)
		{
			switch (w)
			{
				case null: return true;
				case WaitForSeconds s: return Time.time >= s.until;
				case Coroutine c: return c.done;
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		/// <summary>Runs a coroutine until its next yield.</summary>
		static void Step(Coroutine co)
		{
			while (!co.done && co.stack.Count > 0)
			{
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.done = true; break; }
				if (co.done) break;
				if (!more) { co.stack.Pop(); if (co.stack.Count == 0) co.done = true; continue; }
				object y = e.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is WaitForSeconds s) s.until = Time.time + s.seconds;
				co.waitFor = y;
				if (y is WaitForEndOfFrame) endOfFrame.Add(co);
				return;
			}
			co.owner.coroutines.Remove(co);
		}

		// ---- the frame ----
		/// <summary>Runs one frame: Start, Update, Invoke, coroutines, LateUpdate, OnGUI, then deferred destroys and loads.</summary>
		public static void Frame()
		{
			WWW.WaitForRequests();
			frameCount++;
			Time.Advance();
			// A behaviour switched on by another's Start also starts this frame, before any Update or Invoke.
			for (bool again = true; again; )
			{
				again = false;
				foreach (MonoBehaviour mb in toStart.ToArray())
				{
					if (mb.destroyed) { toStart.Remove(mb); continue; }
					if (!mb.enabled || !mb.gameObject.activeInHierarchy) continue;
					toStart.Remove(mb);
					mb.started = true;
					again = true;
					Call(mb, "Start");
				}
			}
			MonoBehaviour[] live = LiveBehaviours();
			// No FixedUpdate or physics step runs in this stub's frame; Unity sends FixedUpdate on
			// its fixed time step before Update.
			foreach (MonoBehaviour mb in live) if (Running(mb)) Call(mb, "Update");
			foreach (MonoBehaviour mb in live)
			{
				foreach (Invocation inv in mb.invokes.ToArray())
				{
					if (inv.at > Time.time || !mb.invokes.Contains(inv)) continue;
					mb.invokes.Remove(inv);
					if (!mb.destroyed) Call(mb, inv.method);
				}
			}
			foreach (MonoBehaviour mb in live)
				foreach (Coroutine co in mb.coroutines.FindAll(c => !c.done))
					if (!co.done && !(co.waitFor is WaitForEndOfFrame) && Ready(co.waitFor) && !mb.destroyed && mb.gameObject.activeInHierarchy) Step(co);
			foreach (MonoBehaviour mb in live) if (Running(mb)) Call(mb, "LateUpdate");
			// An enabled camera "renders" here: the scripts on its object get OnPostRender.
			foreach (MonoBehaviour mb in live) if (Running(mb) && mb.GetComponent<Camera>() is Camera cam && cam.enabled) Call(mb, "OnPostRender");
			GUI.BeginPass();
			foreach (MonoBehaviour mb in live) if (Running(mb)) Call(mb, "OnGUI");
			foreach (Coroutine co in endOfFrame.ToArray()) { endOfFrame.Remove(co); if (!co.done && !co.owner.destroyed) Step(co); }
			EndOfFrame();
		}

		static bool Running(MonoBehaviour mb) { return mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }
		static MonoBehaviour[] LiveBehaviours()
		{
			return AllLive().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.awoken).ToArray();
		}

		/// <summary>Carries out the destroys that are due and a scene load that is ready.</summary>
		public static void EndOfFrame()
		{
			foreach (var d in toDestroy.ToArray())
				if (d.Value <= Time.time) { toDestroy.Remove(d); DestroyNow(d.Key); }
			if (pendingLoad != null && pendingLoad.allowSceneActivation)
			{
				AsyncOperation op = pendingLoad;
				pendingLoad = null;
				LoadScene(op.sceneIndex, op.additive);
				op.isDone = true;
				op.progress = 1f;
			}
		}

		/// <summary>Sends a message with no receiver required to every live object, e.g. OnApplicationPause.</summary>
		public static void SendToAll(string name, object arg = null)
		{
			foreach (MonoBehaviour mb in LiveBehaviours()) if (!mb.destroyed) Call(mb, name, arg);
		}

		internal static void ScheduleDestroy(Object obj, float t) { toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform c in go.transform.children.ToArray()) DestroyNow(c.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.destroyed = true;
				Transform p = go.transform.parent;
				if (p != null) p.children.Remove(go.transform); else roots.Remove(go);
			}
			else if (obj is Component comp)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				DestroyComponent(comp);
				comp.gameObject.components.Remove(comp);
			}
			else obj.destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
			{
				if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
				mb.coroutines.Clear();
				mb.invokes.Clear();
			}
			c.destroyed = true;
		}

		// ---- scenes ----
		internal static void LoadScene(int index, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject r in roots.ToArray()) if (!r.keep) DestroyNow(r);
				toStart.RemoveAll(m => m.destroyed);
			}
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			Build(scenes[index].Value, false);
			// What the new scene's Awake destroyed (a second copy of a kept singleton) is gone before it hears of the load.
			foreach (var d in toDestroy.ToArray())
				if (d.Value <= Time.time) { toDestroy.Remove(d); DestroyNow(d.Key); }
			toStart.RemoveAll(m => m.destroyed);
			SendToAll("OnLevelWasLoaded", index);
		}

		/// <summary>Creates objects from the text form, one a line, children indented:
		/// <c>-Name #Tag: Component, Component</c> (a leading '-' makes it inactive).</summary>
		internal static List<GameObject> Build(string text, bool asset)
		{
			var made = new List<GameObject>();
			var stack = new List<KeyValuePair<int, GameObject>>();
			var comps = new List<Component>();
			var sets = new List<KeyValuePair<GameObject, string>>();
			bool outer = loading == null;
			if (outer) loading = new List<Component>();
			bool wasAsset = BuildingAsset;
			BuildingAsset = asset;
			try
			{
				foreach (string raw in text.Replace("\r", "").Split('\n'))
				{
					string line = raw.TrimEnd();
					if (line.Trim().Length == 0 || line.TrimStart().StartsWith("//")) continue;
					int depth = line.Length - line.TrimStart().Length;
					line = line.Trim();
					if (line.StartsWith("@")) { sets.Add(new KeyValuePair<GameObject, string>(stack[stack.Count - 1].Value, line.Substring(1))); continue; }
					bool active = !line.StartsWith("-");
					if (!active) line = line.Substring(1);
					int colon = line.IndexOf(':');
					string head = colon < 0 ? line : line.Substring(0, colon);
					string tail = colon < 0 ? "" : line.Substring(colon + 1);
					int hash = head.IndexOf('#');
					var go = new GameObject(hash < 0 ? head.Trim() : head.Substring(0, hash).Trim(), asset);
					if (hash >= 0) go.tag = head.Substring(hash + 1).Trim();
					while (stack.Count > 0 && stack[stack.Count - 1].Key >= depth) stack.RemoveAt(stack.Count - 1);
					if (stack.Count > 0) go.transform.SetParent(stack[stack.Count - 1].Value.transform, false);
					else made.Add(go);
					stack.Add(new KeyValuePair<int, GameObject>(depth, go));
					if (!active) go.SetActive(false);
					foreach (string c in tail.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
						comps.Add(go.AddComponent(FindType(c)));
				}
				foreach (var set in sets) Assign(set.Key, set.Value, made);
				foreach (Component c in comps.ToArray()) Fill(c, 0);
			}
			finally { BuildingAsset = wasAsset; }
			if (outer) WakeLoaded();
			return made;
		}

		/// <summary>A line <c>@field = value, value</c> sets a field of the object above it: numbers, text,
		/// enums, and objects named in the same text (their component of the field's type); <c>None</c> leaves
		/// a reference empty, not filled.</summary>
		static void Assign(GameObject go, string text, List<GameObject> made)
		{
			int eq = text.IndexOf('=');
			string field = text.Substring(0, eq).Trim(), value = text.Substring(eq + 1).Trim();
			foreach (Component c in go.components)
			{
				FieldInfo f = null;
				for (Type t = c.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField(field, All | BindingFlags.DeclaredOnly);
				if (f == null) continue;
				Type ft = f.FieldType, et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[0] : ft;
				if (value == "None" && typeof(Object).IsAssignableFrom(ft)) { unset.Add((c, f)); return; }
				if (et == ft) { f.SetValue(c, Parse(value, ft, made)); return; }
				string[] parts = value.Length == 0 ? new string[0] : value.Split(',').Select(v => v.Trim()).ToArray();
				var arr = Array.CreateInstance(et, parts.Length);
				for (int i = 0; i < parts.Length; i++) arr.SetValue(Parse(parts[i], et, made), i);
				f.SetValue(c, ft.IsArray ? arr : Activator.CreateInstance(ft, arr));
				return;
			}
			throw new ArgumentException("No field " + field + " on " + go.name);
		}
		static object Parse(string v, Type t, List<GameObject> made)
		{
			if (t == typeof(string)) return v;
			if (t.IsEnum) return Enum.Parse(t, v);
			if (v.StartsWith("(") && t.IsClass && !typeof(Object).IsAssignableFrom(t))
			{
				// A serializable class of the scene: (field=value; field=value).
				object o = Activator.CreateInstance(t, true);
				foreach (string pair in v.Trim('(', ')').Split(';').Where(x => x.Contains('=')))
				{
					FieldInfo f = t.GetField(pair.Substring(0, pair.IndexOf('=')).Trim(), All);
					f.SetValue(o, Parse(pair.Substring(pair.IndexOf('=') + 1).Trim(), f.FieldType, made));
				}
				return o;
			}
			if (!typeof(Object).IsAssignableFrom(t)) return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
			// "null" leaves an array entry empty; "A/B/C" is the child path B/C under the first object named A.
			if (v == "null") return null;
			int slash = v.IndexOf('/');
			string first = slash < 0 ? v : v.Substring(0, slash);
			GameObject target = made.SelectMany(Tree).Where(g => g.name == first)
				.Select(g => slash < 0 ? g : g.transform.Find(v.Substring(slash + 1))?.gameObject).FirstOrDefault(g => g != null);
			if (target == null) throw new ArgumentException("No object named " + v);
			return typeof(Component).IsAssignableFrom(t) ? (object)target.GetComponent(t) : target;
		}

		static void WakeLoaded()
		{
			List<Component> list = loading;
			loading = null;
			foreach (Component c in list)
				if (c is MonoBehaviour mb && !mb.destroyed && mb.gameObject.activeInHierarchy) Awake(mb);
		}

		static readonly HashSet<(Component, FieldInfo)> unset = new HashSet<(Component, FieldInfo)>();
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			if (typeCache.TryGetValue(name, out Type found)) return found;
			// The game's scripts, as Unity names them, and the stand-ins beside them.
			foreach (string an in new[] { "Assembly-CSharp", "NGUI", "Plugins" })
				try { Assembly.Load(an); } catch (FileNotFoundException) { }
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t;
				try { t = a.GetTypes().FirstOrDefault(x => (x.FullName == name || x.Name == name) && typeof(Component).IsAssignableFrom(x)); }
				catch (ReflectionTypeLoadException) { continue; }
				if (t != null) return typeCache[name] = t;
			}
			throw new ArgumentException("No component type named " + name);
		}

		/// <summary>The game's own scripts, as opposed to the stand-ins' components.</summary>
		static bool IsGame(Type t) { return t.Assembly.GetName().Name.StartsWith("Assembly-CSharp") || t.Assembly.GetName().Name.EndsWith("Tests"); }
		static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
					if (!f.Name.Contains("k__BackingField") || f.DeclaringType.Assembly == typeof(Engine).Assembly) yield return f;
		}

		/// <summary>The rule a scene or prefab follows for unset serialized references: a child named
		/// like the field, holding the component the field asks for.</summary>
		static void Fill(Component c, int depth)
		{
			// Unity leaves an unassigned serialized reference null, but this stub fills it for the
			// game's own scripts. It uses a child named like the field, made when missing, and
			// holding the field's component, found or added. It goes down newly made children to
			// at most depth 3, so four levels. A field written as None in the text is skipped
			// once.
			if (depth > 3 || !IsGame(c.GetType())) return;
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				if (!Serialized(f) || f.GetValue(c) as Object != null || unset.Remove((c, f))) continue;
				Type ft = f.FieldType;
				bool isGo = ft == typeof(GameObject);
				if (!isGo && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract || ft == typeof(Component) || ft == typeof(MonoBehaviour) || ft == typeof(Behaviour))) continue;
				Transform child = c.transform.Find(f.Name);
				bool made = child == null;
				if (made)
				{
					child = new GameObject(f.Name, c.gameObject.isAsset).transform;
					child.SetParent(c.transform, false);
				}
				if (isGo) { f.SetValue(c, child.gameObject); continue; }
				Component v = child.gameObject.GetComponent(ft) ?? child.gameObject.AddComponent(ft);
				f.SetValue(c, v);
				if (made) Fill(v, depth + 1);
			}
		}

		// ---- prefabs and Instantiate ----
		/// <summary>A prefab from Resources/PATH.prefab, or a blank placeholder object when none is shipped.</summary>
		internal static GameObject LoadPrefab(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject p) && p != null) return p;
			string file = Path.Combine(ContentRoot, "Resources", path + ".prefab");
			// Unity's Resources.Load gives null for a missing asset. Here the path's last part
			// alone becomes the text, so a missing prefab builds one empty object of that name.
			// That object is cached like a real prefab.
			string text = File.Exists(file) ? File.ReadAllText(file) : Path.GetFileName(path);
			p = Build(text, true)[0];
			return prefabs[path] = p;
		}

		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// Any Object that is neither a GameObject nor a component comes back as the same
			// instance, while Unity's Instantiate makes a copy of it.
			if (src == null) return original;
			var map = new Dictionary<Object, Object>();
			bool outer = loading == null;
			if (outer) loading = new List<Component>();
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			if (pos.HasValue) copy.transform.position = pos.Value;
			if (rot.HasValue) copy.transform.rotation = rot.Value;
			foreach (var kv in map)
				if (kv.Key is Component from && !(from is Transform)) CopyFields(from, (Component)kv.Value, map);
			if (outer) WakeLoaded();
			return original is Component oc ? map[oc] : copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (parent != null) go.transform.SetParent(parent, false);
			if (!src.activeSelf) go.SetActive(false);
			map[src] = go; map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = go;
				if (c is Behaviour b) ((Behaviour)nc).SetEnabledQuiet(b.enabled);
				go.components.Add(nc);
				map[c] = nc;
				loading.Add(nc);
			}
			foreach (Transform ch in src.transform.children) CloneTree(ch.gameObject, go.transform, map);
			return go;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			return v is Object o && map.TryGetValue(o, out Object m) ? m : v;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				if (f.IsInitOnly || (!Serialized(f) && IsGame(f.DeclaringType))) continue;
				object v = f.GetValue(from);
				if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
				{
					var na = (Array)arr.Clone();
					for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
					v = na;
				}
				else if (v is IList list && v.GetType().IsGenericType && !(v is Array))
				{
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object o in list) nl.Add(Remap(o, map));
					v = nl;
				}
				else if (v != null && !(v is Object) && !(v is string) && !v.GetType().IsValueType && f.GetValue(to) != null) continue;
				f.SetValue(to, Remap(v, map));
			}
		}
	}
}
