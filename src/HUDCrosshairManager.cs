using UnityEngine;

// where the HUD's reticles and bullet holes go once their life has run out
public class HUDCrosshairManager
{
	//-------------------------------------------------------------------------------
	public void RemoveCrosshair(HUDCrosshair crosshair)
	{
		Object.Destroy(crosshair.gameObject);
	}
}
