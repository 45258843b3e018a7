// This project's small stand-in for NGUI's UITexture (NGUI is outside code no registry serves): its texture and
// material (the texture falls back to the material's, as in NGUI).
using UnityEngine;

public class UITexture : UIWidget
{
	public Material material;
	Texture m_Texture;

	public Texture mainTexture
	{
		get { return m_Texture != null ? m_Texture : (material != null ? material.mainTexture : null); }
		set { m_Texture = value; }
	}
}
