// Stand-in for NGUI (NGUITools): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

public static class NGUITools
{
	/// <summary>The component of type T on go or the nearest of its parents.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>The first enabled camera whose culling mask holds the layer.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
			if (cam.enabled && (cam.cullingMask & mask) != 0) return cam;
		return null;
	}

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

	/// <summary>A new child under parent, on the parent's layer, placed at the parent's origin.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(parent, go);
		return go;
	}

	/// <summary>A copy of prefab under parent, on the parent's layer, placed at the parent's origin.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Attach(parent, go);
		return go;
	}

	/// <summary>A new child under parent holding a T, named after T.</summary>
	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (go == null || parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>A box collider (added if missing) around the widgets of go, so that it takes touches.</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
		return box;
	}
}
