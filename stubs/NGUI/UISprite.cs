// This project's small stand-in for NGUI's UISprite (NGUI is outside code no registry serves): sprite name and fill.
public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1.0f;
}
