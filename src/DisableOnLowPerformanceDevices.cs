/*
 * Hides its GameObject at startup when the GPU level is below the set minimum, then disables
 * itself.
 */
using UnityEngine;

public class DisableOnLowPerformanceDevices : MonoBehaviour
{
	public PerformanceManager.EPerformanceLevel MinGPUPerformance = PerformanceManager.EPerformanceLevel.High;

	private void Awake()
	{
		if (PerformanceManager.GetGPUPerfLevel() < this.MinGPUPerformance)
		{
			base.gameObject.SetActive(false);
		}
		base.enabled = false;
	}
}
