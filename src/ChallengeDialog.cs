// A dialog shown for a challenge (intro, or after success / failure)
public class ChallengeDialog
{
	public enum ETriggerCondition
	{
		Always,
		ChallengeSuccess,
		ChallengeFailure,
	}

	public string m_strDialogID;
	public ETriggerCondition m_eTriggerCondition = ETriggerCondition.Always;
}
