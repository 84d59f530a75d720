/*
 * Saves progress, gold, tools, settings, hearts, unlimited lives and the gold pack in PlayerPrefs,
 * and keeps static flags that last across scenes. Now parses M_Functions.GetTimeStamp as seconds.
 * Long values go through GetLong and SetLong as strings, and booleans are stored as ints. Hearts
 * refill lazily: UpdateHeart adds the time passed into the saved count, and getTimer reads the
 * same HeartTime anchor. The gold pack's hour starts on the first read of its time left.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The player's saved data, kept in PlayerPrefs, and a few flags that live across scenes. Levels
/// start at 1; saved times are Unix seconds.
/// </summary>
public static class M_GameData
{
	public static bool isChallengeMod = false;
	public static bool isModGrow = false;

	public const int MaxHeart = 5;
	/// <summary>
	/// One heart returns every 1800 seconds, and a gold pack lasts 3600 seconds.
	/// </summary>
	public const int HeartTime = 1800;
	public const int GoldPackTime = 3600;

	static long Now()
	{
		// Throws FormatException if the time stamp is not an integer string.
		return long.Parse(M_Functions.GetTimeStamp());
	}

	static long GetLong(string key, long defaultValue)
	{
		long value;
		// A missing or unreadable value gives defaultValue.
		return long.TryParse(PlayerPrefs.GetString(key, ""), out value) ? value : defaultValue;
	}

	static void SetLong(string key, long value)
	{
		// PlayerPrefs has no long setter, so the value is saved as text.
		PlayerPrefs.SetString(key, value.ToString());
	}

	static bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue.BoolToInt()).IntToBool();
	}

	static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value.BoolToInt());
	}

	#region 关卡进度
	public static int getLastLevel()
	{
		// Defaults to 1, so level 1 is open on a new save.
		return PlayerPrefs.GetInt("LastLevel", 1);
	}
	public static void setLastLevel(int level)
	{
		PlayerPrefs.SetInt("LastLevel", level);
	}

	public static int getLevelStar(int level)
	{
		return PlayerPrefs.GetInt("LevelStar_" + level, 0);
	}
	public static void setLevelStar(int level, int stars)
	{
		PlayerPrefs.SetInt("LevelStar_" + level, stars);
	}

	public static int getMapLevel()
	{
		return PlayerPrefs.GetInt("MapLevel", 1);
	}
	public static void setMapLevel(int level)
	{
		PlayerPrefs.SetInt("MapLevel", level);
	}

	public static int getMapIndex()
	{
		return PlayerPrefs.GetInt("MapIndex", 1);
	}

	public static int getPreLevelInMap(int mapIndex)
	{
		return PlayerPrefs.GetInt("PreLevelInMap_" + mapIndex, 0);
	}

	public static bool getIsOpenNewLevel()
	{
		return GetBool("OpenNewLevel", false);
	}
	public static void setIsOpenNewLevel(bool value)
	{
		SetBool("OpenNewLevel", value);
	}

	public static bool getTurnNextLevel()
	{
		return GetBool("TurnNextLevel", false);
	}
	public static void setTurnNextLevel(bool value)
	{
		SetBool("TurnNextLevel", value);
	}

	/// <summary>
	/// The level numbers of one map, 30 a map.
	/// </summary>
	public static ArrayList ReadMapLevels(M_FightMaps map)
	{
		ArrayList levels = new ArrayList();
		for (int i = 1; i <= 30; i++)
		{
			// For map 2, i = 1 gives 31, so the map covers levels 31 to 60.
			levels.Add(((int)map - 1) * 30 + i);
		}
		return levels;
	}

	public static void CheckPreitem()
	{
		PlayerPrefs.DeleteKey("PreItem");
	}
	#endregion

	#region 金币与道具
	public static int GetPlayerGold()
	{
		return PlayerPrefs.GetInt("PlayerGold", 0);
	}
	public static void AddPlayerGold(int gold)
	{
		PlayerPrefs.SetInt("PlayerGold", GetPlayerGold() + gold);
	}

	public static void AddTool(M_Tool_Type type, int count)
	{
		// The key uses the enum name, for example "Tool_Hammer".
		PlayerPrefs.SetInt("Tool_" + type, PlayerPrefs.GetInt("Tool_" + type, 0) + count);
	}
	#endregion

	#region 设置
	public static bool GetIsPlayAds()
	{
		// Ads are on until they are switched off.
		return GetBool("PlayAds", true);
	}
	public static void SetIsPlayAds(bool value)
	{
		SetBool("PlayAds", value);
	}

	public static bool getIsAudioOpen()
	{
		return GetBool("AudioOpen", true);
	}
	public static bool getIsMusicOpen()
	{
		return GetBool("MusicOpen", true);
	}

	public static int GetLoadingIndex()
	{
		return PlayerPrefs.GetInt("LoadingIndex", 100);
	}
	public static void SetLoadingIndex(int index)
	{
		PlayerPrefs.SetInt("LoadingIndex", index);
	}

	public static bool rwHasCheapOffer { get { return GetBool("HasCheapOffer", false); } }

	/// <summary>
	/// True once a calendar day.
	/// </summary>
	public static bool CheckFreeTurnReward()
	{
		// The day is taken in local time and compared as a "yyyy-MM-dd" string.
		string today = DateTimeOffset.FromUnixTimeSeconds(Now()).ToLocalTime().ToString("yyyy-MM-dd");
		if (PlayerPrefs.GetString("FreeTurnDay", "") == today)
		{
			return false;
		}
		// Saving today before returning true makes every later call on the same day return false.
		PlayerPrefs.SetString("FreeTurnDay", today);
		return true;
	}

	/// <summary>
	/// True once after the flag was saved.
	/// </summary>
	public static bool GetIsReadyToShowFabulous()
	{
		bool ready = GetBool("ReadyToShowFabulous", false);
		// The flag is cleared as it is read, so a second call returns false.
		SetBool("ReadyToShowFabulous", false);
		return ready;
	}
	#endregion

	#region 体力
	public static int getHeart()
	{
		return PlayerPrefs.GetInt("Heart", MaxHeart);
	}

	/// <summary>
	/// Adds the hearts that came back since the saved time, one every HeartTime seconds.
	/// </summary>
	public static void UpdateHeart()
	{
		int heart = getHeart();
		long now = Now();
		if (heart >= MaxHeart)
		{
			// While the hearts are full, the anchor follows the present, so refilling counts from
			// when a heart is spent.
			SetLong("HeartTime", now);
			return;
		}
		// With no saved time, since equals now and no hearts are earned.
		long since = GetLong("HeartTime", now);
		// With 3 hearts and 4000 seconds passed, 2 hearts are earned and the count reaches 5. With
		// 2000 seconds passed, 1 heart is earned.
		int earned = (int)((now - since) / HeartTime);
		heart = Math.Min(MaxHeart, heart + earned);
		PlayerPrefs.SetInt("Heart", heart);
		// While hearts are still short, the anchor moves forward only by whole heart periods.
		// After 2000 seconds it moves forward 1800, so the other 200 seconds still count toward
		// the next heart.
		SetLong("HeartTime", heart >= MaxHeart ? now : since + (long)earned * HeartTime);
	}

	/// <summary>
	/// Seconds to the next heart.
	/// </summary>
	public static float getTimer()
	{
		if (getHeart() >= MaxHeart)
		{
			return 0;
		}
		long since = GetLong("HeartTime", Now());
		// With 500 seconds since the anchor, this returns 1300. It stops at 0 if UpdateHeart has
		// not run in time.
		return Math.Max(0, HeartTime - (Now() - since));
	}

	public static void SetUnlimitedLivesTimeStamp(int seconds)
	{
		// Extends from the later of now and the current end. With 600 seconds left, adding 3600
		// sets the end to now plus 4200.
		SetLong("UnlimitedLivesEnd", Math.Max(Now(), GetLong("UnlimitedLivesEnd", 0)) + seconds);
	}

	public static int GetLifeUnlimitedTimeLeft()
	{
		// An unset end defaults to 0, which is in the past, so the time left is 0.
		return (int)Math.Max(0, GetLong("UnlimitedLivesEnd", 0) - Now());
	}

	public static bool IsLifeUnlimited()
	{
		return GetLifeUnlimitedTimeLeft() > 0;
	}

	/// <summary>
	/// "m:ss" under an hour, "Hh Mm" under a day, "Dd Hh" beyond.
	/// </summary>
	public static string GetLifeUnlimitedTime()
	{
		int left = GetLifeUnlimitedTimeLeft();
		if (left < 3600)
		{
			// 125 seconds shows as "2:05".
			return left / 60 + ":" + (left % 60).ToString("00");
		}
		if (left < 3600 * 24)
		{
			// 5400 seconds shows as "1h 30m".
			return left / 3600 + "h " + left % 3600 / 60 + "m";
		}
		// 90000 seconds shows as "1d 1h".
		return left / (3600 * 24) + "d " + left % (3600 * 24) / 3600 + "h";
	}
	#endregion

	#region 金币礼包
	public static bool GetIsGoldPackReady()
	{
		return GetBool("GoldPackReady", false);
	}
	public static int GetGoldPackLevel()
	{
		return PlayerPrefs.GetInt("GoldPackLevel", 0);
	}

	/// <summary>
	/// Seconds left of the pack's hour; the first call starts the hour.
	/// </summary>
	public static int GetGoldPackLeftTime()
	{
		string start = PlayerPrefs.GetString("GoldPackStartTime", "0");
		// "0" means the hour has not started, so now becomes the start time.
		if (start == "0")
		{
			start = M_Functions.GetTimeStamp();
			PlayerPrefs.SetString("GoldPackStartTime", start);
		}
		// Started 1000 seconds ago, 2600 seconds remain.
		return (int)Math.Max(0, GoldPackTime - (Now() - long.Parse(start)));
	}

	public static void GoldPackOut(bool timedOut)
	{
		SetBool("GoldPackReady", false);
		// Resetting the start to "0" makes the next GetGoldPackLeftTime call begin a new hour.
		PlayerPrefs.SetString("GoldPackStartTime", "0");
	}
	#endregion
}
