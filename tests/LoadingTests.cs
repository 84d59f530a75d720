/*
 * Tests of the loading transition between scenes, built on the shared World fixture. Three routes
 * are covered: pressing a level's play button on the map, starting a LoadingManager directly for
 * each loading source with its manager field wired by hand, and the closing half of the transition
 * inside a level. Each test advances the simulated engine by frames or seconds and then checks the
 * overlay animation, the loading text, the scene index, the game-data flags and the engine error
 * list. Assertions made before a wait check the in-between state, so the waits cannot be
 * reordered.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Example;

namespace Tests
{
	public class LoadingTests : World
	{
		[Fact]
		public void PlayFromTheMapFadesInLoadsTheLevelScene()
		{
			OpenMap();
			// Level 1's button opens its popup, and one frame lets the popup appear before its
			// play button is looked up.
			Report.Button(map, 1).LevelButtonClick();
			Engine.RunFrames(1);
			Build.Click(Build.Find(Report.OpenPopup().transform, "Scaler/Button_Play").gameObject);
			Engine.RunFrames(2);
			// Two frames after the play click the loading canvas exists, and track 0 of its
			// overlay must already be on the RC animation.
			var overlay = Build.Find(GameObject.Find("LoadingCanvas(Clone)").transform, "Scaler/Loading").GetComponent<SkeletonAnimation>();
			Assert.Equal("RC", overlay.state.GetCurrent(0).ToString());
			var texts = new List<string>();
			// This runs 43 single frames and records the text only when it changes, so the list
			// holds each step of the dot cycle once, ending back at the plain word.
			for (int i = 2; i < 45; i++)
			{
				Engine.RunFrames(1);
				if (texts.LastOrDefault() != Report.LoadingText()) texts.Add(Report.LoadingText());
			}
			Assert.Equal(new[] { "Loading", "Loading.", "Loading..", "Loading...", "Loading" }, texts);
			// While the overlay fades in, the map's GlobalScale is checked at about 0.7, to two
			// decimals.
			Assert.Equal(0.7f, map.main.transform.parent.FindChild("GlobalScale").localScale.x, 2);
			Assert.Contains("showAdNative", Aux_UnityAndroid.Calls);
			// The level is not built yet; World's SceneLoader assigns it only when scene 2 loads,
			// about two seconds later.
			Assert.Null(level);
			Engine.RunSeconds(2);
			Assert.NotNull(level);
			Assert.Equal(2, Application.loadedLevel);
			Assert.False(M_GameData.isChallengeMod);
			NoErrors();
		}

		/// <summary>
		/// Each row gives a loading source, the manager the LoadingManager hands off to, the flag
		/// passed to startLoading and the scene index expected afterwards (1 builds the map and 2
		/// builds the level in World's loader).
		/// </summary>
		[Theory]
		[InlineData(M_LoadingSence.LoadingFromVictory, typeof(PopupManager_Victory), true, 1)]
		[InlineData(M_LoadingSence.LoadingFromVictory_Replay, typeof(PopupManager_Victory), true, 2)]
		[InlineData(M_LoadingSence.LoadingFromVictory_Challenge, typeof(PopupManager_Victory_Challenge), false, 1)]
		[InlineData(M_LoadingSence.LoadingFromFail, typeof(PopupManager_Fail), true, 2)]
		[InlineData(M_LoadingSence.LoadingTitle, typeof(TilteManager), false, 1)]
		[InlineData(M_LoadingSence.LoadingExitLevel, typeof(ExitLevelManager), false, 1)]
		[InlineData(M_LoadingSence.LoadingChallenge, typeof(ChallengeManager), false, 2)]
		public void EachSourceLoadsThroughItsOwnManager(M_LoadingSence sence, System.Type manager, bool flag, int scene)
		{
			OpenMap(0.1f);
			MapScene before = map;
			// The canvas is instantiated on the map, outside the normal popup flow, so that the
			// test controls which manager is set.
			var loading = ((GameObject)Object.Instantiate(MapScene.LoadingCanvas(), Vector2.zero, Quaternion.identity)).GetComponent<LoadingManager>();
			Component m = new GameObject("Manager").AddComponent(manager);
			// This maps each manager type to the LoadingManager field that holds it, and Build.Set
			// stores the new component there. A type missing from the dictionary throws
			// KeyNotFoundException.
			string field = new Dictionary<System.Type, string>
			{
				{ typeof(PopupManager_Victory), "m_popupManager_Victory" },
				{ typeof(PopupManager_Victory_Challenge), "m_popupManager_Victory_Challenge" }, { typeof(PopupManager_Fail), "m_popupManager_Fail" },
				{ typeof(TilteManager), "m_titleManager" }, { typeof(ExitLevelManager), "m_exitLevelManager" }, { typeof(ChallengeManager), "m_challengeManager" },
			}[manager];
			Build.Set(loading, field, m);
			// The loading index 3 passed here is read back from M_GameData at the end of the test.
			loading.startLoading(sence, flag, 3);
			Engine.RunSeconds(3.5f);
			Assert.Equal(scene, Application.loadedLevel);
			// Scene 1 must have produced a new MapScene instance rather than the one captured
			// before, and scene 2 must have produced a level.
			Assert.True(scene == 2 ? level != null : map != before);
			// Only the challenge source turns challenge mode on; every other row leaves it off.
			Assert.Equal(sence == M_LoadingSence.LoadingChallenge, M_GameData.isChallengeMod);
			Assert.Equal(3, M_GameData.GetLoadingIndex());
			NoErrors();
		}

		[Fact]
		public void EndLoadingPlaysOutClearsThePoolAndLeaves()
		{
			OpenLevel();
			// An effect is spawned from the pool so that the test can check that leaving the level
			// removes it.
			PoolMaster.GetInstance().SpawnItem(PoolType.MultyExplosionEffect, Vector3.zero, Quaternion.identity);
			var loading = ((GameObject)Object.Instantiate(MapScene.LoadingCanvas(), Vector2.zero, Quaternion.identity)).GetComponent<LoadingManager>();
			loading.endLoading();
			Engine.RunFrames(1);
			Assert.Equal("TC", Build.Find(loading.transform, "Scaler/Loading").GetComponent<SkeletonAnimation>().state.GetCurrent(0).ToString());
			// During the play-out the level's parent is checked at about 0.75 scale, to one
			// decimal, and after 1.2 s it is back at 1.
			Assert.Equal(0.75f, level.level.transform.parent.localScale.x, 1);
			Engine.RunSeconds(1.2f);
			// Unity's overloaded == reports a destroyed object as null, which Assert.Null would
			// not see.
			Assert.True(loading == null);
			Assert.Null(GameObject.Find("MultyExplosionEffect(Clone)"));
			Assert.Equal(1f, level.level.transform.parent.localScale.x, 3);
			NoErrors();
		}
	}
}
