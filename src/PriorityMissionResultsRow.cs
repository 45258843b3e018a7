/// <summary>
/// Shows one scanned priority mission as its name in single quotes and its multiplier prefixed with
/// x, such as x2.
/// </summary>
public class PriorityMissionResultsRow : UnityEngine.MonoBehaviour {
	
	public UILabel m_NameLabel;
    public UILabel m_Multiplier;

    public void Setup(GameDataChallenge chal)
    {
        m_Multiplier.text = string.Format("x{0}", chal.GetPriorityMissionMultiplier());
        m_NameLabel.text = string.Format("'{0}'", chal.GetName());
    }
}
