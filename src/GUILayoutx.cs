/*
 * Draws an IMGUI list of rows and returns the selected index. A single click on a row selects it,
 * a double click passes the row index to the callback, and Repaint events draw each row,
 * highlighted when it is the selected one. The shorter overloads fill in the skin's List Item
 * style and no callback.
 */
using UnityEngine;

public class GUILayoutx
{
    public delegate void DoubleClickCallback(int index);

    public static int SelectionList(int selected, GUIContent[] list)
    {
        // The string converts implicitly to the style of that name in the current GUI.skin.
        return SelectionList(selected, list, "List Item", null);
    }

    public static int SelectionList(int selected, GUIContent[] list, GUIStyle elementStyle)
    {
        return SelectionList(selected, list, elementStyle, null);
    }

    public static int SelectionList(int selected, GUIContent[] list, DoubleClickCallback callback)
    {
        return SelectionList(selected, list, "List Item", callback);
    }


	/// <summary>
	/// Has to be called in every OnGUI pass so the layout rects line up; e.g. with selected 0, a
	/// click inside row 2 returns 2 and consumes the event.
	/// </summary>
	public static int SelectionList(int selected, GUIContent[] list, GUIStyle elementStyle, DoubleClickCallback callback)
	{

		for (int i = 0; i < list.Length; i++)
        {
            // Each row gets a fixed 200x50 layout rect, unlike the string version, which sizes
            // rows from their text.
            Rect r = GUILayoutUtility.GetRect(200f, 50f);
            bool hover = r.Contains(Event.current.mousePosition);

            if (hover && Event.current.type == EventType.MouseDown && Event.current.clickCount == 1)
			{
				selected = i;
                Event.current.Use();
            }
			else if (hover && callback != null && Event.current.type == EventType.MouseDown && Event.current.clickCount == 2)
	        {
		        // Raises TextFileFinder's static flag, which its Update polls to start loading the
		        // chosen file.
		        TextFileFinder.flag=true;

				callback(i);
                Event.current.Use();
			}
            else if (Event.current.type == EventType.Repaint)
            {
                elementStyle.Draw(r, list[i], hover, false, i == selected, false);
            }

		}

		return selected;

	}

    public static int SelectionList(int selected, string[] list)
    {
        return SelectionList(selected, list, "List Item", null);
    }

    public static int SelectionList(int selected, string[] list, GUIStyle elementStyle)
    {
        return SelectionList(selected, list, elementStyle, null);
    }

    public static int SelectionList(int selected, string[] list, DoubleClickCallback callback)
    {
        return SelectionList(selected, list, "List Item", callback);
    }

    public static int SelectionList(int selected, string[] list, GUIStyle elementStyle, DoubleClickCallback callback)
    {

		for (int i = 0; i < list.Length; i++)
        {
			// Row height comes from the text measured in elementStyle.
			Rect r = GUILayoutUtility.GetRect(new GUIContent(list[i]), elementStyle);
            bool hover = r.Contains(Event.current.mousePosition);

            if (hover && Event.current.type == EventType.mouseDown && Event.current.clickCount == 1)
			{
				selected = i;
                Event.current.Use();
            }
			else if (hover && callback != null && Event.current.type == EventType.mouseDown && Event.current.clickCount == 2)
	        {
				callback(i);
                Event.current.Use();
			}
            else if (Event.current.type == EventType.Repaint)
            {
				elementStyle.Draw(r, list[i], hover, false, i == selected, false);
            }

		}

		return selected;

	}
		
}
