/*
 * NGUI UIWidget subclass that adds no members of its own.
 */
using UnityEngine;

public class WidgetOn3D : UIWidget {

	
	
}
