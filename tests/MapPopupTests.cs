/*
 * Tests of two map popups that grant rewards or purchases. GiftPackTests opens a gift pack built
 * from AdsGiftPack(0, 5, 6) and reads its three treasure slots. It then checks what closing grants
 * and what opening grants, with and without a video. RemoveAdsTests reaches the remove-ads popup
 * through the head's gold button and the shop. The test flags on Aux_UnityAndroid decide whether a
 * video is ready and whether the store pays.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Example;

namespace Tests
{
	public class GiftPackTests : World
	{
		/// <summary>
		/// This is set by OpenPack, which each test must call before Background, Label or Gold is
		/// used.
		/// </summary>
		PopupPackInMap pack;
		Transform Background { get { return Build.Find(pack.transform, "Scaler/Scaler/Background_Level"); } }

		void OpenPack()
		{
			OpenMap();
			pack = ((GameObject)UnityEngine.Object.Instantiate(MapScene.GiftPackPrefab(), Vector2.zero, Quaternion.identity)).GetComponent<PopupPackInMap>();
			pack.InitPack(map.main, new AdsGiftPack(0, 5, 6));
			// The 1.3 s wait lets the popup finish opening before its labels and buttons are read.
			Engine.RunSeconds(1.3f);
		}

		string Label(int slot, string name)
		{
			return Build.Find(pack.transform, "Scaler/Scaler/Treasure" + slot + "/" + name).GetComponent<Text>().text;
		}

		/// <summary>
		/// Skips the first character of the slot-1 count label and parses the rest as the gold
		/// amount.
		/// </summary>
		int Gold() { return int.Parse(Label(1, "Text_Count").Substring(1)); }

		[Fact]
		public void CloseGrantsThePackOnceAndThePopupLeaves()
		{
			OpenPack();
			Assert.Equal("shovel", Label(0, "Text_Name"));
			Assert.Equal("Golds", Label(1, "Text_Name"));
			// The gold in the pack varies between runs, so only its range 40..59 is checked.
			Assert.InRange(Gold(), 40, 59);
			Assert.Equal("Unlimited Life", Label(2, "Text_Name"));
			GameObject close = Background.FindChild("Button_Close").gameObject;
			Assert.True(close.activeSelf);
			Assert.False(Background.FindChild("Open").gameObject.activeSelf);
			Assert.Equal("button_wide", close.GetComponent<Image>().sprite.name);

			// The second click checks that closing grants only once: one hammer, the shown gold,
			// and about an hour of unlimited life (3599 allows one second to pass).
			Build.Click(close);
			Build.Click(close);
			Assert.Equal(1, PlayerPrefs.GetInt("Tool_Hammer"));
			Assert.Equal(Gold(), M_GameData.GetPlayerGold());
			Assert.InRange(M_GameData.GetLifeUnlimitedTimeLeft(), 3599, 3600);
			Engine.RunSeconds(1);
			Assert.True(pack == null);
			NoErrors();
		}

		[Fact]
		public void OpenWithAVideoGrantsTwice()
		{
			// The flag is set before the popup opens, so that the popup shows its Open button.
			Aux_UnityAndroid.testVideoReady = true;
			OpenPack();
			GameObject open = Background.FindChild("Open").gameObject;
			Assert.True(open.activeSelf);
			int gold = Gold();
			Build.Click(open);
			Engine.RunSeconds(1.5f);
			// Opening with a video doubles everything: two hammers, twice the shown gold and about
			// two hours of life.
			Assert.Equal(2, PlayerPrefs.GetInt("Tool_Hammer"));
			Assert.Equal(2 * gold, M_GameData.GetPlayerGold());
			Assert.InRange(M_GameData.GetLifeUnlimitedTimeLeft(), 7199, 7200);
			NoErrors();
		}

		[Fact]
		public void OpenWithoutAVideoShowsTheNotice()
		{
			OpenPack();
			GameObject open = Background.FindChild("Open").gameObject;
			// Without a video the Open button stays hidden, so it is switched on by hand to reach
			// the not-ready notice.
			open.SetActive(true);
			Build.Click(open);
			Engine.RunFrames(1);
			Assert.NotNull(GameObject.Find("VideoNotReady(Clone)"));
			Assert.Equal(0, M_GameData.GetPlayerGold());
		}
	}

	public class RemoveAdsTests : World
	{
		GameObject OpenRemoveAds()
		{
			// Each click needs one frame for the next popup to be instantiated before it can be
			// found.
			Build.Click(Build.Find(map.head.transform, "Scaler/Head/Golds").gameObject);
			Engine.RunFrames(1);
			Build.Click(Build.Find(GameObject.Find("Shop(Clone)").transform, "Scaler/Button_RemoveAds").gameObject);
			Engine.RunFrames(1);
			return GameObject.Find("RemoveAds(Clone)");
		}

		static GameObject Button(GameObject popup, string path) { return Build.Find(popup.transform, "Scaler/Scaler/" + path).gameObject; }

		[Fact]
		public void BuyingTurnsAdsOffOnlyWhenTheStorePays()
		{
			OpenMap();
			GameObject popup = OpenRemoveAds();
			// When the store has not paid, ads stay on and the popup stays open.
			Build.Click(Button(popup, "Background_Level/Buy"));
			Engine.RunSeconds(0.5f);
			Assert.True(M_GameData.GetIsPlayAds());
			Assert.NotNull(GameObject.Find("RemoveAds(Clone)"));

			// The store pays now, but a second buy within 3 s is ignored.
			Aux_UnityAndroid.testStorePaid = true;
			Build.Click(Button(popup, "Background_Level/Buy"));
			Assert.True(M_GameData.GetIsPlayAds());
			// The 3 s wait moves the next buy past the window in which repeat buys are ignored.
			Engine.RunSeconds(3);
			Build.Click(Button(popup, "Background_Level/Buy"));
			Engine.RunSeconds(0.5f);
			Assert.False(M_GameData.GetIsPlayAds());
			Assert.Null(GameObject.Find("RemoveAds(Clone)"));
			// After a paid purchase the shop hides its own remove-ads button, and the payment call
			// is logged with the product id.
			Assert.False(Build.Find(GameObject.Find("Shop(Clone)").transform, "Scaler/Button_RemoveAds").gameObject.activeSelf);
			Assert.Contains("pay " + Aux_UnityAndroid.product_noads, Aux_UnityAndroid.Calls);
			NoErrors();
		}

		[Fact]
		public void CloseMovesThePopupOut()
		{
			OpenMap();
			GameObject popup = OpenRemoveAds();
			Build.Click(Button(popup, "Button_Close"));
			Engine.RunSeconds(0.5f);
			// Unity's == treats the destroyed popup as null; closing without buying leaves ads on.
			Assert.True(popup == null);
			Assert.True(M_GameData.GetIsPlayAds());
		}
	}
}
