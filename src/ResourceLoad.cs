/*
 * Loads a prefab named under basePath and makes it a child of this object. Setting resourceName
 * calls Refresh, which removes the previous child and then loads the new one. Avatar2D and dynamic
 * resources load asynchronously through AssetManager, with OnLoadFinish as the callback; other
 * resources are created synchronously. For Avatar2D, a numeric name is an item code mapped to an
 * icon prefix, and the scale is shrunk on load and enlarged back on unload.
 */
using UnityEngine;

[AddComponentMenu("UI/Resource/Resource Load")]
public class ResourceLoad : MonoBehaviour {
	
	class ResourceData
	{
		public bool loadFinish = false;
		public string resourceNameDirect = null;
	}
	
	public string basePath;
	public bool adjustDepth;
	public bool dynamic = false;
	private string _resourceName = null;
	private GameObject _child = null;
	private ResourceData data = new ResourceData();
	private UIPanelAlpha _panelAlpha = null;
	
	public string[] extraFields;
	public GameObject[] extraItems;
	
	public string resourceName {
		get { return _resourceName; }
		set
		{
			// Compares against the raw name last given, so assigning the same item code again does
			// nothing.
			if(data.resourceNameDirect != value)
			{
				Refresh(value);
			}
		}
	}
	
	public string resourceNameDirect
	{
		get
		{
			return data.resourceNameDirect;
		}
	}
	
	
	public bool loadFinish
	{
		get { return data.loadFinish; }
	}
	
	void Awake()
	{
		// UIPanelAlpha
		_panelAlpha = NGUITools.FindInParents<UIPanelAlpha>(gameObject);
	}
	
	/// <summary>
	/// Releases an asynchronously loaded resource with the same key and callback that were used to
	/// load it.
	/// </summary>
	void OnDestroy()
	{
		data.loadFinish = false;
		
		if(!string.IsNullOrEmpty(_resourceName))
		{
			if(basePath == "Avatar2D/" || dynamic)
			{
				Singleton<LogManager>.instance.DebugLog("Destroy 1" + _child);
				if(_child != null)
				{	
					DestroyImmediate(_child);
				}
				
				Singleton<LogManager>.instance.DebugLog("Unload 1:" + _resourceName);
				Singleton<AssetManager<GameObject>>.instance.Unload(basePath + _resourceName, _resourceName, OnLoadFinish);
			}
		}
	}
	
	void OnLoadFinish(GameObject asset, object[] args)
	{
		string fileName = (string)args[0];
		
		// A finished load for a name that is no longer current is unloaded at once and its scale
		// shrink undone. Only the current name's asset becomes the child.
		if(fileName != _resourceName)
		{
			//修改放大问题
			if(basePath == "Avatar2D/" && !fileName.EndsWith("_s"))
			{
				Vector3 localScale = transform.localScale;
				// This reverses the 0.828125 factor applied in Refresh: 0.828125 × 1.2075472 ≈
				// 1.0. Only names not ending in "_s" get it, and z stays at 1.
				localScale *= 1.2075472f;
				localScale.z = 1;
				transform.localScale = localScale;
			}
			Singleton<LogManager>.instance.DebugLog("Unload 2:" + fileName);
			Singleton<AssetManager<GameObject>>.instance.Unload(basePath + fileName, fileName, OnLoadFinish);
		}
		else
		{
			_child = Resource.LoadGameObject(asset, gameObject, adjustDepth);
		}
		
		if(_child != null)
		{
			//UIPanelColor刷新Material
			UIPanelColor panelColor = NGUITools.FindInParents<UIPanelColor>(gameObject);
			if(panelColor != null)
				panelColor.refresh = true;
			//刷新透明度
			if(_panelAlpha != null)
				_panelAlpha.Refresh(_child);
		}
		
		data.loadFinish = true;
	}
	
	public void Refresh(string name)
	{
		string refreshName = name;
		
		if(!string.IsNullOrEmpty(name) && basePath == "Avatar2D/")
		{
			int itemcode = 0;
			if(int.TryParse(name, out itemcode))
			{
				// Item code 0 or an unknown item returns without changing anything.
				if(itemcode == 0) return;
				
				ItemInformationManager.ItemInformation iteminfo = Singleton<ItemInformationManager>.instance[itemcode];
				if(iteminfo == null) return;
				
				// Uses the icon name up to the first underscore, e.g. icon "1234_a" loads "1234".
				refreshName = iteminfo.icon.Split('_')[0];
			}
			// The same resolved name means no reload.
			if(_resourceName == refreshName) return;
		}
		
		if(!string.IsNullOrEmpty(_resourceName))
		{
			Singleton<LogManager>.instance.DebugLog("Destroy 3" + _child);
			if(_child != null) DestroyImmediate(_child);
			
			
			if(basePath == "Avatar2D/" || dynamic)
			{
				//修改放大问题
				if(basePath == "Avatar2D/" && !_resourceName.EndsWith("_s"))
				{
					Vector3 localScale = transform.localScale;
					localScale *= 1.2075472f;
					localScale.z = 1;
					transform.localScale = localScale;
				}
				
				data.loadFinish = false;
				
				Singleton<LogManager>.instance.DebugLog("Unload 3:" + refreshName);
				// Unloads the previous name; the log text shows the new one.
				Singleton<AssetManager<GameObject>>.instance.Unload( basePath + _resourceName, _resourceName, OnLoadFinish);
			}
		}
		
		_resourceName = refreshName;
		data.resourceNameDirect = name;
		
		// An empty name leaves the previous child cleared and loads nothing.
		if(string.IsNullOrEmpty(refreshName))  return;
		
		data.loadFinish = false;
		
		if(basePath == "Avatar2D/")
		{
			//修改放大问题
			if(!refreshName.EndsWith("_s"))
			{
				Vector3 localScale = transform.localScale;
				localScale *= 0.828125f;
				localScale.z = 1;
				transform.localScale = localScale;
			}
			
			// The shared manager's folder is set before each load: empty for Avatar2D, "Data" for
			// dynamic.
			Singleton<AssetManager<GameObject>>.instance.folder = string.Empty;
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, basePath + refreshName, refreshName, OnLoadFinish, refreshName);
		}
		else if(dynamic)
		{
			Singleton<AssetManager<GameObject>>.instance.folder = "Data";
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, basePath + refreshName, refreshName, OnLoadFinish, refreshName);
		}
		else
		{
			// The synchronous path creates the child immediately without going through
			// OnLoadFinish.
			_child = Resource.LoadGameObject(basePath + refreshName, gameObject, adjustDepth);
		}
	}
}
