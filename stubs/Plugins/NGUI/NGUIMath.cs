// Stand-in for NGUI (NGUIMath): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

public static class NGUIMath
{
	public static float Lerp(float from, float to, float factor) { return from * (1f - factor) + to * factor; }

	/// <summary>Offset that moves the rectangle into the area (or, if larger, so that it covers it).</summary>
	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		return new Vector2(Constrain(minRect.x, maxRect.x, minArea.x, maxArea.x), Constrain(minRect.y, maxRect.y, minArea.y, maxArea.y));
	}

	static float Constrain(float min, float max, float areaMin, float areaMax)
	{
		bool larger = max - min > areaMax - areaMin;
		if (larger ? min > areaMin : min < areaMin) return areaMin - min;
		if (larger ? max < areaMax : max > areaMax) return areaMax - max;
		return 0f;
	}

	/// <summary>Bounds of the widgets under trans, in world space.</summary>
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans) { return CalculateAbsoluteWidgetBounds(trans, false, false); }

	/// <summary>Bounds of the widgets under trans in world space; the last flag's meaning is not shown by the callers and changes nothing here.</summary>
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans, bool considerInactive, bool flag)
	{
		return Measure(null, trans, considerInactive);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans, false, false); }

	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child) { return CalculateRelativeWidgetBounds(root, child, false, false); }

	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child, bool considerInactive) { return CalculateRelativeWidgetBounds(root, child, considerInactive, false); }

	/// <summary>Bounds of the widgets under child in root's local space; the last flag's meaning is not shown by the callers and changes nothing here.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child, bool considerInactive, bool flag)
	{
		return Measure(root, child, considerInactive);
	}

	static Bounds Measure(Transform relativeTo, Transform content, bool considerInactive)
	{
		if (content == null) return new Bounds(Vector3.zero, Vector3.zero);
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>(considerInactive);
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			if (!considerInactive && !w.enabled) continue;
			Vector2 min, max;
			w.GetLocalCorners(out min, out max);
			Transform t = w.cachedTransform;
			Vector3[] corners = { new Vector3(min.x, min.y), new Vector3(min.x, max.y), new Vector3(max.x, min.y), new Vector3(max.x, max.y) };
			foreach (Vector3 c in corners)
			{
				Vector3 p = t.TransformPoint(c);
				if (relativeTo != null) p = relativeTo.InverseTransformPoint(p);
				if (!any) { b = new Bounds(p, Vector3.zero); any = true; }
				else b.Encapsulate(p);
			}
		}
		return b;
	}
}
