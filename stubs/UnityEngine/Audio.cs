// Stand-in for Unity's audio types (UnityEngine), written for this project: AudioClip, AudioSource (isPlaying turns
// true on Play; m_iOneShots counts PlayOneShot calls), AudioListener; nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute, loop;
		public bool isPlaying { get; private set; }
		public int m_iOneShots;

		public void Play() { isPlaying = true; }
		public void PlayOneShot(AudioClip c) { m_iOneShots++; }
		public void PlayOneShot(AudioClip c, float fVolume) { m_iOneShots++; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
