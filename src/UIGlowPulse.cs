using UnityEngine;

public class UIGlowPulse : MonoBehaviour
{
	public float		Rate = 1.0f;
	public UIWidget		ParentWidget = null;
	
	public bool		    NagPulse = false;
	public float		NagPulseOn = 2.0f;
	public float		NagPulseOff = 5.0f;
	
	public float		Phase = 0;
	
	UIWidget	m_Widget;
	
	
	// Use this for initialization
	void Start()
	{
		m_Widget = GetComponent<UIWidget>();
	}
	
	// Update is called once per frame
	void Update()
	{
		float Time01=0;
		if(NagPulse)
		{
			Time01 = (Time.realtimeSinceStartup * Rate + Phase) % (NagPulseOn + NagPulseOff);
			if(Time01 < NagPulseOff){Time01 = 0;}
		}
		else
		{
			Time01 = (Time.realtimeSinceStartup * Rate + Phase) % 1;    
		}
		

		float TimeAngle = Time01 * Mathf.PI * 2 - Mathf.PI / 2;//offset by 90 degrees to start at full alpha
		float Alpha = (Mathf.Sin(TimeAngle) + 1.0f) * 0.5f;
		
		if (ParentWidget)
		{	
			m_Widget.alpha = Alpha * ParentWidget.alpha;
		}
		else
		{
			m_Widget.alpha = Alpha;
		}
	}
}
