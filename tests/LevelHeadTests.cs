/*
 * Drives the level head bar: goal conditions, the step counter, the score bar with its stars, and
 * the queries the board makes about goals. The goal indexes passed to addOwnCount and Condition
 * start at 1. They map onto the three goals the level opens with: 15 × need2, 20 × need3 and 25 ×
 * need4. Meeting every goal raises LastLevel at once, but the victory popup waits for the skill
 * man's entrance.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Example;

namespace Tests
{
	public class LevelHeadTests : World
	{
		Transform Head { get { return level.head.transform.FindChild("Scaler").FindChild("Head"); } }
		/// <summary>
		/// Condition children are named Condition1 to Condition3, matching the 1-based goal
		/// indexes.
		/// </summary>
		Transform Condition(int i) { return Build.Find(Head, "Conditions/Condition" + i); }
		string Need(int i) { return Condition(i).FindChild("NeedCount").GetComponent<Text>().text; }
		/// <summary>
		/// True when the condition's Full image is enabled, which the tests read as a met goal.
		/// </summary>
		bool Full(int i) { return Condition(i).FindChild("Full").GetComponent<Image>().enabled; }
		float Bar { get { return Build.Find(Head, "ProgressBar/Bar_Gray").GetComponent<Image>().fillAmount; } }

		[Fact]
		public void MeetingAllGoalsWinsTheNewestLevel()
		{
			PlayerPrefs.SetInt("LastLevel", 5);
			M_GameData.setMapLevel(5);
			OpenLevel();
			Assert.Equal("20", level.StepText);
			Assert.Equal("15 x need2, 20 x need3, 25 x need4", level.Goals());

			level.head.addOwnCount(2, 5);
			// Condition 2 needs 20, so after 5 it shows the 15 still needed, and its NeedItem
			// plays Punch2.
			Assert.Equal("15", Need(2));
			Assert.Equal("Punch2", Condition(2).FindChild("NeedItem").GetComponent<Animation>().playing);
			level.head.addOwnCount(1, 15);
			Assert.True(Full(1));
			Assert.False(Full(2));
			// With goal 1 met the drop rates read 1, 2, 2; at victory all three fall back to 1.
			Assert.Equal(new float[] { 1, 2, 2 }, level.level.m_DropRates);
			Engine.RunFrames(1);
			Assert.NotNull(GameObject.Find("MultyExplosionEffect(Clone)"));

			level.head.addOwnCount(2, 15);
			level.head.addOwnCount(3, 25);
			// Winning on the newest level, 5, raises LastLevel to 6 and flags a newly opened
			// level.
			Assert.Equal(6, M_GameData.getLastLevel());
			Assert.True(M_GameData.getIsOpenNewLevel());
			Assert.Null(GameObject.Find("PopupVictory(Clone)"));
			// The skill man stays frozen until his entrance 3.2 s after the level set him up.
			Engine.RunSeconds(4);
			Assert.NotNull(GameObject.Find("PopupVictory(Clone)"));
			Assert.True(M_GamePlay.Instance.isHarvest);
			Assert.Equal(new float[] { 1, 1, 1 }, level.level.m_DropRates);
			NoErrors();
		}

		[Fact]
		public void FiveStepsLeftShowTheJokerOnceOutsideTheHarvest()
		{
			OpenLevel();
			GameObject joker = Head.FindChild("Joker").gameObject;
			level.head.changeStep(5);
			// Five steps show the joker playing 5moves, and it is hidden again about a second
			// later.
			Assert.True(joker.activeSelf);
			Assert.Equal("5moves", joker.GetComponent<SkeletonAnimation>().state.GetCurrent(0).ToString());
			Engine.RunSeconds(1.1f);
			Assert.False(joker.activeSelf);
			level.head.changeStep(-3);
			// Passing −3 shows 0.
			Assert.Equal("0", level.StepText);
			M_GamePlay.Instance.isHarvest = true;
			level.head.changeStep(5);
			// During the harvest, the same five steps leave the joker hidden.
			Assert.False(joker.activeSelf);
			NoErrors();
		}

		[Fact]
		public void ScoreRollsTheBarAndLightsStarsKeepingTheBest()
		{
			M_GameData.setMapLevel(3);
			OpenLevel();
			level.head.showScore(1500);
			Engine.RunSeconds(0.6f);
			// 1500 fills half the bar and lights one star, which is saved for map level 3.
			Assert.Equal(0.5f, Bar, 2);
			Assert.Equal(1, level.Stars());
			Assert.Equal(1, M_GameData.getLevelStar(3));

			M_GameData.setLevelStar(3, 3);
			level.head.showScore(2000);
			Engine.RunSeconds(0.6f);
			Assert.Equal(2, level.Stars());
			// 2000 shows two stars, but the saved best of 3 is kept.
			Assert.Equal(3, M_GameData.getLevelStar(3));
			level.head.showScore(9000);
			Engine.RunSeconds(0.6f);
			// 9000 stops the bar at 0.96 with three stars.
			Assert.Equal(0.96f, Bar, 2);
			Assert.Equal(3, level.Stars());

			M_GamePlay.Instance.StartPopupVictory();
			Engine.RunFrames(1);
			level.head.showScore(1);
			Engine.RunSeconds(0.6f);
			// Once the victory popup has started, later scores leave the bar where it was.
			Assert.Equal(0.96f, Bar, 2);
			NoErrors();
		}

		[Fact]
		public void ChallengeModeLightsOneStarAnUpdate()
		{
			M_GameData.isChallengeMod = true;
			OpenLevel();
			level.head.showScore(3000);
			Engine.RunSeconds(0.3f);
			// In challenge mode each call lights one more star, so the same score of 3000 gives
			// one star, then two.
			Assert.Equal(1, level.Stars());
			level.head.showScore(3000);
			Engine.RunSeconds(0.3f);
			Assert.Equal(2, level.Stars());
		}

		[Fact]
		public void GoalsAnswerTheBoardsQuestions()
		{
			OpenLevel();
			level.head.addOwnCount(1, 3);
			level.head.addOwnCount(2, 10);
			level.head.addOwnCount(3, 5);
			// Own counts are 3/15, 10/20 and 5/25, so goal 2 stands at 10/20 = 0.5, and goal 1 is
			// expected back.
			Assert.Equal(1, level.head.FindLeakCollection());
			Assert.Equal(0.5f, level.head.CollectRate(2), 3);
			level.level.m_Collections[0] = Collections.Specail_B;
			// With the first collection set to Specail_B and true passed, the answer becomes goal
			// 3, the other goal at 0.2.
			Assert.Equal(3, level.head.FindLeakCollection(true));
			M_Functions.LevelTarget target = level.head.GetLevelTarget(3);
			Assert.Equal(25, target.NeedCount);
			Assert.Equal(5, target.OwnCount);
			Assert.Equal("need4", target.m_TargetSprite.name);
		}
	}
}
