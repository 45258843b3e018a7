// Stand-in for Unity's MonoBehaviour, Coroutine and the yield instructions (UnityEngine), written for this project:
// coroutines advance once a frame (after Update), Invoke fires by Time.time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Step treats WaitForSeconds, another Coroutine and WWW as waits and any other yielded value
	/// as one frame; Unity's other yield instructions such as WaitForEndOfFrame are not defined
	/// here.
	/// </summary>
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_fSeconds;
		public WaitForSeconds(float fSeconds) { m_fSeconds = fSeconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> m_aStack = new Stack<IEnumerator>();
		internal string m_sMethod;
		internal float m_fWaitUntil;
		internal object m_oWaitFor;
		internal bool m_bDone;
		internal int m_iFrame = -1;

		// Advances until the next yield; false once finished.
		internal bool Step()
		{
			if (m_bDone) return false;
			if (m_iFrame == Time.frameCount) return true;
			if (Time.time < m_fWaitUntil) return true;
			if (m_oWaitFor is Coroutine c && !c.m_bDone) return true;
			if (m_oWaitFor is WWW w && !w.isDone) return true;
			m_oWaitFor = null;
			while (m_aStack.Count > 0)
			{
				IEnumerator e = m_aStack.Peek();
				if (!e.MoveNext()) { m_aStack.Pop(); continue; }
				object o = e.Current;
				if (o is IEnumerator eNested) { m_aStack.Push(eNested); continue; }
				if (o is WaitForSeconds ws) m_fWaitUntil = Time.time + ws.m_fSeconds;
				else if (o is Coroutine oc) { if (oc.m_bDone) continue; m_oWaitFor = oc; }
				else if (o is WWW ww) { if (ww.isDone) continue; m_oWaitFor = ww; }
				m_iFrame = Time.frameCount;
				return true;
			}
			m_bDone = true;
			return false;
		}
	}

	/// <summary>
	/// Only StartCoroutine, StopCoroutine by name, StopAllCoroutines and Invoke exist; Unity's
	/// InvokeRepeating, CancelInvoke and the StopCoroutine overloads taking a routine are absent.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> m_aCoroutines = new List<Coroutine>();
		internal readonly List<Invocation> m_aInvokes = new List<Invocation>();
		internal bool m_bStarted;
		internal bool m_bAwoken;

		internal class Invocation
		{
			public string m_sMethod;
			public float m_fTime;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string sMethod) { return StartCoroutine((IEnumerator)Host.Invoke(this, sMethod), sMethod); }
		Coroutine StartCoroutine(IEnumerator routine, string sMethod)
		{
			if (routine == null) return null;
			Coroutine c = new Coroutine { m_sMethod = sMethod };
			c.m_aStack.Push(routine);
			m_aCoroutines.Add(c);
			if (!c.Step()) m_aCoroutines.Remove(c);
			return c;
		}
		public void StopCoroutine(string sMethod)
		{
			foreach (Coroutine c in m_aCoroutines) if (c.m_sMethod == sMethod) c.m_bDone = true;
			m_aCoroutines.RemoveAll(c => c.m_bDone);
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_aCoroutines) c.m_bDone = true;
			m_aCoroutines.Clear();
		}

		public void Invoke(string sMethod, float fTime) { m_aInvokes.Add(new Invocation { m_sMethod = sMethod, m_fTime = Time.time + fTime }); }
	}
}
