/*
 * Int list feeding a resource grid: an empty list reads as null, other reads clamp the index, and
 * selection reads the grid's selected cell.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Resource Grid/Int Contents")]
public class GridIntContents : ResourceGridRead
{
	public List<int> intContents = new List<int>();

	public int[] intContentArray {
		set {
			intContents.Clear();
			foreach (int item in value) {
				intContents.Add(item);
			}
		}
	}

	public override object this[int index]
	{
		get
		{
			if (intContents == null || intContents.Count == 0)
				return null;
			
			// clamp the index inside the content items
			index = Mathf.Clamp(index, 0, intContents.Count - 1);
			return intContents[index];
		}
	}
	
	protected override int IndexOf(object value)
	{
		// This is an unboxing cast, so a boxed value of any other type, such as a byte, throws
		// instead of matching.
		return intContents.IndexOf((int)value);
	}

	public object selection {
		get {
			return this[resourceGrid.selectionIndex];
		}
	}
}
