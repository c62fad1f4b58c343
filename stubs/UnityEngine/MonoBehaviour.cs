// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): plain, lets the game's code run.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_OnEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r = EngineLoop.Invoke(this, methodName, value, true);
			return EngineLoop.StartCoroutine(this, r as IEnumerator, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.m_Root == routine); }
		public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.m_MethodName == methodName); }
		public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return EngineLoop.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
