/*
 * Reveals a list of UI objects one after another. Play hides and rewinds every object and locks
 * the listed buttons; Update then waits out the initial delay and activates one object at a time.
 * Each activation starts the object's NGUI tweens and particle systems through its whole hierarchy
 * and plays its sound, with m_Delay seconds between objects. The buttons unlock, and IsFinished
 * turns true, only once all objects have started, the last one's tweens have reached their end and
 * the mouse button is up. A tap while objects remain can jump everything to its end state through
 * Skip. Start only hides the objects, so nothing runs until Play is called.
 */
using UnityEngine;

public class TweenSequencer : MonoBehaviour 
{
	// Public Fields
	public GameObject[]					m_TweenObjects;
	public float						m_Delay				= 0.2f;
	public GameObject[]					m_ButtonsLockedDuringTween;
	public bool							m_SkipOnTap			= true;
	public float						m_InitialDelay		= 0.35f;

	// Protected Fields
	protected int						m_iNext;
	protected bool						m_bActive;
	protected float						m_fTimer;
	protected bool						m_bFinished;
	protected bool						m_bSkipped;
	/// <summary>
	/// Countdown copied from m_InitialDelay by Play; while it is above zero Update does nothing
	/// else.
	/// </summary>
	protected float						m_fInitialDelay;
	
	public void Play()
	{
		// Reset hides and rewinds every object and locks the buttons first, so a replay starts
		// from the same hidden state as the first run.
		Reset();
		
		m_fInitialDelay = m_InitialDelay;
		m_iNext = 0;
		m_fTimer = 0.0f;
		m_bActive = true;
		m_bFinished = false;
		m_bSkipped = false;
	}
	
	public void Skip()
	{
		m_bSkipped = true;
		m_bFinished = true;
		m_bActive = false;
		
		// go through the list of tweening objects and tell them to skip their animations
		foreach ( GameObject tweenObj in m_TweenObjects ) {
	        if ( tweenObj != null )
	        {
				tweenObj.SetActive( true );
	            // Objects are activated before their tweeners are skipped, so every entry ends
	            // visible in its final state, including those the sequence had not reached yet.
	            CancelTweenRecursive( tweenObj, true );
			}
		}
	}
	
	public void Reset()
	{
		foreach ( GameObject tweenObj in m_TweenObjects ) {
			if ( tweenObj != null )
			{
				// Tweeners are rewound before the object is hidden, so the next activation plays
				// each animation from its beginning.
				CancelTweenRecursive( tweenObj, false );
				tweenObj.SetActive( false );
			}
		}
		
		EnableLockedButtons( false );
	}
	
	public void EnableLockedButtons( bool bEnable )
	{
		foreach ( GameObject buttonObj in m_ButtonsLockedDuringTween )
		{
			if ( buttonObj != null )
			{
				UIButton button = buttonObj.GetComponent<UIButton>();
				if ( button != null ) {
					button.isEnabled = bEnable;
				}
			}
		}	
	}
	
	public bool IsTweening()
	{
		// True while any object has not yet been started; it does not check whether started tweens
		// are still moving.
		if ( m_iNext < m_TweenObjects.Length ) {
			return true;
		}
		
		return false;
	}
	
	public bool IsFinished()
	{
		return m_bFinished;
	}
	
	public bool WasSkipped()
	{
		return m_bSkipped;
	}
	
	private void StartTweenRecursive( GameObject obj, bool bReverse )
	{
		// start all animations
		UITweener[] tweeners = obj.GetComponents<UITweener>();
		foreach ( UITweener tweener in tweeners ) {
			// Play(true) runs a tweener forward; every call in this class passes bReverse false.
			tweener.Play( !bReverse );
		}
		
		// emit all particles
		ParticleSystem[] particles = obj.GetComponents<ParticleSystem>();
		foreach ( ParticleSystem pS in particles ) {
			pS.Play();
		}
		
		// do for all children
		int numChildren = obj.transform.childCount;
		for ( int i = 0; i < numChildren; ++i ) {
			StartTweenRecursive( obj.transform.GetChild( i ).gameObject, bReverse );
		}
	}
	
