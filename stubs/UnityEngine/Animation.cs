// Stand-in for Unity's Animation, AnimationState and ParticleSystem (UnityEngine), written for this project: holders;
// an Animation enumerates the states a scene or test puts in m_aStates; ParticleSystem.isPlaying turns true on Play.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState
	{
		public string name;
		public bool enabled;
		public float time, weight;
	}

	public class Animation : Behaviour, IEnumerable
	{
		public readonly List<AnimationState> m_aStates = new List<AnimationState>();

		public IEnumerator GetEnumerator() { return m_aStates.GetEnumerator(); }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}
}
