/*
 * Turns what the map screen shows into plain text: each level's state, each clip's level range,
 * where the player and truck stand, the head bar's gold and hearts, the gold pack timer, and the
 * popup and loading texts. Clips gets the map's three clips and Buttons gets each clip's level
 * buttons, and most other readers build on these two. Every call reads the live scene objects, so
 * a result describes the screen as it is at that moment.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Reads what the screen shows, in plain words.
	/// </summary>
	public static class Report
	{
		public static List<MapClip> Clips(MapScene map)
		{
			var lists = Build.Get<Dictionary<int, RectTransform>>(map.clips, "m_mapClipLists");
			// Only keys 0, 1 and 2 are read, so a list missing any of them throws
			// KeyNotFoundException.
			return Enumerable.Range(0, 3).Select(i => lists[i].GetComponent<MapClip>()).ToList();
		}

		public static List<LevelButton> Buttons(MapClip clip)
		{
			return Build.Get<Transform[]>(clip, "Level_Trans").Select(t => t.GetComponent<LevelButton>()).ToList();
		}

		public static int LevelOf(LevelButton b) { return Build.Get<int>(b, "level"); }

		// Locked, current, or the stars earned.
		public static string State(LevelButton b)
		{
			// The lock is checked first, so a locked button is never reported as current.
			if (Build.Get<Image>(b, "Image_LevelLock").enabled) return "locked";
			if (Build.Get<Image>(b, "Image_LevelButton").sprite.name == "level_current") return "current";
			int stars = Build.Get<Image[]>(b, "Image_Stars").Count(i => i.enabled && i.sprite != null && i.sprite.name == "star_on");
			// With two of three stars lit, this gives "**-".
			return new string('*', stars) + new string('-', 3 - stars);
		}

		public static string Levels(MapScene map)
		{
			var lines = new List<string>();
			foreach (var clip in Clips(map))
				lines.Add("   " + string.Join("   ", Buttons(clip).Select(b => "level " + LevelOf(b) + ": " + State(b))));
			// The last clip's line is printed first, so the top line of the text is the top clip.
			lines.Reverse();
			return string.Join("\n", lines);
		}

		public static string Sections(MapScene map)
		{
			// A clip whose levels are 4, 5 and 6 gives "4-6"; a clip with no buttons makes Min
			// throw.
			return string.Join(" | ", Clips(map).Select(c => { var l = Buttons(c).Select(LevelOf).ToList(); return l.Min() + "-" + l.Max(); }));
		}

		public static LevelButton Button(MapScene map, int level)
		{
			// Returns null when no button has that level; if several match, the first one found is
			// returned.
			return Clips(map).SelectMany(Buttons).FirstOrDefault(b => LevelOf(b) == level);
		}

		public static string Player(MapScene map)
		{
			var button = map.player.parent.GetComponent<LevelButton>();
			// Prints "?" when the player's parent has no LevelButton.
			return "the player stands on level " + (button == null ? "?" : LevelOf(button).ToString());
		}

		public static string Truck(MapScene map)
		{
			if (!map.truck.gameObject.activeInHierarchy) return "no truck on screen";
			var button = map.truck.transform.parent.GetComponent<LevelButton>();
			// A null entry on track 0 means no animation is playing, which is reported as the gift
			// having been given.
			var clip = map.truck.rState.GetCurrent(0);
			return "the truck stands at level " + (button == null ? "?" : LevelOf(button).ToString()) + (clip == null ? ", its gift given" : ", playing " + clip);
		}

		public static string Head(MapScene map)
		{
			Transform head = map.head.transform.FindChild("Scaler").FindChild("Head");
			string gold = Build.Find(head, "Golds/Gold_Text").GetComponent<Text>().text;
			Transform heart = head.FindChild("Heart");
			string timer = Build.Find(heart, "timer/Heart_Text").GetComponent<Text>().text;
			// When the hearts row is hidden, lives are unlimited and the timer text shows the time
			// left.
			if (!heart.FindChild("hearts").gameObject.activeSelf) return "gold " + gold + ", unlimited lives: " + timer;
			int full = 0;
			for (int i = 0; i < 5; i++)
				if (Build.Find(heart, "hearts/Image" + i).GetComponent<Image>().sprite.name == "heart_full") full++;
			// The heart timer is active only while a heart is still refilling.
			bool counting = heart.FindChild("timer").gameObject.activeSelf;
			return "gold " + gold + ", hearts " + full + "/5" + (counting ? ", next heart in " + timer : ", full");
		}

		public static string GoldPack(MapScene map)
		{
			if (!map.goldPack.gameObject.activeInHierarchy) return "no gold pack";
			return "gold pack: " + map.goldPack.transform.FindChild("Timer").GetComponent<TextMesh>().text;
		}

		public static PopupManager OpenPopup()
		{
			var go = GameObject.Find("PopupCanvas(Clone)");
			return go == null ? null : go.GetComponent<PopupManager>();
		}

		// The level the open level popup shows ("Level 3"), from its Text_Level.
		public static string PopupLevel()
		{
			// The popup must be open, because a null OpenPopup result throws here.
			return Build.Find(OpenPopup().transform, "Scaler/Text_Level").GetComponent<Text>().text;
		}

		public static string LoadingText()
		{
			var go = GameObject.Find("LoadingCanvas(Clone)");
			// Returns an empty string when no loading overlay exists.
			return go == null ? "" : Build.Find(go.transform, "Scaler/Text_Loading").GetComponent<Text>().text;
		}
	}
}
