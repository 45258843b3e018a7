/*
 * Runs an Android startup gate. When external storage is present and a download is needed, it
 * prompts the user, starts the download, then asks for a restart and quits; otherwise it loads
 * BootScene. The button handlers set flags that the coroutine polls each frame, and resuming from
 * pause restarts the sequence.
 */
using System.Collections;
using UnityEngine;

public class PTOBBManager : MonoBehaviour
{
	public GameObject m_LoadingOBBScreen;

	public GameObject m_PromptOBBScreen;

	public GameObject m_PromptRestartScreen;

	private bool m_startOBBDownload;

	private bool m_restartApp;

	private bool m_hasAttemptedDownload;

	/// <summary>
	/// On resume the coroutine is stopped and restarted by name so download state is checked again;
	/// stopping it first keeps two copies from running at once.
	/// </summary>
	private void OnApplicationPause(bool bPaused)
	{
		if (!bPaused)
		{
			EtceteraAndroid.enableImmersiveMode(true);
			base.StopCoroutine("InitAndroidLoadSequence");
			base.StartCoroutine("InitAndroidLoadSequence");
		}
	}

	private void Start()
	{
		this.m_startOBBDownload = false;
		this.m_restartApp = false;
		this.m_hasAttemptedDownload = false;
		EtceteraAndroid.enableImmersiveMode(true);
		base.StartCoroutine("InitAndroidLoadSequence");
	}

	private void Update()
	{
	}

	public void OnDownloadObbButtonClicked()
	{
		this.m_startOBBDownload = true;
	}

	public void OnPromptRestartOBBButtonClicked()
	{
		this.m_restartApp = true;
	}

	private IEnumerator InitAndroidLoadSequence()
	{
		if (PTDownloadOBB.ExternalStorageAvailable())
		{
			if (PTDownloadOBB.ShouldTriggerDownload())
			{
				// This flag survives pause restarts, so a later run that no longer needs a
				// download still shows the restart prompt.
				this.m_hasAttemptedDownload = true;
				this.m_PromptOBBScreen.SetActive(true);
				while (!this.m_startOBBDownload)
				{
					yield return null;
				}
				this.m_PromptOBBScreen.SetActive(false);
				this.m_LoadingOBBScreen.SetActive(true);
				PTDownloadOBB.DownloadOBB();
				// Waits one second after starting the download before swapping the loading screen
				// for the restart prompt.
				yield return new WaitForSeconds(1f);
				this.m_PromptRestartScreen.SetActive(true);
				this.m_LoadingOBBScreen.SetActive(false);
				while (!this.m_restartApp)
				{
					yield return null;
				}
				Application.Quit();
			}
			else if (this.m_hasAttemptedDownload)
			{
				this.m_PromptRestartScreen.SetActive(true);
				this.m_LoadingOBBScreen.SetActive(false);
				while (!this.m_restartApp)
				{
					yield return null;
				}
				this.m_hasAttemptedDownload = false;
				Application.Quit();
			}
		}
		// Reached directly when storage is unavailable, or when no download is pending and none
		// was attempted. It is also reached after the Quit calls, since the coroutine does not
		// return after them.
		Application.LoadLevel("BootScene");
		yield return true;
	}
}