	private void CancelTweenRecursive( GameObject obj, bool bVisible )
	{
		// reset position & alpha of the UITweener
		UITweener[] tweeners = obj.GetComponents<UITweener>();
		foreach ( UITweener tweener in tweeners ) {
			if ( bVisible ) {
				tweener.Skip();
			} else {
				tweener.Reset();
			}
		}
		
		// do for all children
		int numChildren = obj.transform.childCount;
		for ( int i = 0; i < numChildren; ++i ) {
			CancelTweenRecursive( obj.transform.GetChild( i ).gameObject, bVisible );
		}
	}
	
	private bool IsTweeningRecursive( GameObject obj )
	{
		// check UITweener
		UITweener[] tweeners = obj.GetComponents<UITweener>();
		foreach ( UITweener tweener in tweeners ) {
			// A tweenFactor below 1 means the tweener has not reached its end, so a single such
			// tweener anywhere in the hierarchy keeps the sequence from finishing.
			if ( tweener.tweenFactor < 1.0f ) {
				return true;
			}
		}
		
		// do for all children
		int numChildren = obj.transform.childCount;
		for ( int i = 0; i < numChildren; ++i ) {
			if ( IsTweeningRecursive( obj.transform.GetChild( i ).gameObject ) )
			{
				return true;
			}
		}
		return false;
	}
	
	// MonoBehaviour Methods
	void Start()
	{
		Reset();
	}
	
	void Update()
	{
		if ( m_bActive ) {
			// when the user taps, if the sequencer is currently running, then skip the remainder of the current animation
			if ( this.m_SkipOnTap && Input.GetMouseButtonDown( 0 ) && IsTweening() )
			{
				Skip();
				// Skip leaves the sequencer inactive; moving m_iNext to the end and reactivating
				// lets the finishing check below run on later frames, where it waits for the tap
				// to be released.
				m_iNext = m_TweenObjects.Length;
				m_bActive = true;	// finish below: unlock the buttons once the tap is released
			}
		}
		
		if ( m_bActive ) {
			
			// first delay before doing anything else
			if ( m_fInitialDelay > 0.0f ) {
				// Uses Gameplay's unpausable delta time when an instance exists, otherwise Unity's
				// frame time; the per-object timer below makes the same choice.
				m_fInitialDelay -= Gameplay.GetInstance() ? Gameplay.GetInstance().GetUnpausableDeltaTime() : Time.deltaTime;
				return;
			}
			
			if ( m_iNext < m_TweenObjects.Length ) {

				// update timer
				float timestep = Time.deltaTime;
				if ( Gameplay.GetInstance() ) {
					timestep = Gameplay.GetInstance().GetUnpausableDeltaTime();
				}
				
				// Clamped at zero, and at most one object starts per frame: with m_Delay 0.2 at 60
				// fps, objects start about every 12 frames.
				m_fTimer = MathUtil.Max( 0.0f, m_fTimer - timestep );
				
				if ( m_fTimer <= 0.0f ) {
					// activate now
					GameObject obj = m_TweenObjects[ m_iNext ];
					if ( obj != null )
					{
						obj.SetActive( true );
						
						StartTweenRecursive( obj, false );
						
						AudioSource tweenSound = obj.GetComponent<AudioSource>();
						if ( tweenSound != null ) {
							tweenSound.Play();
						}
					}
					
					// next one
					m_iNext++;
					
					// skip invisible ones
					while ( ( m_iNext != m_TweenObjects.Length ) && ( m_TweenObjects[ m_iNext ] != null ) && ( m_TweenObjects[ m_iNext ].transform.parent.gameObject.activeInHierarchy == false ) ) {
						m_iNext++;
					}
					
					m_fTimer = m_Delay;
				}
			}
			
			// Finishes only when all objects have been started and the mouse button is not held.
			// Of the objects, only the last entry is checked: it must be null or have no tweener
			// short of its end.
			if ( m_iNext == m_TweenObjects.Length && ( m_TweenObjects[ m_iNext - 1 ] == null || !IsTweeningRecursive( m_TweenObjects[ m_iNext - 1 ] ) ) && !Input.GetMouseButton( 0 ) ) {
				m_bActive = false;
				EnableLockedButtons( true );
				
				m_bFinished = true;
			}
		}
	}
}
