using System;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class AchievementSystem : MonoBehaviour
{
    /// <summary>
    /// Flags the achievement locally for OpenFeintTest to send. One already marked sent is left
    /// alone, but a send is attempted on every call.
    /// </summary>
    public static void RegisterAchievement(int achievement)
    {
        // The lite version records nothing. The other methods here test the level name for "lite"
        // instead.
        if (VersionSettings.IsLite)
        {
            return;
        } // End of if
        
		
		// A missing or zero _sent means not yet delivered, so the achievement is marked taken and
		// pending.
		if(!PlayerPrefs.HasKey(achievement + "_sent") || PlayerPrefs.GetInt(achievement + "_sent") == 0)
		{
	        PlayerPrefs.SetInt(achievement + "_taken", 1);
	        PlayerPrefs.SetInt(achievement + "_sent", 0);
		} // End of if
        OpenFeintTest.SendAchievements();
    } // End of RegisterAchievement

    /// <summary>
    /// Sums stars over worlds 1–3, levels 1–10, which is 30 levels. Missing keys count as zero.
    /// </summary>
    public static void CheckCrystals()
    {
        if (Application.loadedLevelName.Contains("lite"))
        {
            return;
        } // End of if
        
        int count = 0;
        
        for(int i = 0; i < 3; i ++)
        {
            for(int j = 1; j < 11; j++)
            {
                
                if(PlayerPrefs.HasKey("world_" + (i + 1) + "_level_" + j + "_stars_taken"))
                {
                count += PlayerPrefs.GetInt("world_" + (i + 1) + "_level_" + j + "_stars_taken");
				} // End of if
					
            } // End of for
        } // End of for

        // Thresholds are checked independently, so 64 stars registers 4, 5 and 6 in one call.
        // Repeats are absorbed by the _sent check.
        if (count >= 10)
        {
            RegisterAchievement(4);
        } // End of if
        if (count >= 42)
        {
            RegisterAchievement(5);
        } // End of if
        if (count >= 64)
        {
            RegisterAchievement(6);
        } // End of if
        if (count >= 90)
        {
            RegisterAchievement(7);
        } // End of if
    } // End of CheckCrystals

    public static void AddShlubbAvoid()
    {
        if (CountedCheck("HomingShlubbAvoided", 60))
        {
            RegisterAchievement(8);
        } // End of if
    } // End of AddShlubbAvoid

    public static void AddHomingDeath()
    {
        if (CountedCheck("HomingShlubbDeath", 30))
        {
            RegisterAchievement(9);
        } // End of if
    } // End of AddHomingDeath

    public static void AddShatterDeath()
    {
        if (CountedCheck("ShatterDeath", 30))
        {
            RegisterAchievement(10);
        } // End of if
    } // End of AddShatterDeath

    public static void AddCheckpointTake()
    {
        if (CountedCheck("CheckpointTake", 50))
        {
            RegisterAchievement(11);
        } // End of if
    } // End of AddCheckpointTake

    public static void AddAspectTake()
    {
        if (CountedCheck("AspectTake", 100))
        {
            RegisterAchievement(12);
        } // End of if
    } // End of AddAspectTake

    public static void AddWebBurn()
    {
        if (CountedCheck("WebBurn", 30))
        {
            RegisterAchievement(13);
        } // End of if
    } // End of AddWebBurn

    public static void AddRockCrush()
    {
        if (CountedCheck("RockCrush", 30))
        {
            RegisterAchievement(14);
        } // End of if
    } // End of AddRockCrush

    public static void AddShlubbFreeze()
    {
        if (CountedCheck("ShlubbFreeze", 60))
        {
            RegisterAchievement(15);
        } // End of if
    } // End of AddShlubbFreeze

    /// <summary>
    /// Adds one to a persistent counter and returns true once it reaches limit. It is clamped at
    /// limit, so every later call also returns true. Limit 30, stored 29: becomes 30, true. Next
    /// call stays 30, true. Lite levels count nothing.
    /// </summary>
    private static bool CountedCheck(string check, int limit)
    {
        if(Application.loadedLevelName.Contains("lite"))
        {
            return false;
        } // End of if
        
        if (!PlayerPrefs.HasKey(check))
            PlayerPrefs.SetInt(check, 0);

        PlayerPrefs.SetInt(check, PlayerPrefs.GetInt(check) + 1);

        if (PlayerPrefs.GetInt(check) >= limit)
        {
            PlayerPrefs.SetInt(check, limit);
            return true;
        } // End of if

        return false;
    } // End of CountedCheck

    

    /// <summary>
    /// Maps local achievement numbers 1–15 to OpenFeint IDs, and anything else to 0. The IDs are
    /// not in order, so keep each case with its number.
    /// </summary>
    public static int GetAchievementID(int i)
    {
        switch (i)
        {
            case 1:
                return 937752;
            case 2:
                return 937762;
            case 3:
                return 937772;
            case 4:
                return 937782;
            case 5:
                return 937792;
            case 6:
                return 937802;
            case 7:
                return 937812;
            case 8:
                return 937822;
            case 9:
                return 937882;
            case 10:
                return 937872;
            case 11:
                return 937862;
            case 12:
                return 937402;
            case 13:
                return 937832;
            case 14:
                return 937852;
            case 15:
                return 937842;
        } // End of switch

        return 0;
    } // End of GetAchievementID
} // End of AchievementSystem
