/*
 * Shows a bullet-hole mark at a random tilt of up to 70 degrees either way. It fades out and then
 * removes itself through the crosshair manager.
 */
using UnityEngine;

public class HUDCrosshair_BulletHole : HUDCrosshair
{
	// the main cursor image
	public UISprite BulletHoleSprite;
	
	//-------------------------------------------------------------------------------
	public override void Init()
	{
		base.Init();

		// randomize it a bit
		float fRotation = Random.Range(-70.0f, 70.0f);
		this.gameObject.transform.Rotate(new Vector3(0.0f, 0.0f, fRotation));

	}

	//-------------------------------------------------------------------------------
	public override void Update()
	{
		// Life falls by 2 per second whatever the input, so a life of 1 lasts half a second, and
		// alpha tracks life directly.
		m_fLife -= Time.deltaTime * 2.0f;

		if (m_fLife <= 0.0f)
		{
			m_CrosshairManager.RemoveCrosshair(this);
		}
		else
		{
			BulletHoleSprite.alpha = m_fLife;
		}


	}

}
