// Stand-in for the Unity engine (UnityEngine.Object): plain, lets the game's code run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal bool m_Destroyed;
		readonly int m_Id = ++s_NextId;
		string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }
		public HideFlags hideFlags { get; set; }

		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			return ReferenceEquals(this, other);
		}
		public override int GetHashCode() { return m_Id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { EngineLoop.MarkDestroy(obj, t); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }
		/// <summary>
		/// allowDestroyingAssets is ignored here, while Unity refuses to destroy an asset unless it
		/// is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { EngineLoop.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target) { EngineLoop.KeepOnLoad(target); }

		public static Object Instantiate(Object original) { return EngineLoop.Clone(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)EngineLoop.Clone(original); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineLoop.FindAll(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return EngineLoop.FindAll(type).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return EngineLoop.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray(); }

		// Copy of a plain asset (Material, Mesh, ...): overridden where a type needs more.
		internal virtual Object CloneAsset() { return (Object)MemberwiseClone(); }
	}

	public enum HideFlags
	{
		None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
		DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
	}
}
