// Stand-in for the Unity engine (UnityEngine.Component, Behaviour): plain, lets the game's code run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }
		public override string name { get { return m_GameObject == null ? base.name : m_GameObject.name; } set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return m_GameObject.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component GetComponentInParent(Type type) { return m_GameObject.GetComponentInParent(type); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { m_GameObject.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { m_GameObject.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				// Only a MonoBehaviour hears of the change, through EngineLoop. For any other
				// Behaviour only the flag changes, so a disabled AudioSource keeps playing in this
				// stub, where Unity stops its sound.
				if (this is MonoBehaviour mb)
				{
					if (value) EngineLoop.Enable(mb);
					else EngineLoop.Disable(mb);
				}
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
