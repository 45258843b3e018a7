/*
 * Plays one-shot sound effects picked by an enum and keeps the mute state of the effects and the
 * theme tune. Awake registers the static instance and builds the sound table, and Start reapplies
 * the remembered mute flags and picks the effects AudioSource. The static effect calls do nothing
 * until an instance exists. Mute flags live in statics and reach GameData only through Save and
 * Load.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Each value indexes m_aSounds, so this order must match the array built in Awake. NUM_SOUNDS
    /// is 15, one past the last entry, and has no sound.
    /// </summary>
    public enum ESound
	{
		Player_Hit = 0,
		Player_Hit_Splat,				
		Player_Dead,
		
		UI_Pause,
		Combo_Award1,
		Combo_Award2,
		Combo_Award3,
		Melee_Swing,
		Melee_Hit,
		KillCam_Whoosh,
		
		UI_Navigate,
		UI_Back,
		UI_SpendCash,
		UI_SpendGold,
		UI_DeliveryNotif,
		
		NUM_SOUNDS,
	};

	public AudioClip m_PlayerHit;
	public AudioClip m_PlayerHitSplat;
	public AudioClip m_PlayerDead;
	
	public AudioClip m_UI_Pause;
	public AudioClip m_AwardCombo1;
	public AudioClip m_AwardCombo2;
	public AudioClip m_AwardCombo3;
	public AudioClip m_MeleeSwing;
	public AudioClip m_MeleeHit;
	public AudioClip m_KillCamWhoosh;
	
	public AudioClip m_FENavigate;
	public AudioClip m_FEBack;
	public AudioClip m_FESpendCash;
	public AudioClip m_FESpendGold;
	public AudioClip m_FEDelivSound;
	
	private AudioSource effects;
	
	private SoundManagerSound[] m_aSounds;

	public SoundManager()
	{
	}
	
	static SoundManager s_Instance = null;
	
	/// <summary>
	/// This volume is applied through AudioListener.volume, Unity's global master volume, so it
	/// scales every sound heard, not just the effects source.
	/// </summary>
	protected static float		m_fEffectsVolume	= 1.0f;
	protected static float		m_fSavedEffectsVolume = m_fEffectsVolume;

    /// <summary>
    /// s_bMuted is the live effects state; s_bTuneMuted and s_bEffectsMuted are the remembered
    /// states that loadVolumeValues reapplies.
    /// </summary>
    protected static bool       s_bMuted            = false;
	protected static bool		s_bTuneMuted		= false;
	protected static bool 		s_bEffectsMuted		= false;
	
	public void Awake()
	{
		s_Instance = this;

		m_aSounds = new SoundManagerSound[]
		{
			new SoundManagerSound( m_PlayerHit, 	1.0f ),
			new SoundManagerSound( m_PlayerHitSplat,1.0f ),			
			new SoundManagerSound( m_PlayerDead,	1.0f ),
			
			new SoundManagerSound( m_UI_Pause,		1.0f ),
			new SoundManagerSound( m_AwardCombo1,	1.0f ),
			new SoundManagerSound( m_AwardCombo2,	1.0f ),
			new SoundManagerSound( m_AwardCombo3,	1.0f ),
			new SoundManagerSound( m_MeleeSwing, 1.0f ),
			new SoundManagerSound( m_MeleeHit, 1.0f ),
			new SoundManagerSound( m_KillCamWhoosh, 1.0f ),
			
			new SoundManagerSound( m_FENavigate,	1.0f ),
			new SoundManagerSound( m_FEBack,		1.0f ),
			new SoundManagerSound( m_FESpendCash,	1.0f ),
			new SoundManagerSound( m_FESpendGold,	1.0f ),
			new SoundManagerSound( m_FEDelivSound,	1.0f ),
		};
	}
	
	public void Start()
	{
        loadVolumeValues();

        AudioSource[] aAudioSources = GetComponents<AudioSource>();
		DebugUtil.Assert( aAudioSources.Length >= 3 , "Expected three audiosources on this object!" );

		// The third AudioSource on this object; Play2D plays every effect through it.
		effects = aAudioSources[2];
	}
	
	public static void Play( ESound eSound )
	{
		if ( s_Instance )
		{
			s_Instance.Play2D( eSound );
		}
	}
	
	public void Play2D( ESound eSound )
	{
		// The enum value is the array index, so Melee_Hit (8) plays m_MeleeHit; a clip left
		// unassigned is skipped without a sound.
		SoundManagerSound	sound = m_aSounds[ (int) eSound ];
		if ( sound.m_audioClip != null )
		{
			effects.PlayOneShot( sound.m_audioClip );	
		}
  	}

	public static void MuteTune()
	{
		MuteTune_();
		SaveVolumeValues();
	}
	
	private static void MuteTune_()
	{
		ThemeTune.Mute();
	}
	
	public static void UnMuteTune()
	{
		UnMuteTune_();
		SaveVolumeValues();
	}

	private static void UnMuteTune_()
	{
		ThemeTune.UnMute();
	}

	public static void setTuneVolume(float newVolume)
	{
		ThemeTune.SetVolume(newVolume);
	}
	
	public static bool TuneMuted()
	{
		return ThemeTune.Muted();
	}
	
	public static void MuteSoundEffects()
	{
		MuteSoundEffects_();
		SaveVolumeValues();
	}

	private static void MuteSoundEffects_()
	{
		// For example, at volume 0.6 muting stores 0.6 and sets 0, and unmuting later restores
		// 0.6.
		if ( s_Instance )
		{
			// Save current volume at the time of muting
			m_fSavedEffectsVolume = m_fEffectsVolume;

			// Use muted volume
			SetSoundEffectsVolume( 0.0f );

			s_bMuted = true;
		}
	}
	
	public static void UnMuteSoundEffects()
	{
		UnMuteSoundEffects_();
		SaveVolumeValues();
	}
	
	private static void UnMuteSoundEffects_()
	{
		if ( s_Instance )
		{
            // Restore saved volume
			SetSoundEffectsVolume( m_fSavedEffectsVolume );
			
			s_bMuted = false;
		}
	}
	
	public static void SetSoundEffectsVolume( float newVolume )
	{
		if ( s_Instance )
		{
			m_fEffectsVolume = newVolume;
			
			AudioListener.volume = m_fEffectsVolume;	
		}
	}
	
	public static bool SoundEffectsMuted()
	{
		return s_bMuted;
	}
	
    // loadVolumeValues
	public void loadVolumeValues()
	{
		// Called from Start and Load. It re-runs the private helpers from the remembered flags
		// without changing those flags, so a new instance takes on the same state.
		if( s_bTuneMuted )
		{
			MuteTune_();
		}
		else
		{
			UnMuteTune_();
		}
		
		if( s_bEffectsMuted )
		{
			MuteSoundEffects_();
		}
		else
		{
			UnMuteSoundEffects_();
		}
	}
	
	private static void SaveVolumeValues()
	{
		// Copies the live state into the remembered statics only; nothing reaches storage until
		// Save.
		s_bTuneMuted = TuneMuted();
		s_bEffectsMuted = SoundEffectsMuted();
	}

	public static void Save()
	{
		GameData.SaveBool("TuneMuted", TuneMuted());
		GameData.SaveBool("EffectsMuted", SoundEffectsMuted());
	}
	
	public static void Load()
	{
		s_bTuneMuted 			= GameData.LoadBool("TuneMuted",false);
		s_bEffectsMuted 		= GameData.LoadBool("EffectsMuted",false);
		
		// With no instance, the loaded flags wait in the statics until Start calls
		// loadVolumeValues.
		if ( s_Instance != null )
		{
			s_Instance.loadVolumeValues();
		}
	}
}
