// Stand-in for the game's Android bridge to ads, the store, analytics and Facebook. None of those
// services is here: the store answers unpaid and no rewarded video is ready unless a test's own
// call says otherwise; there is no Facebook picture; analytics and ad calls are written down.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Aux_UnityAndroid
{
	public static string product_noads = "noads";
	public static string product_specialoffer = "specialoffer";
	public static string BonusID_Gold_GoldPack = "gold_goldpack";
	public static string BonusID_Gold_StarPack = "gold_starpack";

	// Set only by a test: whether purchases succeed and whether a rewarded video is ready.
	public static bool testStorePaid, testVideoReady;
	public static readonly List<string> Calls = new List<string>();

	static Aux_UnityAndroid()
	{
		Engine.Resetting += () => { testStorePaid = false; testVideoReady = false; Calls.Clear(); };
	}

	void Record(string call) { Calls.Add(call); }

	public void showAdIcon(bool show, int width, int height, int x, int y) { Record("showAdIcon " + show); }
	public void showAdNative(int width, int height, int x, int y) { Record("showAdNative"); }
	public void hideAdNative() { Record("hideAdNative"); }
	public void cancelAdInterHome() { Record("cancelAdInterHome"); }
	public void umengEvent_Count(string eventId) { Record("event " + eventId); }
	public void umengBonus_Gold(string bonusId, int gold) { Record("bonus " + bonusId + " " + gold); }
	public void umengPay(string productId) { Record("pay " + productId); }
	public Sprite GetPlayerFacebookPic() { return null; }
	public bool hasAdVideo(bool flag = false) { return testVideoReady; }

	public void showAdVideo(Action onStart, Action onEnd, Action onFail)
	{
		Record("showAdVideo");
		if (!testVideoReady) { onFail?.Invoke(); return; }
		onStart?.Invoke();
		onEnd?.Invoke();
	}

	public void iapBuy(string productId, Action onSuccess)
	{
		Record("iapBuy " + productId);
		if (testStorePaid) onSuccess?.Invoke();
	}
}
