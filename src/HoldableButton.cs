using UnityEngine;

public class HoldableButton : MonoBehaviour 
{
	public bool Held;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update() 
	{
	}

	public void OnPress(bool bPressed)
	{
		Held = bPressed;
	}
}
