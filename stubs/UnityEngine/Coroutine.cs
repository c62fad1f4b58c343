// Stand-in for the Unity engine (Coroutine and the yield instructions): plain, lets the game's code run.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Root;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Waiting;     // what the routine yielded last
		internal float m_WaitUntil;
		internal int m_Frame;
		internal bool m_Done;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal System.Func<bool> m_IsDone;
		public bool isDone { get { return m_IsDone == null || m_IsDone(); } }
		/// <summary>
		/// Gives only 0 or 1 here, with nothing in between, unlike Unity, which reports partial
		/// progress while the operation runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}
}
