/*
 * On Start, loads the Android splash texture by name from Resources and shows it on this object's
 * UITexture.
 */
using UnityEngine;

public class PlatformSplashScreen : MonoBehaviour
{
	[SerializeField]
	private string m_iOSTexture = "Bravadex_Splash_Screen_02";

	[SerializeField]
	private string m_AndroidTexture = "Bravadex_Splash_Screen_Android";

	private Texture m_splashTexture;

	private void Start()
	{
		this.m_splashTexture = (Resources.Load(this.m_AndroidTexture) as Texture);
		base.GetComponent<UITexture>().mainTexture = this.m_splashTexture;
	}
}
