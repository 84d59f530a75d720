/*
 * Opens the map with saved gold, hearts and the time of the last heart, then reads the head bar
 * through Report.Head. That report is one line: gold, heart count, and a countdown, full or
 * unlimited state. The tests check that hearts refill while the player is away, are re-read after
 * the application resumes, and are hidden under unlimited lives. They also cover the bar's
 * buttons: shop, get-more, special offer, clear data and the message panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Example;

namespace Tests
{
	public class HeadBarTests : World
	{
		Transform Head { get { return map.head.transform.FindChild("Scaler").FindChild("Head"); } }

		/// <summary>
		/// Stores the heart count and a HeartTime the given number of seconds in the past, in Unix
		/// seconds.
		/// </summary>
		void SaveHearts(int hearts, int secondsSinceLastOne)
		{
			PlayerPrefs.SetInt("Heart", hearts);
			PlayerPrefs.SetString("HeartTime", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - secondsSinceLastOne).ToString());
		}

		[Fact]
		public void HeadBarShowsGoldAndHeartsAndOpensShopAndGetMore()
		{
			PlayerPrefs.SetInt("PlayerGold", 250);
			SaveHearts(3, 1734);
			OpenMap(0.1f);
			// Two readings are allowed because a second boundary may pass between saving the time
			// and reading the bar.
			Assert.Matches(@"^gold 250, hearts 3/5, next heart in 1:0[45]$", Report.Head(map));
			Assert.Equal("heart_empty", Build.Find(Head, "Heart/hearts/Image3").GetComponent<Image>().sprite.name);
			Engine.RunSeconds(1);
			// One more second moves the countdown on by one tick.
			Assert.Matches(@"^gold 250, hearts 3/5, next heart in 1:0[34]$", Report.Head(map));

			Build.Click(Head.FindChild("Golds").gameObject);
			Build.Click(Head.FindChild("Heart").gameObject);
			Engine.RunFrames(1);
			Assert.NotNull(GameObject.Find("Shop(Clone)"));
			Assert.NotNull(GameObject.Find("GetMore(Clone)"));
			NoErrors();
		}

		[Fact]
		public void HeartsComeBackWhileAwayUpToFull()
		{
			// Being away 2 × 1800 + 10 s brings back both missing hearts, and the count stops at
			// the full 5/5 rather than going over.
			SaveHearts(3, 2 * 1800 + 10);
			OpenMap(0.1f);
			Assert.Equal("gold 0, hearts 5/5, full", Report.Head(map));
			Assert.True(Build.Find(Head, "Heart/Heart_Full").gameObject.activeSelf);
			// Back from the background, the bar reads the saved hearts again.
			SaveHearts(4, 0);
			// A pause followed by a resume makes the bar read the save again, picking up the four
			// hearts written just before.
			Engine.ApplicationPause(true);
			Engine.ApplicationPause(false);
			Assert.StartsWith("gold 0, hearts 4/5, next heart in", Report.Head(map));
		}

		[Fact]
		public void UnlimitedLivesHideTheHeartsAndBlockGetMore()
		{
			SaveHearts(2, 0);
			// Given 2 × 3600 s, the bar shows 2h 0m, or 1h 59m once a moment has passed.
			M_GameData.SetUnlimitedLivesTimeStamp(2 * 3600);
			OpenMap(0.1f);
			Assert.Matches("^gold 0, unlimited lives: (2h 0m|1h 59m)$", Report.Head(map));
			Build.Click(Head.FindChild("Heart").gameObject);
			Engine.RunFrames(1);
			// While lives are unlimited, tapping the hearts opens no GetMore popup.
			Assert.Null(GameObject.Find("GetMore(Clone)"));
			NoErrors();
		}

		[Fact]
		public void SpecialOfferButtonShowsOnlyWithTheCheapOffer()
		{
			OpenMap(0.1f);
			GameObject button = map.head.transform.FindChild("Scaler").FindChild("SpecialOfferButton").gameObject;
			Assert.False(button.activeSelf);
			PlayerPrefs.SetInt("HasCheapOffer", 1);
			// The button follows HasCheapOffer only when RefreshSpecialOffer is called.
			map.head.RefreshSpecialOffer();
			Assert.True(button.activeSelf);
			Build.Click(button);
			Engine.RunFrames(1);
			Assert.NotNull(GameObject.Find("SpecialOffer(Clone)"));
		}

		[Fact]
		public void ClearDataWipesTheSaveAndReloadsTheMap()
		{
			M_Functions.IsTestMod = true;
			PlayerPrefs.SetInt("LastLevel", 9);
			OpenMap(0.1f);
			var first = map;
			// With IsTestMod set, the ClearData button is shown.
			Assert.True(Build.Get<GameObject>(map.head, "Button_ClearData").activeSelf);
			map.head.ClearData();
			Engine.RunFrames(1);
			// A new map instance means the scene was loaded again, and the wiped save starts back
			// at level 1.
			Assert.NotSame(first, map);
			Assert.Equal(1, M_GameData.getLastLevel());
			NoErrors();
		}

		[Fact]
		public void MessageButtonOpensAndClosesThePanel()
		{
			OpenMap(0.1f);
			GameObject panels = Build.Find(map.head.transform, "Scaler/Message/Panels").gameObject;
			map.head.onBtnMsg();
			Assert.True(panels.activeSelf);
			Assert.Equal("MESSAGE", panels.transform.FindChild("Title").GetComponent<Text>().text);
			Assert.Equal(M_Functions.Text_ConnectFacebook, Build.Find(panels.transform, "Panel_Message/LockedButton/Text_Locked").GetComponent<Text>().text);
			// A second press closes the panel; after 0.5 s both the panel and its curtain are
			// hidden, and a third press opens it again.
			map.head.onBtnMsg();
			Engine.RunSeconds(0.5f);
			Assert.False(panels.activeSelf);
			Assert.False(Build.Find(map.head.transform, "Scaler/Message/Curtain").gameObject.activeSelf);
			map.head.onBtnMsg();
			Assert.True(panels.activeSelf);
			NoErrors();
		}
	}
}
