/*
 * Ushort list feeding a resource grid: an empty list reads as null, other reads clamp the index,
 * and the array setter replaces the list with copies of its items.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Resource Grid/ushort Contents")]
public class GridushortContents : ResourceGridRead
{
	public List<ushort> ushortContents = new List<ushort>();
	public ushort[] ushortContentArray {
		set {
			ushortContents.Clear();
			foreach (ushort item in value) {
				ushortContents.Add(item);
			}
		}
	}

	public override object this[int index]
	{
		get
		{
			if (ushortContents == null || ushortContents.Count == 0)
			{
				return null;
			}
	
			// clamp the index inside the content items
			index = Mathf.Clamp(index, 0, ushortContents.Count - 1);
			return ushortContents[index];
		}
	}
	
	protected override int IndexOf(object value)
	{
		// Unboxing needs an exact ushort, so a boxed int such as 5 throws instead of matching.
		return ushortContents.IndexOf((ushort) value);
	}

	public object selection
	{
		get
		{
			return this[resourceGrid.selectionIndex];
		}
	}
}
