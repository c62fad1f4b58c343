/*
 * Keeps an in-memory list of asset paths that lie under a Resources folder and returns them
 * relative to that folder. Paths are added from imported paths and removed by deleted ones, singly
 * or in batches. A path under Resources_Output is stored as if it were under Resources.
 */
using System.Collections;
using System.Collections.Generic;

public class ResourceDatabase : Singleton<ResourceDatabase> {

	private List<string> _resourceAbsolutePaths = new List<string>();
	private string _filepath = UnityEngine.Application.dataPath + "/Resources.txt";

    public ResourceDatabase()
    {
    }

	public List<string> resourcePaths {
		get
		{
			List<string> programPaths = new List<string>();
			
			foreach(var path in _resourceAbsolutePaths)
			{
				// IndexOf finds the first "Resources/", so "Assets/Resources/ui/a.png" yields
				// "ui/a.png". Every stored path contains that marker, so the index is never -1.
				programPaths.Add(path.Substring(path.IndexOf("Resources/") + ("Resources/").Length));
			}
			
			return programPaths;
		}
	}
	
	public string importedResourcePath
	{
		set
		{ 
			var resourcePath = value.Replace("Resources_Output/", "Resources/");
			// After the rewrite, "a/Resources_Output/x" becomes "a/Resources/x". Paths without a
			// Resources folder and duplicates are skipped, so each path is held once.
			if(!resourcePath.Contains("Resources/") || _resourceAbsolutePaths.Contains(resourcePath)) return;
			_resourceAbsolutePaths.Add(resourcePath);
		}
	}
	
	public string deletedResourcePath
	{
		set
		{ 
			var resourcePath = value.Replace("Resources_Output/", "Resources/");
			// Applies the same rewrite so that a Resources_Output path matches its stored form;
			// paths that are not stored are ignored.
			if(!_resourceAbsolutePaths.Contains(resourcePath)) return;
			_resourceAbsolutePaths.Remove(resourcePath);
		}
	}
	
	public IEnumerable<string> importedResourcePaths
	{
		set
		{ 
			foreach(var path in value)
			{
				importedResourcePath = path;
			}
		}
	}
	
	public IEnumerable<string> deletedResourcePaths
	{
		set
		{ 
			foreach(var path in value)
			{
				deletedResourcePath = path;
			}
		}
	}

	public void Save(){
	}
}
