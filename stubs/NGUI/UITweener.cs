// This project's small stand-in for NGUI's UITweener (NGUI is outside code no registry serves): an enabled tweener
// waits `delay`, then runs its factor 0..1 (or back) over `duration` as frames pass and samples its subclass;
// at the end (style Once) it disables itself and calls onFinished.
using UnityEngine;

/// <summary>
/// Play sets the step's sign from its argument, then runs one Update at once. The step per second
/// is 1/duration, or 1000 when duration is not positive, and it is worked out again whenever
/// duration changes; for example, a duration of 0.5 gives 2 per second. Loop wraps a factor past 1
/// back into 0..1. PingPong reflects it and reverses the direction. Once clamps the factor and
/// finishes as soon as it leaves 0..1 or duration is 0.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay = 0.0f;
	public float duration = 1.0f;
	public OnFinished onFinished;

	bool m_bStarted;
	float m_fStartTime;
	float m_fDuration;
	float m_fAmountPerDelta = 1000.0f;
	float m_fFactor;

	float amountPerDelta
	{
		get
		{
			if (m_fDuration != duration)
			{
				m_fDuration = duration;
				m_fAmountPerDelta = Mathf.Abs(duration > 0.0f ? 1.0f / duration : 1000.0f) * Mathf.Sign(m_fAmountPerDelta);
			}
			return m_fAmountPerDelta;
		}
	}

	public float tweenFactor
	{
		get { return m_fFactor; }
		set { m_fFactor = Mathf.Clamp01(value); }
	}

	void Update()
	{
		float fDelta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		float fTime = ignoreTimeScale ? RealTime.time : Time.time;
		if (!m_bStarted)
		{
			m_bStarted = true;
			m_fStartTime = fTime + delay;
		}
		if (fTime < m_fStartTime)
		{
			return;
		}
		m_fFactor += amountPerDelta * fDelta;
		if (style == Style.Loop)
		{
			if (m_fFactor > 1.0f)
			{
				m_fFactor -= Mathf.Floor(m_fFactor);
			}
		}
		else if (style == Style.PingPong)
		{
			if (m_fFactor > 1.0f)
			{
				m_fFactor = 1.0f - (m_fFactor - Mathf.Floor(m_fFactor));
				m_fAmountPerDelta = -m_fAmountPerDelta;
			}
			else if (m_fFactor < 0.0f)
			{
				m_fFactor = -m_fFactor;
				m_fFactor -= Mathf.Floor(m_fFactor);
				m_fAmountPerDelta = -m_fAmountPerDelta;
			}
		}
		if (style == Style.Once && (duration == 0.0f || m_fFactor > 1.0f || m_fFactor < 0.0f))
		{
			m_fFactor = Mathf.Clamp01(m_fFactor);
			Finish();
		}
		else
		{
			Sample(m_fFactor, false);
		}
	}

	void Finish()
	{
		Sample(m_fFactor, true);
		enabled = false;
		if (onFinished != null)
		{
			onFinished(this);
		}
	}

	void Sample(float fFactor, bool bFinished)
	{
		float fVal = Mathf.Clamp01(fFactor);
		if (method == Method.EaseIn)
		{
			fVal = 1.0f - Mathf.Sin(0.5f * Mathf.PI * (1.0f - fVal));
		}
		else if (method == Method.EaseOut)
		{
			fVal = Mathf.Sin(0.5f * Mathf.PI * fVal);
		}
		else if (method == Method.EaseInOut)
		{
			fVal = fVal - Mathf.Sin(fVal * Mathf.PI * 2.0f) / (Mathf.PI * 2.0f);
		}
		OnUpdate(fVal, bFinished);
	}

	protected abstract void OnUpdate(float fFactor, bool bFinished);

	public void Play(bool bForward)
	{
		m_fAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!bForward)
		{
			m_fAmountPerDelta = -m_fAmountPerDelta;
		}
		enabled = true;
		Update();
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void Reset()
	{
		m_bStarted = false;
		m_fFactor = (amountPerDelta < 0.0f) ? 1.0f : 0.0f;
		Sample(m_fFactor, false);
	}

	public void Skip()
	{
		m_bStarted = true;
		m_fFactor = (amountPerDelta < 0.0f) ? 0.0f : 1.0f;
		if (enabled)
		{
			Finish();
		}
		else
		{
			Sample(m_fFactor, true);
		}
	}
}
