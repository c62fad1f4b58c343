// Stand-in for the Unity engine (the script attributes): plain markers.
using System;

namespace UnityEngine
{
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name and order are dropped here. Unity's attribute keeps them as componentMenu
		/// and componentOrder.
		/// </summary>
		public AddComponentMenu(string menuName) { }
		public AddComponentMenu(string menuName, int order) { }
	}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
}
