/*
 * Tests of the map after the newest level was won. OpenNew writes LastLevel and the open-new-level
 * flag before the map opens. The tests then wait out the player's walk and the truck's drive, and
 * check what happens at each stop: the level popup, flying gold, the special offer, an unlocked
 * map part, or nothing past the last level.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Example;

namespace Tests
{
	public class OpenNextLevelTests : World
	{
		// The map as it is just after the newest level was won.
		void OpenNew(int newLevel)
		{
			PlayerPrefs.SetInt("LastLevel", newLevel);
			// The flag must be set before OpenMap, and finishing the walk clears it again.
			M_GameData.setIsOpenNewLevel(true);
			OpenMap(0.1f);
		}

		[Fact]
		public void PlayerWalksToLevelTwoAndTruckDrivesToFirstStop()
		{
			OpenNew(2);
			// Before walking, the player stands on the previous level.
			Assert.Equal("the player stands on level 1", Report.Player(map));
			Engine.RunSeconds(1);
			Assert.True(map.truck.gameObject.activeInHierarchy);
			Engine.RunSeconds(6);
			Assert.Equal("the player stands on level 2", Report.Player(map));
			// The truck drives on to level 4 and plays XH there, and the audio log must record the
			// engine-start one-shot.
			Assert.Equal("the truck stands at level 4, playing XH", Report.Truck(map));
			Assert.False(M_GameData.getIsOpenNewLevel());
			Assert.Contains("oneshot " + FmodAudioManager.Audio_car_start, FMODUnity.RuntimeManager.Log);
			NoErrors();
		}

		[Fact]
		public void GiftStopOpensTheNextLevelPopupByItself()
		{
			OpenNew(4);
			Engine.RunSeconds(6);
			Assert.Equal("Level 4", Report.PopupLevel());
			// Opening the popup by itself also clears the turn-next-level flag.
			Assert.False(M_GameData.getTurnNextLevel());
			NoErrors();
		}

		[Fact]
		public void GoldStopFliesTwentyCoinsWorthHundredGold()
		{
			// Starting from 7 gold, the flown coins add 100, so both the stored value and the head
			// label read 107 once the coins are gone.
			PlayerPrefs.SetInt("PlayerGold", 7);
			OpenNew(8);
			Engine.RunSeconds(8);
			Assert.Equal(107, M_GameData.GetPlayerGold());
			Assert.Equal("107", Build.Find(map.head.transform, "Scaler/Head/Golds/Gold_Text").GetComponent<Text>().text);
			Assert.Null(GameObject.Find("FlyGold(Clone)"));
			NoErrors();
		}

		[Fact]
		public void SpecialOfferStopShowsTheOfferUntilItsCloseFreesTheMap()
		{
			OpenNew(12);
			Engine.RunSeconds(6);
			GameObject offer = GameObject.Find("SpecialOffer(Clone)");
			Assert.True(offer.transform.FindChild("Scaler").gameObject.activeInHierarchy);
			// Buying without a store payment leaves the offer up and the gold at 0, while the
			// scroll stays locked and level buttons open no popup.
			Build.Click(Build.Find(offer.transform, "Scaler/Button_Buy").gameObject);
			Engine.RunSeconds(1);
			Assert.NotNull(GameObject.Find("SpecialOffer(Clone)"));
			Assert.Equal(0, M_GameData.GetPlayerGold());
			Assert.False(map.scroll.vertical);
			Report.Button(map, 12).LevelButtonClick();
			Engine.RunSeconds(0.5f);
			Assert.Null(Report.OpenPopup());

			// Only closing the offer frees the scroll and lets a level button open its popup
			// again.
			Build.Click(Build.Find(offer.transform, "Scaler/Button_Close").gameObject);
			Engine.RunSeconds(2);
			Assert.True(offer == null);
			Assert.True(map.scroll.vertical);
			Report.Button(map, 12).LevelButtonClick();
			Engine.RunSeconds(0.5f);
			Assert.NotNull(Report.OpenPopup());
			NoErrors();
		}

		[Fact]
		public void PastTheLastLevelNothingOpensButTheMapIsFreedAndTheDuePackPaid()
		{
			// A gold pack is made due at level 390, starting now; opening past the last level pays
			// it (30..48 gold) and clears its ready flag.
			PlayerPrefs.SetInt("GoldPackReady", 1);
			PlayerPrefs.SetInt("GoldPackLevel", 390);
			PlayerPrefs.SetString("GoldPackStartTime", M_Functions.GetTimeStamp());
			OpenNew(391);
			Engine.RunSeconds(3);
			Assert.False(M_GameData.getIsOpenNewLevel());
			Assert.True(map.scroll.vertical);
			Assert.False(M_GameData.GetIsGoldPackReady());
			Assert.InRange(M_GameData.GetPlayerGold(), 30, 48);
			NoErrors();
		}

		[Fact]
		public void LevelThirtyOneUnlocksTheNextMapPart()
		{
			OpenNew(31);
			// The clip for the next part starts tinted, with red below 1, and reaches full red
			// once the unlock animation has run.
			Image clip = map.mapClips[1].GetComponent<Image>();
			Assert.NotEqual(1f, clip.color.r);
			Engine.RunSeconds(1);
			var character = Build.Get<Transform>(map.clips, "Trans_NewCharector").GetComponentInChildren<SkeletonAnimation>();
			// The new character plays TC on track 1 while the part unlocks.
			Assert.Equal("TC", character.state.GetCurrent(1).ToString());
			Engine.RunSeconds(3);
			Assert.Equal(1f, clip.color.r, 3);
			Assert.True(map.main.isNewMapunlocked);
			NoErrors();
		}
	}
}
