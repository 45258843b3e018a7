/*
 * Makes a sprite twinkle at random intervals. It stays hidden for a random wait, then fades and
 * grows in and out along a half sine wave while turning, and then waits again.
 */
using UnityEngine;

public class Sparkle : MonoBehaviour
{
	public UISprite		m_Sprite;
	public float		m_WaitMin = 0.5f;
	public float		m_WaitMax = 5.0f;
	public float		m_ScaleMin = 0.5f;
	public float		m_ScaleMax = 1.0f;
	
	Vector3	m_vInitialScale;
	float	m_fWaitTimer;
	float	m_fSparkleTimer;
	float	m_fScale;
	
	// Use this for initialization
	void Awake()
	{
		m_vInitialScale = transform.localScale;
		
		m_fSparkleTimer = 1.0f;
		// The first sparkle starts after a random delay between m_WaitMin and m_WaitMax, so
		// several sparkles created together do not flash in step.
		m_fWaitTimer = Random.Range(m_WaitMin, m_WaitMax);
		m_fScale = Random.Range(m_ScaleMin, m_ScaleMax);
		m_Sprite.enabled = false;
	}
	
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		float fTimeStep = Time.deltaTime;
		
		if (m_fWaitTimer > 0)
		{
			m_fWaitTimer -= fTimeStep;
		
			// When the wait runs out in this frame, the sparkle starts and its first step runs
			// below in the same frame instead of returning.
			if (m_fWaitTimer <= 0)
			{
				m_fSparkleTimer = 1.0f;
				m_fScale = Random.Range(m_ScaleMin, m_ScaleMax);
				m_Sprite.enabled = true;
			}
			else
			{
				return;
			}
		}
		
		// At 1.5 per second the timer runs from 1 to 0 in about 0.67 seconds.
		m_fSparkleTimer -= fTimeStep * 1.5f;
		
		if (m_fSparkleTimer >= 0)
		{
			// sin(t·π) rises from 0 to 1 and back to 0, so at t = 0.5 alpha is 1 and scale is the
			// initial scale times m_fScale, while rotation falls from 40 degrees to 0.
			float fS = Mathf.Sin(m_fSparkleTimer * Mathf.PI);
			m_Sprite.alpha = fS;
			transform.localScale = m_vInitialScale * (fS * m_fScale);
			transform.rotation = Quaternion.Euler(0, 0, m_fSparkleTimer * 40.0f);
		}
		else
		{
			m_fWaitTimer = Random.Range(m_WaitMin, m_WaitMax);
			m_Sprite.enabled = false;
		}
	}
}
