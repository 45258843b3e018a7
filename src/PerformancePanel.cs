using UnityEngine;

// The options screen's performance panel: shows the device's performance level.
public class PerformancePanel : MonoBehaviour
{
	public UILabel	m_LevelLabel;

	public void InitLabels()
	{
		m_LevelLabel.text = PerformanceManager.GetGPUPerfLevel().ToString();
	}
}
