/*
 * Answers device-crack and cheat-flag queries with fixed results, and can store and restore a
 * cheat flag through GameData under the "Cheat" key.
 */
using UnityEngine;

public class PTCheatDetection : MonoBehaviour
{
    private static bool s_bFlaggedAsCheat = false;

    private void Awake()
    {
    }

    public static bool IsDeviceCracked()
    {
    	return false;
    }

    public static string GetCrackInfo()
    {
    	return "No Crack Info";
    }
    
    public static bool HasEverBeenFlaggedACheat()
    {
        return false;
    }

    private static void Save()
    {
        GameData.SaveBool("Cheat", s_bFlaggedAsCheat);
    }

    private static void Load()
    {
        // Passes false as the fallback value for the stored flag.
        s_bFlaggedAsCheat = GameData.LoadBool("Cheat", false);
    }
}
