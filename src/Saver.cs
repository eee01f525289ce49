/*
 * Best score per level is kept in PlayerPrefs under "levelSet_levelID"; a missing key reads as -1
 * and means locked, a positive score means completed, anything else means playable.
 */
using UnityEngine;

[System.Serializable]
public class Saver : MonoBehaviour
{	
	public static LevelState isAvalableLevel(int levelSet, int levelID)
	{
		int levelScore = PlayerPrefs.GetInt(levelSet + "_" + levelID, -1);		
	
		// Исключение для первого левела в обычном харкодинг (обычный игра);
		if (levelSet == 0 && levelID == 0)
		{
			// Level 0 of set 0 is never locked.
			if (levelScore > 0)
				return LevelState.ALREADY_COMPLITED;
			else
				return LevelState.CAN_BE_PLAYED;
		}
				
		if (levelScore > 0)		
			return LevelState.ALREADY_COMPLITED;
		else if (levelScore == -1)
			return LevelState.NOT_AVALABLE;
		
		return LevelState.CAN_BE_PLAYED;
	}
	
	public static bool setScore(int levelSet, int levelID, int score)	
	{
		int levelScore = PlayerPrefs.GetInt(levelSet + "_" + levelID, -1);		
	
		// Only a higher score is written; the result reports whether it was, e.g. 0 over a stored
		// 0 returns false.
		if (score > levelScore)
		{
			PlayerPrefs.SetInt(levelSet + "_" + levelID, score);
		
			return true;
		}
		else
		{
			return false;
		}	
	}
	
	public static int getScore(int levelSet, int levelID)
	{
		return PlayerPrefs.GetInt(levelSet + "_" + levelID, -1);
	}
}
