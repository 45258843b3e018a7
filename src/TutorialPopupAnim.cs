using UnityEngine;

public class TutorialPopupAnim : MonoBehaviour
{
	private float lastRealTime;
	void Start () 
	{

	}

	//-------------------------------------------------------------------------------------------------
	void OnDisable()
	{
		lastRealTime = 0.0f;
	}

	//-------------------------------------------------------------------------------------------------
	void Update() 
	{
		// the main UIScreen for this animation is UIScreen_Running_Tutorial
		// when it stops fading out and I am still enabled it is the signal to play me

		UIScreen currentScreen = UIScreenManager.GetInstance().GetCurrentScreen();
		if (currentScreen != null && currentScreen.IsFading() == false)
		{
			float deltaReal = Time.realtimeSinceStartup - lastRealTime;

			// play the animation
			if (lastRealTime > 0.0f)
			{
				foreach (AnimationState state in animation)
				{
					// advance the animation manually using real time
					state.weight = 1.0f;
					state.enabled = true;
					state.time += deltaReal;
				}
			}

			// reset lastRealTime
			lastRealTime = Time.realtimeSinceStartup;
		}

	}
}
