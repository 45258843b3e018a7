/*
 * Pairs an audio clip with the volume to play it at.
 */
using UnityEngine;

public class SoundManagerSound
{
	public AudioClip m_audioClip;
	public float m_fVolume;

	public SoundManagerSound(AudioClip audioClip, float fVolume)
	{
		m_audioClip = audioClip;
		m_fVolume = fVolume;
	}
}
