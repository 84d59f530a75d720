/*
 * Holds the shared flag settings, text and animation-name constants, a goal record, and stateless
 * helpers for map indexes, timestamps, random numbers and bool-int conversion. The strings and
 * flags are plain public static fields rather than constants, so any code can reassign them at run
 * time.
 */
using System;
using UnityEngine;

/// <summary>
/// Constants and small helpers shared by the map and the levels.
/// </summary>
public static class M_Functions
{
	public static bool IsTestMod = false;
	public static bool IsScreenshotMod = false;
	public static bool isAdsSelfShow = false;

	public static string Event_Count_PlayGameAfterAdsSelf = "PlayGameAfterAdsSelf";
	public static string Success = "success";
	public static string Text_ConnectFacebook = "Connect to Facebook";

	public static string Loading_GuideText_0 = "Bless: the skill blesses pieces on the board.";
	public static string Loading_GuideText_1 = "Collect pieces to charge your college skill.";
	public static string Loading_GuideText_2 = "A full charge lets the skill be launched.";
	public static string Loading_GuideText_3 = "Four in a row make a striped piece.";
	public static string Loading_GuideText_4 = "Five in a row call the lightning.";
	public static string Loading_GuideText_5 = "Blessed pieces drop more often.";
	public static string Loading_GuideText_6 = "Tap the skill head to switch skills.";
	public static string Loading_GuideText_7 = "Goals that lag behind drop more often.";
	public static string Loading_GuideText_8 = "Special pieces count for the goals too.";
	public static string Loading_GuideText_9 = "Steps left at the end turn into points.";
	public static string Loading_GuideText_10 = "Bosses block some of your hits.";
	public static string Loading_GuideText_11 = "A cross of pieces clears a row and a column.";
	public static string Loading_GuideText_default = "Match three pieces of one colour.";

	public static class AniamtionAction
	{
		public static string lighting_5 = "shandian";
		public static string harvestLightning = "jiesuan_shandian";
	}

	/// <summary>
	/// One goal of a level as the board sees it.
	/// </summary>
	public class LevelTarget
	{
		public int NeedCount;
		public int OwnCount;
		public Sprite m_TargetSprite;
		/// <summary>
		/// Left unset, this is the all-zero quaternion rather than Quaternion.identity.
		/// </summary>
		public Quaternion ImageRotation;
	}

	// 每30关一张地图，从1开始
	public static int GetMapIndexFromLevel(int level)
	{
		// Integer division groups levels by thirty: level 30 gives 29/30+1 = 1, and level 31 gives
		// 30/30+1 = 2. Level 0 gives -1/30, which truncates to 0, so it also maps to 1.
		return (level - 1) / 30 + 1;
	}

	/// <summary>
	/// Unix seconds now, as a string.
	/// </summary>
	public static string GetTimeStamp()
	{
		// Counts whole seconds in UTC, dropping any fraction, so the value does not depend on the
		// device's time zone.
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
	}

	/// <summary>
	/// A random integer from 0 up to max, max left out.
	/// </summary>
	public static int RandomInt(this int max)
	{
		// The full name is needed because using System also brings System.Random into scope.
		return UnityEngine.Random.Range(0, max);
	}

	public static int BoolToInt(this bool b)
	{
		return b ? 1 : 0;
	}

	public static bool IntToBool(this int i)
	{
		// Any nonzero value, negatives included, reads as true, so IntToBool(BoolToInt(b)) returns
		// b.
		return i != 0;
	}
}
