// Stand-in for the Unity engine (Resources, AssetBundle and their requests): the project holds no assets, so loads give blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object o;
			if (!s_Loaded.TryGetValue(key, out o) || o == null)
				s_Loaded[key] = o = Blank(systemTypeInstance, path.Substring(path.LastIndexOf('/') + 1));
			return o;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		/// <summary>Assets that the start gives the bundles, by name; a bundle gives any other as a blank placeholder.</summary>
		public static readonly Dictionary<string, Object> Bundled = new Dictionary<string, Object>();

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		// A blank asset of the asked type: a GameObject (holding the component where one is asked) outside the scene, or an empty object.
		internal static Object Blank(Type type, string name)
		{
			if (type == typeof(Object) || type == typeof(GameObject)) return new GameObject(name, false);
			if (typeof(Component).IsAssignableFrom(type))
			{
				var go = new GameObject(name, false);
				return type == typeof(Transform) ? go.transform : type.IsAbstract ? null : go.AddRaw(type);
			}
			if (type.IsAbstract) return null;
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}

	public sealed class AssetBundle : Object
	{
		public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle(); }
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest { assetBundle = new AssetBundle() }; }

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public Object LoadAsset(string name, Type type)
		{
			Object bundled;
			return Resources.Bundled.TryGetValue(name, out bundled) && type.IsInstanceOfType(bundled) ? bundled : Resources.Blank(type, name);
		}
		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest { asset = LoadAsset(name, type) }; }
		public AssetBundleRequest LoadAssetAsync<T>(string name) { return LoadAssetAsync(name, typeof(T)); }
		public Object[] LoadAllAssets() { return new Object[0]; }
		public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
	}

	public sealed class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public sealed class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
