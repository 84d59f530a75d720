/*
 * Runs the whole flow from the command line. Save writes the progress flags into PlayerPrefs
 * before scene 1 loads, the scene loader fills the map or level local as Engine loads scenes, and
 * Main steps through the map opening, scrolling, button taps, pressing Play and a scripted level,
 * printing numbered steps. Time moves only through Engine.RunSeconds and RunFrames, so each wait
 * decides what the next print can see. Main returns 1 early when no level popup opens or no level
 * scene loads; at the end it prints each error Engine collected, and any error makes the exit code
 * 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Does the engine's part: loads scene 1 with the saved progress given on the command line,
	/// runs frames, sends taps and drags, and prints what a player would see.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			Engine.Reset();
			Save(args);
			MapScene map = null;
			LevelScene level = null;
			// Scene 1 builds the map and any other number builds the level; each local stays null
			// until its load happens.
			Engine.SceneLoader = n => { if (n == 1) map = MapScene.Create(); else level = LevelScene.Create(); };
			Engine.LoadScene(1);

			Console.WriteLine("1. The map opens");
			bool openNew = M_GameData.getIsOpenNewLevel();
			if (openNew)
			{
				Engine.RunSeconds(1);
				Console.WriteLine("   a new level opens: the player walks to level " + M_GameData.getLastLevel());
				Engine.RunSeconds(3);
				Console.WriteLine("   " + Report.Player(map));
				Console.WriteLine("   " + Report.Truck(map));
				Engine.RunSeconds(8);
				Console.WriteLine("   open-new-level flag is now " + M_GameData.getIsOpenNewLevel());
				// Instantiate appends "(Clone)" to a clone's name, so only a live offer made from
				// the prefab matches.
				var offer = GameObject.Find("SpecialOffer(Clone)");
				if (offer != null)
				{
					Console.WriteLine("   the truck's special offer is " + (offer.transform.FindChild("Scaler").gameObject.activeInHierarchy ? "shown" : "hidden") + "; tapping its close");
					Build.Click(Build.Find(offer.transform, "Scaler/Button_Close").gameObject);
					Engine.RunSeconds(1);
					Console.WriteLine("   the special offer is " + (GameObject.Find("SpecialOffer(Clone)") == null ? "closed" : "still open"));
				}
				var popup = Report.OpenPopup();
				if (popup != null) Console.WriteLine("   the gift opened the level popup: " + Report.PopupLevel() + "; closing it");
				if (popup != null) UnityEngine.Object.Destroy(popup.gameObject);
			}
			Engine.RunSeconds(3);
			Console.WriteLine(Report.Levels(map));
			// Sections are 1000 units tall, so a content y of -2000 gives 2 sections below the
			// screen.
			int below = Mathf.RoundToInt(-map.content.anchoredPosition.y / 1000);
			if (below > 0)
			{
				// Levels below the screen are seen by scrolling down to the start and back.
				Build.Drag(map.scroll.gameObject, map.scroll, 1000 * below, 10 * below);
				Engine.RunSeconds(1.5f);
				Console.WriteLine("   scrolled down to the start:");
				Console.WriteLine(Report.Levels(map));
				// Back up by the same distance plus 50.
				Build.Drag(map.scroll.gameObject, map.scroll, -1000 * below - 50, 10 * below);
				Engine.RunSeconds(2);
			}
			Console.WriteLine("   " + Report.Player(map));
			Console.WriteLine("   " + Report.Head(map));
			Console.WriteLine("   " + Report.GoldPack(map));

			Console.WriteLine("2. The map is dragged up one section, then back");
			// A drag of -1100 is a little over one 1000-unit section.
			Build.Drag(map.scroll.gameObject, map.scroll, -1100);
			Engine.RunSeconds(2);
			Console.WriteLine("   after dragging up:   " + Report.Sections(map));
			Build.Drag(map.scroll.gameObject, map.scroll, 1000);
			Engine.RunSeconds(2);
			Console.WriteLine("   after dragging back: " + Report.Sections(map));

			Console.WriteLine("3. Level buttons are tapped");
			int last = M_GameData.getLastLevel();
			// The next level's button may not exist, hence the null-conditional call; the current
			// level's button is used directly.
			Report.Button(map, last + 1)?.LevelButtonClick();
			Engine.RunSeconds(0.5f);
			Console.WriteLine("   locked level " + (last + 1) + ": " + (Report.OpenPopup() == null ? "nothing opens" : "a popup opened"));
			Report.Button(map, last).LevelButtonClick();
			Engine.RunSeconds(0.5f);
			var levelPopup = Report.OpenPopup();
			Console.WriteLine("   current level " + last + ": " + (levelPopup == null ? "nothing opens" : "the level popup opens: " + Report.PopupLevel()));
			// Without the popup there is no Play button to press, so the run stops with exit code
			// 1.
			if (levelPopup == null) return 1;

			Console.WriteLine("4. Play is pressed");
			Build.Click(levelPopup.transform.FindChild("Scaler").FindChild("Button_Play").gameObject);
			Engine.RunSeconds(0.5f);
			Console.WriteLine("   the loading overlay shows \"" + Report.LoadingText() + "\"");
			Engine.RunSeconds(5);
			Console.WriteLine("   scene " + Application.loadedLevel + " is loaded: " + (level == null ? "no level" : "level " + M_GameData.getMapLevel()));
			if (level == null) return 1;
			// The goals are pushed in by hand, once the level scene exists.
			level.SetGoals();
			Engine.RunFrames(1);
			Console.WriteLine("   steps left: " + level.StepText);
			Console.WriteLine("   goals: " + level.Goals());

			Console.WriteLine("5. Two neighbouring cells are tapped");
			level.Tap(0, 0);
			level.Tap(1, 0);
			Engine.RunFrames(1);
			Console.WriteLine("   " + level.CellReport(0, 0) + " and " + level.CellReport(1, 0) + " swapped; steps left: " + level.StepText);

			Console.WriteLine("6. The level is played to its end, as the board would report it");
			// 2000 of 3000 is about 0.67, above the 0.3 and 0.6 thresholds from SetGoals and below
			// 0.9.
			level.head.showScore(2000);
			Engine.RunSeconds(1);
			Console.WriteLine("   score 2000 of 3000: " + level.Stars() + " stars lit, best saved " + M_GameData.getLevelStar(M_GameData.getMapLevel()));
			Engine.RunSeconds(3);
			// Ten matches the NeedCount of the first skill SetGoals passes.
			level.head.AddCollegeCollection(10);
			Engine.RunSeconds(1.5f);
			Console.WriteLine("   10 pieces collected for the skill: ready " + level.head.isSkillReady() + ", the skill man plays " + level.SkillManClip());
			level.level.isCollegeSkillLaunching = true;
			level.head.StartLaunchSkill();
			Engine.RunSeconds(1);
			Console.WriteLine("   skill launched: ready " + level.head.isSkillReady() + ", launching " + level.level.isCollegeSkillLaunching);
			// Kept so the victory line names the level just played, whatever the saved map level
			// reads afterwards.
			int won = M_GameData.getMapLevel();
			// 15, 20 and 25, the counts SetGoals asked for.
			for (int i = 1; i <= 3; i++) level.head.addOwnCount(i, 10 + 5 * i);
			Console.WriteLine("   all goals collected: " + level.Goals() + "; last level now " + M_GameData.getLastLevel() + (M_GameData.getIsOpenNewLevel() ? ", level " + M_GameData.getLastLevel() + " to open on the map" : ""));
			Engine.RunSeconds(1.5f);
			Console.WriteLine("   harvest over: " + (GameObject.Find("PopupVictory(Clone)") != null ? "the victory popup for level " + won + " is open" : "no victory popup"));

			foreach (var e in Engine.Errors) Console.WriteLine("error: " + e);
			return Engine.Errors.Count == 0 ? 0 : 1;
		}

		// Writes the progress given on the command line, as a saved game holds it.
		static void Save(string[] args)
		{
			// Each flag takes the next argument as its value, or an empty string when it comes
			// last, which int.Parse rejects with a FormatException.
			for (int i = 0; i < args.Length; i++)
			{
				string value = i + 1 < args.Length ? args[i + 1] : "";
				switch (args[i])
				{
					case "--last-level": PlayerPrefs.SetInt("LastLevel", int.Parse(value)); break;
					case "--gold": PlayerPrefs.SetInt("PlayerGold", int.Parse(value)); break;
					case "--hearts":
						PlayerPrefs.SetInt("Heart", int.Parse(value));
						PlayerPrefs.SetString("HeartTime", M_Functions.GetTimeStamp());
						break;
					case "--stars":
						string[] stars = value.Split(',');
						// "--stars 3,2,1" saves 3 stars for level 1, 2 for level 2 and 1 for level
						// 3.
						for (int k = 0; k < stars.Length; k++) M_GameData.setLevelStar(k + 1, int.Parse(stars[k]));
						break;
				}
			}
			// Checked after the loop, so it adds one to the last level M_GameData reports once
			// every flag is written, whatever the argument order; --last-level 4 --open-new saves
			// 5.
			if (args.Contains("--open-new"))
			{
				// Just after winning the newest level: the next one is saved as reached but not opened yet.
				PlayerPrefs.SetInt("LastLevel", M_GameData.getLastLevel() + 1);
				M_GameData.setIsOpenNewLevel(true);
			}
		}
	}
}
