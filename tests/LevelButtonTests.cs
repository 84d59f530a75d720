/*
 * Clicks map level buttons and checks which level popup opens, through Report.OpenPopup and
 * Report.PopupLevel. Only reached levels open, and a repeat tap within 0.2 s is dropped. The guide
 * hand leaves after the first open. Test mode adds buttons for level 0 and for a screenshot run.
 */
using UnityEngine;
using Xunit;
using Example;

namespace Tests
{
	public class LevelButtonTests : World
	{
		[Fact]
		public void CurrentLevelOpensItsPopupAndLockedOneNothing()
		{
			OpenMap();
			Assert.NotNull(GameObject.Find("GuideHand(Clone)"));
			// This button opens no popup.
			Report.Button(map, 2).LevelButtonClick();
			Engine.RunSeconds(0.3f);
			Assert.Null(Report.OpenPopup());

			Report.Button(map, 1).LevelButtonClick();
			Engine.RunFrames(1);
			Assert.Equal("Level 1", Report.PopupLevel());
			// Opening level 1 plays XH2_TC on the guide hand, which is gone a second later.
			Assert.Equal("XH2_TC", GameObject.Find("GuideHand(Clone)").GetComponent<SkeletonAnimation>().state.GetCurrent(0).ToString());
			Engine.RunSeconds(1);
			Assert.Null(GameObject.Find("GuideHand(Clone)"));

			// A second tap within 0.2 s is ignored.
			Object.Destroy(Report.OpenPopup().gameObject);
			// This tap comes over a second after the last one and opens the popup again; the one
			// two frames later is dropped.
			Report.Button(map, 1).LevelButtonClick();
			Engine.RunFrames(1);
			Object.Destroy(Report.OpenPopup().gameObject);
			Engine.RunFrames(1);
			Report.Button(map, 1).LevelButtonClick();
			Engine.RunFrames(1);
			Assert.Null(Report.OpenPopup());
			NoErrors();
		}

		[Fact]
		public void OldLevelButtonsOpenOnlyReachedLevels()
		{
			PlayerPrefs.SetInt("LastLevel", 3);
			OpenMap();
			var btn = new GameObject("Btn").AddComponent<Map_BtnLevel>();
			btn.rwIndex = 3;
			// rwIndex counts from 0, so index 2 is level 3, the last reached; index 3 would be
			// level 4, which opens nothing.
			map.main.onBtnLevel(btn.gameObject, null);
			Engine.RunFrames(1);
			Assert.Null(Report.OpenPopup());
			btn.rwIndex = 2;
			map.main.onBtnLevel(btn.gameObject, null);
			Engine.RunFrames(1);
			Assert.Equal("Level 3", Report.PopupLevel());
			NoErrors();
		}

		[Fact]
		public void TestModeButtonsOpenLevelZeroAndTakeAScreenShotOfLevelOne()
		{
			M_Functions.IsTestMod = true;
			OpenMap();
			Assert.Equal("***".Length, Report.State(Report.Button(map, 9)).Length);
			Build.Click(Build.Get<GameObject>(map.main, "TestLevel"));
			Engine.RunFrames(1);
			Assert.Equal("Level 0", Report.PopupLevel());
			Build.Click(Build.Get<GameObject>(map.main, "ScreenShot"));
			Engine.RunFrames(1);
			Assert.True(M_Functions.IsScreenshotMod);
			// The screenshot button sets screenshot mode, loads scene index 2 and sets the map
			// level to 1.
			Assert.Equal(2, Application.loadedLevel);
			Assert.Equal(1, M_GameData.getMapLevel());
			NoErrors();
		}
	}
}
