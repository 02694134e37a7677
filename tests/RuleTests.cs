/*
 * Exercises the game's rules directly through its singletons, using Play's helpers to load the
 * scene, advance the clock with Host.Run or Host.Step, and read results from PlayerPrefs,
 * Host.Logs and scene objects. Several tests load the level more than once within one test, and
 * expect saved PlayerPrefs values to carry across those loads. The tests share one static world.
 * Tests that change global settings restore them in finally blocks so the next test starts the
 * same way.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, related cases together.
public class RuleTests : Play
{
	/// <summary>
	/// Traced: four RefreshCombo(true) calls leave the multiplier at 1 and the fifth makes it 2.
	/// After 1.1 s with no hit, the combo count is 0 and the multiplier is back to 1. For speed,
	/// score 1 gives 6.5 per second and score 31 gives 8. While isRipDropping is set, the bottom
	/// row stops at 0.
	/// </summary>
	[Fact]
	public void ComboOfFiveScoresDoubleLapsesAfterASecondAndLevelsSpeedUp()
	{
		LoadGame();
		for (int i = 0; i < 4; i++) Game.RefreshCombo(true);
		Assert.Equal(1, Game.scoreMutiplier);
		Game.RefreshCombo(true);
		Assert.Equal(2, Game.scoreMutiplier);
		Host.Run(1.1f);
		Assert.Equal(0, Game.comboCount);
		Assert.Equal(1, Game.scoreMutiplier);
		Game.gameScore = 1;
		Game.UpdateLevel();
		Assert.Equal(6.5f, Game.bottomLine.speedPerSecond, 3);
		Game.gameScore = 31;
		Game.UpdateLevel();
		Assert.Equal(8f, Game.bottomLine.speedPerSecond, 3);
		Game.isRipDropping = true;
		Game.UpdateLevel();
		Assert.Equal(0f, Game.bottomLine.speedPerSecond);
	}

	[Fact]
	public void BombFieldLevelsComeAtTenTwentyFortySeventyHits()
	{
		LoadGame();
		var levels = new List<int>();
		for (int hit = 1; hit <= 70; hit++)
		{
			// Only log lines written by this one UpdateBombField call are inspected, so a level
			// change is credited to the exact hit that caused it.
			int before = Host.Logs.Count;
			Game.UpdateBombField();
			if (Host.Logs.Count > before && Host.Logs[before].StartsWith("level to")) levels.Add(hit);
			if (hit == 10)
			{
				// the field fades in harmless first
				Assert.True(Game.bombField.gameObject.activeSelf);
				Assert.Equal(0, Raised());
			}
			// Half a second after the eleventh hit, exactly one spike has its collider enabled. At
			// the tenth hit the field is already active, but none is enabled yet.
			if (hit == 11) { Host.Run(0.5f); Assert.Equal(1, Raised()); }
		}
		// a raised spike that is chosen again stays up, beside the others that rise
		Host.Run(0.5f);
		Game.bombNum = 1;
		Game.UpdateBombField();
		Host.Run(0.5f);
		Assert.Equal(1, Raised());
		// Choosing as many spikes as the field has children raises them all. The spike that was
		// already up keeps its idle clip while the others start rising, so exactly one shows
		// block_up_idle.
		Game.bombNum = Game.bombField.childCount;
		Game.UpdateBombField();
		Assert.Equal(Game.bombField.childCount, Raised());
		Assert.Equal(1, Clips("block_up_idle"));
		Assert.Equal(new[] { 10, 20, 40, 70 }, levels);
	}

	/// <summary>
	/// Counts spikes whose first child's animator is currently playing the named clip.
	/// </summary>
	int Clips(string clip)
	{
		int n = 0;
		foreach (Transform s in Game.bombField) if (s.GetChild(0).GetComponent<tk2dSpriteAnimator>().CurrentClip.name == clip) n++;
		return n;
	}

	/// <summary>
	/// A spike counts as raised only when its BoxCollider2D is enabled, so a spike that is fading
	/// in or lowered does not count.
	/// </summary>
	int Raised()
	{
		int n = 0;
		foreach (Transform s in Game.bombField) if (s.GetComponent<BoxCollider2D>().enabled) n++;
		return n;
	}

	[Fact]
	public void SpikeRisingUnderTheCoinLiftsItAndLoweringDropsIt()
	{
		LoadGame();
		// Eleven hits reach the first bomb level, and one second lets the field settle. If no
		// spike lies within 0.2 of the coin's x, under stays null and the Play call throws.
		for (int hit = 0; hit < 11; hit++) Game.UpdateBombField();
		Host.Run(1f);
		Transform coin = Game.currentCoin;
		tk2dSpriteAnimator under = null;
		foreach (Transform s in Game.bombField)
			if (Mathf.Abs(s.position.x - coin.position.x) < 0.2f) under = s.GetChild(0).GetComponent<tk2dSpriteAnimator>();
		under.Play("block_up");
		Host.Run(1f);
		// With the spike up, the coin sits at y 3.2 and cannot be collected. After block_down it
		// returns to 1.85 with its collider on.
		Assert.Equal(3.2f, coin.position.y, 2);
		Assert.False(coin.GetComponent<BoxCollider2D>().enabled);
		under.Play("block_down");
		Host.Run(1f);
		Assert.Equal(1.85f, coin.position.y, 2);
		Assert.True(coin.GetComponent<BoxCollider2D>().enabled);
	}

	[Fact]
	public void EndPageKeepsAHigherBestAndOffersNewCatsOnlyAboveTheirPrice()
	{
		// The same round runs with 100 and then 101 coins. Score 3 is below the stored best of 5,
		// so the best and the newBest banner stay unchanged. Only 101 coins shows the new-cats
		// banner, so the offer needs strictly more than 100.
		foreach (int coins in new[] { 100, 101 })
		{
			PlayerPrefs.SetInt(RKLogicManager.USER_BEST, 5);
			PlayerPrefs.SetInt(RKLogicManager.USER_COINS, coins);
			LoadGame();
			Game.gameScore = 3;
			UI.ShowEndPage();
			Host.Run(2f);
			var end = UI.endPage.GetComponent<KTEndLayer>();
			Assert.Equal(5, Pref(RKLogicManager.USER_BEST));
			Assert.False(end.scoreBanner.Find("newBest").gameObject.activeSelf);
			Assert.Equal(coins > 100, end.getNewCatsBanner.gameObject.activeSelf);
		}
	}

	[Fact]
	public void ShopMissionPacketAndTooFewCoinsUnlockNothing()
	{
		LoadGame();
		Click("Shop");
		// A pay popup may open with the shop. Scenes.Click returns false when there is none, so
		// this close is optional and not asserted.
		if (Scenes.Click("PayClose")) Host.Run(0.5f);
		var snap = UI.shopScrollContent.parent.GetComponent<ScrollRectSnap>();
		snap.MoveTo(11);
		Host.Run(1f);
		Click("Buy");
		Assert.Contains("Finish the mission to unlock it.", Screen());
		Click("Confirm");
		snap.MoveTo(16);
		Host.Run(1f);
		Click("Buy");
		// Cat page 16 belongs to packet item 7, so Buy opens that packet's offer instead of a coin
		// purchase.
		Assert.Equal(KTStore.itemList[7, 1], UI.popItemInfo_Title.text);
		Click("PayClose");
		snap.MoveTo(3);
		Host.Run(1f);
		Click("Buy");
		Assert.Contains("Not enough coins!", Screen());
		Click("Confirm");
		// After the not-enough-coins notice, either packet 2 or packet 5 is offered.
		Assert.Contains(UI.popItemInfo_Title.text, new[] { KTStore.itemList[2, 1], KTStore.itemList[5, 1] });
		foreach (int c in new[] { 3, 11, 16 }) Assert.False(Unlocked(c));
		Assert.Equal(0, Pref(RKLogicManager.USER_SELECTED_CHARACTER_INDEX));
	}

	[Fact]
	public void StoreDeliversOnlyOnAPaidAnswer()
	{
		LoadGame();
		Click("Shop");
		if (Scenes.Click("PayClose")) Host.Run(0.5f);
		Click("Packet1");
		// Answer "0" leaves an error text and no coins. Answer "2" delivers Packet1's 200 coins
		// and clears the error. Calling BuyItem for item 7 directly completes its cats, 16 and 18.
		SDKFactory.BillingAnswer = "0";
		Click("PayConfirm");
		Assert.Equal("支付已取消。", UI.popItemInfo_Error.text);
		Assert.Equal(0, Logic.GetUserCoins());
		SDKFactory.BillingAnswer = "2";
		Click("PayConfirm");
		Assert.Equal(200, Logic.GetUserCoins());
		Assert.Equal("", UI.popItemInfo_Error.text);
		Assert.Contains("购买成功", Screen());
		Assert.False(KTStore.Instance.isHaveAllCats(1));
		Assert.False(KTStore.Instance.isHaveAllCats(7));
		KTStore.Instance.buyItemId = 7;
		KTStore.Instance.BuyItem();
		Assert.True(KTStore.Instance.isHaveAllCats(7));
		Assert.True(Unlocked(16) && Unlocked(18));
	}

	[Fact]
	public void UnityHelperMapsTheNativeBillingStatus()
	{
		LoadGame();
		var got = new List<string>();
		ZSDKAndroidReceiver.Instance.OnPayCallBack = s => got.Add(s);
		// Worked mapping: status 2 becomes 1, 1 becomes 0, 0 becomes 2, 3 becomes 0, and 9
		// produces no callback. The text after the bar passes through unchanged.
		foreach (string s in new[] { "2|a", "1|b", "0|c", "3|d", "9|e" }) UnityHelper.Instance.Unity_BillingCallBack(s);
		Assert.Equal(new[] { "1|a", "0|b", "2|c", "0|d" }, got);
	}

	[Fact]
	public void RoundsAndVideosCountTowardsTheirMissionCats()
	{
		LoadGame();
		// Each level load counts one round, both for the ad attempt counter and for mission -7.
		Assert.Equal(1, Logic.attemptShowAdTimes);
		Assert.Equal("Play rounds 1/30", Logic.GetMissionDes(-7));
		Application.LoadLevel(1);
		Host.Run(0.5f);
		Assert.Equal(2, Logic.attemptShowAdTimes);
		Assert.Equal("Play rounds 2/30", Logic.GetMissionDes(-7));
		// the mission bar shows on the first load only (then every 8th)
		Assert.False(UI.homeMissionDesBar.gameObject.activeSelf);
		// Cat 12 stays locked through the first four completed videos and unlocks on the fifth.
		// Coins end at 50.
		for (int i = 1; i <= 5; i++)
		{
			Assert.False(Unlocked(12));
			UI.CallBackVideoCompleted();
		}
		Assert.True(Unlocked(12));
		Assert.Equal(50, Logic.GetUserCoins());
	}

	[Fact]
	public void ZSwitchCapsInterstitialsResetsDailyAndKeepsThreeBannerTimes()
	{
		LoadGame();
		var sw = PersistentSingleton<TorsaVo.ZSwitch>.Instance;
		Assert.False(sw.showAd_Interstitial());
		sw.ShowAd_Interstitial = true;
		Assert.True(sw.showAd_Interstitial());
		Assert.Equal(1, Pref("kitty_show_interstitial_times"));
		// At 40 shows the interstitial is refused. An old stored day and two reloads then reset
		// the count to 0 and write three zero banner times.
		PlayerPrefs.SetInt("kitty_show_interstitial_times", 40);
		Assert.False(sw.showAd_Interstitial());
		PlayerPrefs.SetString("kitty_show_ad_data", "20000101");
		Application.LoadLevel(1);
		Host.Run(0.5f);
		Application.LoadLevel(1);
		Host.Run(0.5f);
		Assert.Equal(0, Pref("kitty_show_interstitial_times"));
		Assert.Equal(3, ((ArrayList)Field(sw, "times")).Count);
		Assert.Equal("0/0/0", PlayerPrefs.GetString("kitty_show_ad_banner_time"));
	}

	[Fact]
	public void ZNetworkLeavesAdsOffWithoutServerOrForAnUnknownGame()
	{
		LoadGame();
		// Even with no switch server the config is logged as received, and the interstitial stays
		// off.
		Host.Run(1f);
		Assert.True(Logged("rev game config"));
		Assert.False(PersistentSingleton<TorsaVo.ZSwitch>.Instance.ShowAd_Interstitial);
		var server = SwitchServer.Serve("http://127.0.0.1:18406/", Path.Combine(System.AppContext.BaseDirectory, "switches.json"));
		try
		{
			// The world restarts, so the next load requests config again under the new channel id,
			// which the request text in testMsg shows. The finally block stops the server even if
			// an assert fails.
			Host.Reset();
			SDKFactory.ChannelID = "zy009";
			LoadGame();
			Host.Run(1f);
			Assert.Contains("gameid=zy009", UI.testMsg.text);
			Assert.False(PersistentSingleton<TorsaVo.ZSwitch>.Instance.ShowAd_Interstitial);
			Assert.False(PersistentSingleton<TorsaVo.ZSwitch>.Instance.ShowAd_Banner);
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void ChristmasButtonShowsItsStateAndTheGameSpeaksChinese()
	{
		// Reads the sprite name of the Christmas button, which encodes its state: unlock, then
		// "to" once openedC is set, then "back" after SetChristmas(true).
		var button = new System.Func<string>(() => Object.FindObjectOfType<KTChristmasButton>().GetComponent<UnityEngine.UI.Button>().image.sprite.name);
		LoadGame();
		Assert.Equal("kitty_christmas_unlock", button());
		PlayerPrefs.SetInt("openedC", 1);
		LoadGame();
		Assert.Equal("kitty_christmas_to", button());
		Logic.SetChristmas(true);
		LoadGame();
		Assert.Equal("kitty_christmas_back", button());
		// Simplified Chinese is detected on load after the prefs are wiped. English is restored in
		// finally, because the next test shares the same static world.
		Application.systemLanguage = SystemLanguage.ChineseSimplified;
		try
		{
			PlayerPrefs.DeleteAll();
			Logic.SetChristmas(false);
			LoadGame();
			Assert.Equal("Chinese", RKLogicManager.language);
			Assert.Contains("打开圣诞礼物！", Screen());
			Assert.Equal("kitty_taptoplay_cn", UI.tapToStartText.GetComponent<tk2dSprite>().CurrentSprite.name);
		}
		finally { Application.systemLanguage = SystemLanguage.English; }
	}

	[Fact]
	public void PaddleRowsLookAheadAndWrapRoundTheView()
	{
		LoadGame();
		var row = Game.upLine;
		row.toRight = true;
		row.speedPerSecond = 5;
		Transform p = row.transform.GetChild(0);
		Bounds b = p.GetComponent<MeshRenderer>().bounds;
		// The probe starts 0.1 past the paddle's right edge. It misses with a lookahead of 0 but
		// finds the paddle with 0.2, so the lookahead stretches the paddle forward in its
		// direction of travel.
		var probe = new Rect(b.max.x + 0.1f, b.center.y - 0.1f, 0.4f, 0.2f);
		Assert.Null(row.FindOverlappedPaddleByRect(probe, 0));
		Assert.Same(p, row.FindOverlappedPaddleByRect(probe, 0.2f));
		Bounds view = ROHelper.ViewPortInCamWorldBounds(null);
		float last = p.position.x;
		bool wrapped = false;
		// A drop in x marks the wrap. The 600-step cap ends the loop if the paddle never wraps,
		// and the wrapped paddle reappears left of the view.
		for (int i = 0; i < 600 && !wrapped; i++)
		{
			Host.Step();
			wrapped = p.position.x < last;
			last = p.position.x;
		}
		Assert.True(wrapped);
		Assert.True(p.position.x < view.min.x);
	}
}
