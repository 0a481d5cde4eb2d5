/*
 * Stores the first-launch flag as 0 or 1 and the high score as integers in PlayerPrefs; when unset
 * they read as false and 0.
 */
using UnityEngine;

public class PersistentData
{
    public static bool firstLaunchDone
    {
        set { PlayerPrefs.SetInt(firstLaunchKey, value ? 1 : 0); }
        get { return PlayerPrefs.GetInt(firstLaunchKey, 0) == 1; }
    }

	public static int highscore
	{
		set
		{
			PlayerPrefs.SetInt(highscoreKey, value);
		}
		get 
		{
			return PlayerPrefs.GetInt(highscoreKey, 0);
		}
	}

    static string firstLaunchKey   = "firstLaunchDone";
    static string highscoreKey   = "highscore";
}
