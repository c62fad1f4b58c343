/*
 * String list feeding a resource grid: an empty list reads as null and other reads clamp the
 * index, so with three items index 7 yields item 2 and -1 yields item 0.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Resource Grid/String Contents")]
public class GridStringContents : ResourceGridRead
{
	public List<string> stringContents = new List<string>();
	
	public override object this[int index]
	{
		get
		{
			if (stringContents == null || stringContents.Count == 0)
			{
				return null;
			}
	
			// clamp the index inside the content items
			index = Mathf.Clamp(index, 0, stringContents.Count - 1);
			return stringContents[index];
		}
	}
	
	protected override int IndexOf(object value)
	{
		return stringContents.IndexOf((string) value);
	}
}
