/*
 * Animates a badge every frame: the text object pulses in scale around the size recorded in Start,
 * while three glow objects spin about Z at different rates and directions, all driven by time
 * since level load.
 */
using UnityEngine;

public class NewOverlay : MonoBehaviour
{
	public GameObject m_NewText;
	public GameObject m_Glow1;
	public GameObject m_Glow2;
	public GameObject m_Glow3;

	private Vector3 m_vInitialScale;

	void Start()
	{
		m_vInitialScale = m_NewText.transform.localScale;
	}

	void Update()
	{
		float fTime = Time.timeSinceLevelLoad;
		
		// pulsate brightly
		float sinus = Mathf.Sin( fTime * 6 );
		// Keeps the scale between 0.9 and 1.1 times the starting size, with one full pulse roughly
		// every 1.05 seconds.
		float scale = sinus * 0.1f + 1.0f;
		m_NewText.transform.localScale = m_vInitialScale * scale;

		// spin!
		float angle = Time.timeSinceLevelLoad * 35.0f;
		Quaternion rot = Quaternion.Euler( new Vector3( 0.0f, 0.0f, -angle ) );
		m_Glow1.transform.localRotation = rot;
		
		rot = Quaternion.Euler( new Vector3( 0.0f, 0.0f, angle * 1.2f ) );
		m_Glow2.transform.localRotation = rot;
		
		rot = Quaternion.Euler( new Vector3( 0.0f, 0.0f, angle * 0.7f ) );
		m_Glow3.transform.localRotation = rot;
	}
}
