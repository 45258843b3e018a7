// A weapon class a challenge is played with, and its starting ammo (negative: infinite)
public class GameDataChallengeWeapon
{
	public EWeaponClass m_eWeaponClass;
	public int m_iStartingAmmo;

	public GameDataChallengeWeapon(EWeaponClass eClass, int iAmmo)
	{
		m_eWeaponClass = eClass;
		m_iStartingAmmo = iAmmo;
	}
}
