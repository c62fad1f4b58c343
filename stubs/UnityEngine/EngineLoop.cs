// Stand-in for the Unity engine's player loop (not in Unity): the start program and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		class InvokeEntry { public MonoBehaviour owner; public string method; public float due, repeat; }
		class DestroyEntry { public Object obj; public float due; }

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<DestroyEntry> s_Destroy = new List<DestroyEntry>();
		static readonly HashSet<GameObject> s_Kept = new HashSet<GameObject>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		static bool s_InStep;
		static string s_PendingScene;
		static List<AsyncOperation> s_PendingOps = new List<AsyncOperation>();

		/// <summary>Set by Application.Quit.</summary>
		public static bool Quitting { get; internal set; }
		/// <summary>Scene names in build order, where the game gives them (index → name for LoadLevel(int)).</summary>
		public static readonly List<string> SceneNames = new List<string>();
		/// <summary>What a loaded scene gives its root behaviour (the game's behaviour named after it) beyond
		/// blank objects, before its Awake, by scene name; the start fills it.</summary>
		public static readonly Dictionary<string, Action<Component>> SceneRoots = new Dictionary<string, Action<Component>>();
		/// <summary>Called with the scene's name once a loaded scene's root behaviour is placed; the start
		/// places there the rest of what the scene holds.</summary>
		public static Action<string> SceneLoaded;

		/// <summary>One frame: Time, Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, end of frame, Destroy.</summary>
		public static void Step(float dt = 1f / 30f)
		{
			s_InStep = true;
			try
			{
				Time.Advance(dt);
				MonoBehaviour[] list = s_Behaviours.ToArray();
				foreach (MonoBehaviour mb in list) if (Live(mb) && !mb.m_Started) { mb.m_Started = true; Call(mb, "Start"); }
				foreach (MonoBehaviour mb in list) if (Live(mb)) Call(mb, "FixedUpdate");
				ResumeCoroutines(Phase.Fixed);
				foreach (MonoBehaviour mb in list)
				{
					if (!Live(mb)) continue;
					if (!mb.m_Started) { mb.m_Started = true; Call(mb, "Start"); }
					Call(mb, "Update");
				}
				RunInvokes();
				ResumeCoroutines(Phase.Update);
				foreach (MonoBehaviour mb in list) if (Live(mb) && mb.m_Started) Call(mb, "LateUpdate");
				ResumeCoroutines(Phase.EndOfFrame);
				RunDestroys();
			}
			finally { s_InStep = false; }
			if (s_PendingScene != null) { string n = s_PendingScene; s_PendingScene = null; DoLoadScene(n); }
		}

		/// <summary>Steps frames of dt, as fast as the clock on the wall goes, until the given seconds have passed or the game quits.</summary>
		public static void RunFor(float seconds, float dt = 1f / 30f)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			float start = Time.unscaledTime;
			while (Time.unscaledTime - start < seconds && !Quitting)
			{
				Step(dt);
				double ahead = Time.unscaledTime - start - clock.Elapsed.TotalSeconds;
				if (ahead > 0) System.Threading.Thread.Sleep((int)(ahead * 1000));
			}
		}

		/// <summary>Clears all objects and state (for tests), except the objects kept across loads: as through
		/// a scene load, the game's managers (singletons held in statics) stay in the loop.</summary>
		public static void Reset()
		{
			s_Objects.RemoveAll(go => !s_Kept.Contains(go.transform.root.gameObject));
			s_Behaviours.RemoveAll(mb => !s_Kept.Contains(mb.gameObject.transform.root.gameObject));
			s_Coroutines.Clear(); s_Invokes.Clear(); s_Destroy.Clear(); s_PendingOps.Clear();
			s_PendingScene = null;
			SceneRoots.Clear(); SceneLoaded = null;
			Quitting = false;
			Time.Reset();
			Application.ResetState();
			PlayerPrefs.ResetState();
		}

		/// <summary>Places a behaviour on a new GameObject as a scene would: its serialized Component and
		/// GameObject fields get blank objects (child GameObjects holding that component).</summary>
		public static T Place<T>() where T : MonoBehaviour { return (T)Place(typeof(T)); }
		public static MonoBehaviour Place(Type type) { return (MonoBehaviour)Place(type, null, type.Name); }
		/// <summary>As Place; setup then gives, before Awake, what the scene holds beyond blank objects.</summary>
		public static T Place<T>(Action<T> setup) where T : MonoBehaviour { return (T)Place(typeof(T), null, typeof(T).Name, c => setup((T)c)); }

		/// <summary>A prefab as the project's assets would hold it: a GameObject outside the scene with the
		/// component T, its fields filled as Place fills them, then setup gives what the asset holds beyond
		/// blank objects; Instantiate gives a live copy.</summary>
		public static T Prefab<T>(string name, Action<T> setup = null) where T : Component
		{
			return (T)Place(typeof(T), null, name, setup == null ? null : (Action<Component>)(c => setup((T)c)), false);
		}

		/// <summary>Fills a component of a placed object or prefab as the asset holds it: its serialized
		/// references get blank objects, as Place gives the placed behaviour's own.</summary>
		public static void Fill(Component c) { FillFields(c); }

		// The placed behaviour's own fields are filled; the blank objects in them are not.
		static Component Place(Type type, Transform parent, string name, Action<Component> setup = null, bool inScene = true)
		{
			var go = new GameObject(name, parent == null ? inScene : parent.gameObject.m_InScene);
			if (parent != null) go.transform.SetParent(parent, false);
			// With a setup, as a scene is loaded whole before its Awakes, the behaviours placed wake once the
			// setup has given them what the scene holds.
			List<MonoBehaviour> outer = s_Waking;
			if (setup != null && go.m_InScene) s_Waking = new List<MonoBehaviour>();
			List<MonoBehaviour> waking = s_Waking;
			if (type != typeof(Transform)) go.AddRequired(type);
			Component c = type == typeof(Transform) ? go.transform : go.AddRaw(type);
			if (parent == null) FillFields(c);
			if (setup != null) setup(c);
			if (c != go.transform) Added(c);
			if (waking != outer)
			{
				s_Waking = outer;
				foreach (MonoBehaviour mb in waking) Wake(mb);
			}
			return c;
		}

		// As a scene gives them: scene references and assets get blank objects, and, as Unity's serializer does,
		// null strings become "", null arrays and lists empty, null [Serializable] classes new instances.
		static void FillFields(Component c)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(EngineLoop).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f) || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					object v = null;
					if (ft == typeof(string)) v = "";
					else if (ft == typeof(GameObject)) v = Place(typeof(Transform), c.transform, f.Name).gameObject;
					else if (typeof(Component).IsAssignableFrom(ft))
					{
						if (!ft.IsAbstract && ft != typeof(Component) && ft != typeof(Behaviour)) v = Place(ft, c.transform, f.Name);
					}
					else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (!ft.IsAbstract) v = New(ft);
					if (v is Object asset && !(v is Component)) asset.name = f.Name;
					if (v != null) f.SetValue(c, v);
				}
		}

		static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
				? null : Activator.CreateInstance(t, true);
		}

		// What Unity's serializer keeps: public or [SerializeField] fields of serializable types.
		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType);
		}
		static bool IsSerializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.Assembly == typeof(object).Assembly) return false;
			return t.Assembly == typeof(EngineLoop).Assembly ? t.IsValueType : t.IsSerializable;
		}

		// ---- registry ----

		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects() { return s_Objects.ToArray(); }

		internal static List<Object> FindAll(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in s_Objects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { list.Add(go); continue; }
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list;
		}

		static bool Live(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && mb.m_GameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> s_Waking;

		internal static void Added(Component c)
		{
			GameObject go = c.m_GameObject;
			if (!go.m_InScene || !(c is MonoBehaviour mb)) return;
			s_Behaviours.Add(mb);
			if (s_Waking != null) s_Waking.Add(mb);
			else Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.m_Awoken || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
			mb.m_Awoken = true;
			Call(mb, "Awake");
			Enable(mb);
		}

		// OnEnable and OnDisable come in pairs, while the behaviour is awake and its object active.
		internal static void Enable(MonoBehaviour mb)
		{
			if (mb.m_OnEnableCalled || !mb.m_Enabled || !mb.m_Awoken || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
			mb.m_OnEnableCalled = true;
			Call(mb, "OnEnable");
		}
		internal static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_OnEnableCalled) return;
			mb.m_OnEnableCalled = false;
			Call(mb, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool now)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
				if (now)
				{
					if (!mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake"); }
					Enable(mb);
				}
				else
				{
					Disable(mb);
					StopCoroutines(mb, co => true);
				}
			}
			foreach (Transform t in go.transform.m_Children.ToArray())
				if (t.gameObject.m_ActiveSelf) ActiveChanged(t.gameObject, now);
		}

		internal static void KeepOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) s_Kept.Add(go.transform.root.gameObject);
		}

		// ---- messages by name ----

		static MethodInfo[] Methods(Type type, string name)
		{
			if (!s_Methods.TryGetValue(type, out var byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			if (byName.TryGetValue(name, out var found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			return byName[name] = list.ToArray();
		}

		// Calls the named method on target (no argument, or value as the one argument). Returns its result.
		internal static object Invoke(Component target, string name, object value, bool require)
		{
			// With a value the one-argument form that takes it comes first, without one the form with none.
			MethodInfo pick = null, other = null;
			foreach (MethodInfo m in Methods(target.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				bool takes = ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value));
				if (pick == null && (value == null ? ps.Length == 0 : takes)) pick = m;
				else if (other == null && (ps.Length == 0 || takes)) other = m;
			}
			pick = pick ?? other;
			if (pick == null)
			{
				if (require) Debug.LogError(target.GetType().Name + "." + name + " not found");
				return null;
			}
			try { return pick.Invoke(target, pick.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		internal static void Call(Component target, string name)
		{
			if (Methods(target.GetType(), name).Length == 0) return;
			object r = Invoke(target, name, null, false);
			if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, null);
		}

		// Messages reach the behaviours of an active object, enabled or not.
		internal static bool Send(GameObject go, string name, object value)
		{
			bool any = false;
			if (!go.activeInHierarchy) return false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed || !(c is MonoBehaviour) || Methods(c.GetType(), name).Length == 0) continue;
				any = true;
				object r = Invoke(c, name, value, false);
				if (r is IEnumerator e) StartCoroutine((MonoBehaviour)c, e, name);
			}
			return any;
		}

		internal static Type FindType(string name)
		{
			if (s_Types.TryGetValue(name, out Type found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && (found == null || found.Assembly == typeof(EngineLoop).Assembly))
						found = t;
			}
			return s_Types[name] = found;
		}

		// ---- coroutines ----

		enum Phase { Fixed, Update, EndOfFrame }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy || owner.m_Destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				if (co.m_Stack.Count == 0) { Finish(co); return; }
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(co); return; }
				if (co.m_Done) return;
				if (!more) { co.m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
				co.m_Waiting = y;
				co.m_Frame = Time.frameCount;
				if (y is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
				return;
			}
		}

		static void Finish(Coroutine co) { co.m_Done = true; s_Coroutines.Remove(co); }

		static bool Ready(Coroutine co, Phase phase)
		{
			object y = co.m_Waiting;
			if (y is WaitForFixedUpdate) return phase == Phase.Fixed;
			if (y is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
			if (phase != Phase.Update) return false;
			if (y is WaitForSeconds) return Time.time >= co.m_WaitUntil;
			if (y is Coroutine c) return c.m_Done;
			if (y is AsyncOperation a) return a.isDone;
			return co.m_Frame < Time.frameCount;
		}

		static void ResumeCoroutines(Phase phase)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (co.m_Owner.m_Destroyed) { Finish(co); continue; }
				if (Ready(co, phase)) Advance(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (co.m_Owner == (object)owner && which(co)) Finish(co);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_Invokes.Exists(e => e.owner == (object)owner && (method == null || e.method == method));
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(e)) continue;
				if (e.owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
				if (Time.time < e.due) continue;
				if (e.repeat > 0f) e.due += e.repeat; else s_Invokes.Remove(e);
				Invoke(e.owner, e.method, null, true);
			}
		}

		// ---- Destroy ----

		internal static void MarkDestroy(Object obj, float t)
		{
			if ((object)obj == null) return;
			s_Destroy.Add(new DestroyEntry { obj = obj, due = Time.time + t });
		}
		static void RunDestroys()
		{
			foreach (DestroyEntry e in s_Destroy.ToArray())
				if (Time.time >= e.due) { s_Destroy.Remove(e); DestroyNow(e.obj); }
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + ((Transform)obj).name + "'.");
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.m_GameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		// As in Unity, the whole hierarchy is disabled first, then each object is destroyed before its children.
		static void DestroyGameObject(GameObject go)
		{
			foreach (Component mb in go.GetComponentsInChildren(typeof(MonoBehaviour), true)) Disable((MonoBehaviour)mb);
			foreach (Component c in go.m_Components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
			foreach (Transform child in go.transform.m_Children.ToArray()) DestroyGameObject(child.gameObject);
			Transform parent = go.transform.parent;
			if (parent != null) parent.m_Children.Remove(go.transform);
			go.transform.m_Destroyed = true;
			go.m_Destroyed = true;
			s_Objects.Remove(go);
			s_Kept.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.m_Awoken && mb.m_GameObject.m_InScene)
				{
					Disable(mb);
					Call(mb, "OnDestroy");
				}
				StopCoroutines(mb, co => true);
				CancelInvoke(mb, null);
				s_Behaviours.Remove(mb);
			}
			c.m_Destroyed = true;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			GameObject root = CopyTree(src, map);
			root.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			// The copy stands at the scene's root where the original stands in the world.
			root.transform.position = src.transform.position;
			root.transform.rotation = src.transform.rotation;
			var added = new List<Component>();
			foreach (var pair in map) if (pair.Value is MonoBehaviour mb) added.Add(mb);
			foreach (Component c in added) Added(c);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, true);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.m_Components)
				if (!(c is Transform) && !c.m_Destroyed)
				{
					Component copy = go.AddRaw(c.GetType());
					if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
					map[c] = copy;
				}
			foreach (Transform child in src.transform.m_Children)
				CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			Assembly engine = typeof(EngineLoop).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t.Assembly == engine ? (f.Name == "m_Children" || f.Name == "m_Parent" || f.IsInitOnly) : !IsSerialized(f)) continue;
					f.SetValue(to, Copy(f.GetValue(from), map, 0));
				}
		}

		// A copy as Unity's serializer makes it: references into the copied tree point at the copies,
		// arrays, lists and [Serializable] objects are copied, other values kept.
		static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object)
			{
				object mapped;
				return map.TryGetValue(v, out mapped) ? mapped : v;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.Assembly == typeof(EngineLoop).Assembly) return v;
			if (depth > 7) return null;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object o in list) copy.Add(Copy(o, map, depth + 1));
				return copy;
			}
			if (!IsSerializable(t)) return v;
			object c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(c, IsSerialized(f) ? Copy(f.GetValue(v), map, depth + 1) : f.GetValue(v));
			return c;
		}

		// ---- scenes ----

		internal static void LoadScene(string name, AsyncOperation op)
		{
			if (op != null) { s_PendingOps.Add(op); op.m_IsDone = () => !s_PendingOps.Contains(op); }
			if (s_InStep) s_PendingScene = name;
			else DoLoadScene(name);
		}
		internal static string SceneName(int index)
		{
			return index >= 0 && index < SceneNames.Count ? SceneNames[index] : index.ToString();
		}

		static void DoLoadScene(string name)
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.parent == null && !s_Kept.Contains(go)) DestroyGameObject(go);
			Application.SetLoaded(name);
			Type t = FindType(name);
			Action<Component> root;
			SceneRoots.TryGetValue(name, out root);
			if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(EngineLoop).Assembly && !t.IsAbstract)
				Place(t, null, t.Name, root);
			if (SceneLoaded != null) SceneLoaded(name);
			s_PendingOps.Clear();
		}
	}
}
