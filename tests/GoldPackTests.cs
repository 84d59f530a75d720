/*
 * Sets up the gold pack save (ready flag, level and a Unix-seconds start time), then opens the
 * map. It checks the countdown, the payout once the player has reached the pack's level, and the
 * expiry after an hour. A second class buys gold, once through a fly-in and once through the
 * special offer popup, and checks the resulting balance.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Example;

namespace Tests
{
	public class GoldPackTests : World
	{
		/// <summary>
		/// Unix time the given number of seconds before now, as the string the start-time key
		/// stores.
		/// </summary>
		static string Ago(int seconds) { return (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - seconds).ToString(); }

		void SavePack(int level, int startedAgo)
		{
			PlayerPrefs.SetInt("GoldPackReady", 1);
			PlayerPrefs.SetInt("GoldPackLevel", level);
			PlayerPrefs.SetString("GoldPackStartTime", Ago(startedAgo));
		}

		[Fact]
		public void ReadyPackCountsDownItsHour()
		{
			SavePack(3, 100);
			OpenMap(0.5f);
			// 3600 − 100 = 3500 s reads 58:20, but the half second spent opening the map may
			// already show 58:19.
			Assert.Matches("^gold pack: 58:(20|19)$", Report.GoldPack(map));
			Assert.Equal(3, Report.LevelOf(map.goldPack.transform.parent.GetComponent<LevelButton>()));
			// Moving the saved start one second earlier shows on the next frame, so the countdown
			// follows the saved time.
			PlayerPrefs.SetString("GoldPackStartTime", Ago(101));
			Engine.RunFrames(1);
			Assert.Matches("^gold pack: 58:(19|18)$", Report.GoldPack(map));
			NoErrors();
		}

		[Fact]
		public void ReachedPackFliesItsCoinsIntoGold()
		{
			PlayerPrefs.SetInt("LastLevel", 5);
			PlayerPrefs.SetInt("PlayerGold", 10);
			SavePack(5, 100);
			OpenMap(6);
			// The payout is read from the one bonus report logged for the gold pack; its third
			// space-separated field is the amount.
			string bonus = Aux_UnityAndroid.Calls.Single(c => c.StartsWith("bonus " + Aux_UnityAndroid.BonusID_Gold_GoldPack));
			int paid = int.Parse(bonus.Split(' ')[2]);
			// The payout varies between runs, but always lies from 30 to 48 and is even.
			Assert.InRange(paid, 30, 48);
			Assert.Equal(0, paid % 2);
			Assert.Equal(10 + paid, M_GameData.GetPlayerGold());
			Assert.False(M_GameData.GetIsGoldPackReady());
			NoErrors();
		}

		[Fact]
		public void PackEndsWhenItsHourRunsOut()
		{
			// A start a full 3600 s ago leaves no time. The pack shows 00:00 and plays TC2, then
			// within a second hides itself, fades its timer to alpha 0 and clears the ready flag.
			SavePack(3, 3600);
			OpenMap(0.2f);
			Assert.Equal("gold pack: 00:00", Report.GoldPack(map));
			Assert.Equal("TC2", map.goldPack.rState.GetCurrent(0).ToString());
			Engine.RunSeconds(1);
			Assert.False(map.goldPack.gameObject.activeSelf);
			Assert.Equal(0f, map.goldPack.transform.FindChild("Timer").GetComponent<TextMesh>().color.a, 2);
			Assert.False(M_GameData.GetIsGoldPackReady());
			NoErrors();
		}
	}
}

namespace Tests
{
	public class PurchaseGoldTests : World
	{
		[Fact]
		public void BoughtGoldFliesIntoTheHeadBar()
		{
			OpenMap();
			map.main.AddFlyGold(Vector2.zero, GoldFlyType.Buy_Gold100);
			Engine.RunSeconds(3);
			Assert.Equal(100, M_GameData.GetPlayerGold());
			// The head bar's special offer, bought while the store pays.
			PlayerPrefs.SetInt("HasCheapOffer", 1);
			map.head.RefreshSpecialOffer();
			Build.Click(map.head.transform.FindChild("Scaler").FindChild("SpecialOfferButton").gameObject);
			Engine.RunFrames(1);
			// testStorePaid makes the purchase succeed, so the buy button pays out and closes the
			// popup.
			Aux_UnityAndroid.testStorePaid = true;
			Build.Click(Build.Find(GameObject.Find("SpecialOffer(Clone)").transform, "Scaler/Button_Buy").gameObject);
			Engine.RunSeconds(3);
			Assert.Null(GameObject.Find("SpecialOffer(Clone)"));
			// 100 from the fly-in plus the offer's 599 makes 699.
			Assert.Equal(699, M_GameData.GetPlayerGold());
			Assert.StartsWith("gold 699,", Report.Head(map));
			NoErrors();
		}
	}
}
