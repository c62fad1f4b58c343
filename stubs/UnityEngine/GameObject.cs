// Stand-in for the Unity engine (UnityEngine.GameObject): plain, lets the game's code run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_InScene;
		Transform m_Transform;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		// A GameObject outside the scene (a prefab or a loaded asset) when inScene is false.
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_InScene = inScene;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (inScene) EngineLoop.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public int layer { get; set; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.parent)
					if (!t.gameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now && m_InScene) EngineLoop.ActiveChanged(this, now);
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_Transform;
			AddRequired(componentType);
			Component c = AddRaw(componentType);
			EngineLoop.Added(c);
			return c;
		}
		internal void AddRequired(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
		}
		// Adds without running Awake/OnEnable (Instantiate and Place run them once the fields are set).
		internal Component AddRaw(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type)
		{
			var list = new List<Component>();
			Collect(type, list, false, true);
			return list.ToArray();
		}
		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }

		public Component GetComponentInChildren(Type type) { return First(GetComponentsInChildren(type, false)); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { return First(GetComponentsInChildren(type, includeInactive)); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			CollectDown(type, list, includeInactive);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return Cast<T>(GetComponentsInChildren(typeof(T), false)); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

		public Component GetComponentInParent(Type type) { return First(GetComponentsInParent(type, false)); }
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component[] GetComponentsInParent(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			for (Transform t = m_Transform; t != null; t = t.parent)
				t.gameObject.Collect(type, list, includeInactive, false);
			return list.ToArray();
		}

		void Collect(Type type, List<Component> list, bool includeInactive, bool self)
		{
			if (!self && !includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
		}
		void CollectDown(Type type, List<Component> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			Collect(type, list, true, true);
			foreach (Transform c in m_Transform.m_Children) c.gameObject.CollectDown(type, list, includeInactive);
		}
		static Component First(Component[] a) { return a.Length > 0 ? a[0] : null; }
		static T[] Cast<T>(Component[] a)
		{
			var r = new T[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i];
			return r;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!EngineLoop.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = m_Transform; t != null; t = t.parent) any |= EngineLoop.Send(t.gameObject, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		bool Broadcast(string methodName, object parameter)
		{
			if (!activeInHierarchy) return false;
			bool any = EngineLoop.Send(this, methodName, parameter);
			foreach (Transform c in m_Transform.m_Children.ToArray()) any |= c.gameObject.Broadcast(methodName, parameter);
			return any;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (name.IndexOf('/') < 0) { if (go.name == name) return go; continue; }
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				if (go.m_Transform.parent != null || go.name != path.Substring(0, slash)) continue;
				Transform t = go.m_Transform.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that was never defined just finds nothing here, unlike Unity, which throws for
			// an undefined tag.
			var list = new List<GameObject>();
			foreach (GameObject go in EngineLoop.SceneObjects())
				if (go.activeInHierarchy && go.m_Tag == tag) list.Add(go);
			return list.ToArray();
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// As with the array search, an undefined tag gives null here, where Unity throws.
			foreach (GameObject go in EngineLoop.SceneObjects())
				if (go.activeInHierarchy && go.m_Tag == tag) return go;
			return null;
		}
	}
}
