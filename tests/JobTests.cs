/*
 * xUnit tests that play the game's jobs one by one through the host's simulated frames: each test
 * loads scenes, advances time with Host.Run, clicks buttons by name or presses keys and the mouse,
 * and then checks game and UI state, saved prefs, the on-screen text and the host log. The helpers
 * such as LoadGame, StartRound, Jump, Miss, Click, Screen, Pref and Unlocked come from the Play
 * base class. The last test checks the ProD heap and singleton helpers without loading a scene.
 */
using System.IO;
using UnityEngine;
using Xunit;

// One test for each job of the game, played as the example plays it.
public class JobTests : Play
{
	[Fact]
	public void LoadingScreenGoesOnToTheGame()
	{
		Application.LoadLevel(0);
		// One second is not enough to leave the preload scene; the further six seconds let it load
		// level 1, after which no CPreloadScript is left.
		Host.Run(1f);
		Assert.Equal("preload", Scenes.Current);
		Assert.Contains("LOADING...", Screen());
		Host.Run(6f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Game);
		Assert.Null(Object.FindObjectOfType<CPreloadScript>());
	}

	[Fact]
	public void HomeScreenAndReadyGoCountdown()
	{
		LoadGame();
		Assert.Contains("Start", Screen());
		Assert.False(Game.isInGame);
		Click("Start");
		Assert.True(Game.hero.isJumping);
		// The 2.4 seconds cover the ready-go countdown, so by then the start jump is over and the
		// up line moves at 5 units per second.
		Host.Run(2.4f);
		Assert.True(Game.isInGame);
		Assert.False(Game.hero.isJumping);
		Assert.Equal(5f, Game.upLine.speedPerSecond);
		Assert.True(Host.Logs.IndexOf("sound ready") < Host.Logs.IndexOf("sound go"));
		Assert.False(UI.tapToStartText.gameObject.activeSelf);
	}

	[Fact]
	public void JumpingLandsScoresAndSpeedsUp()
	{
		StartRound();
		Jump();
		Assert.Equal(1, Game.gameScore);
		// The hero's grandparent transform is the line it landed on, so the first jump lands on
		// the up line and the second on the bottom line.
		Assert.Same(Game.upLine.transform, Game.hero.transform.parent.parent);
		// One landing raises the line speed from 5 to 6.5, compared to three decimal places.
		Assert.Equal(6.5f, Game.upLine.speedPerSecond, 3);
		Jump();
		Assert.Equal(2, Game.gameScore);
		Assert.Same(Game.bottomLine.transform, Game.hero.transform.parent.parent);
		Assert.Equal("2", Game.gameScoreText.text);
	}

	[Fact]
	public void CoinOnTheWayIsCollected()
	{
		StartRound();
		Transform coin = Game.currentCoin;
		Jump("coin");
		Assert.Equal(1, Logic.GetUserCoins());
		// Unity-style equality makes a destroyed coin compare equal to null even though the test
		// still holds its reference.
		Assert.True(coin == null);
		Assert.NotNull(Game.currentCoin);
	}

	[Fact]
	public void SpikesRiseByLevelAndKill()
	{
		StartRound();
		// Eleven landings are what this test takes to reach level 1, where the bomb field turns on
		// with one bomb.
		for (int i = 0; i < 11; i++) Jump();
		Assert.True(Logged("level to 1"));
		Assert.True(Game.bombField.gameObject.activeSelf);
		Assert.Equal(1, Game.bombNum);
		int score = Game.gameScore;
		Jump("spike");
		// The 3.5 seconds let the death drop play out until the end page shows.
		Host.Run(3.5f);
		// the spike ends the jump: no landing, no point
		Assert.Equal(score, Game.gameScore);
		Assert.True(Game.isRipDropping);
		Assert.True(Game.gameEnded);
		Assert.True(UI.endPage.gameObject.activeSelf);
	}

	[Fact]
	public void MissEndsTheRoundWithBestScore()
	{
		StartRound();
		Jump();
		Miss();
		Assert.True(Game.gameEnded);
		Assert.True(UI.endPage.gameObject.activeSelf);
		// The single point scored becomes the saved best score, shown on the score banner.
		Assert.Equal(1, Pref(RKLogicManager.USER_BEST));
		Assert.Contains("ScoreBanner/best \"1\"", Screen());
		Assert.Contains("new best", Screen());
		Assert.Contains("Replay", Screen());
	}

	[Fact]
	public void PauseResumeHomeAndReplay()
	{
		StartRound();
		Click("Pause");
		Assert.Equal(0f, Time.timeScale);
		// With the time scale at 0, a second of host time must leave the line's first child where
		// it was.
		float x = Game.upLine.transform.GetChild(0).position.x;
		Host.Run(1f);
		Assert.Equal(x, Game.upLine.transform.GetChild(0).position.x);
		Click("Resume");
		Assert.Equal(1f, Time.timeScale);
		Click("Pause");
		var first = Game;
		Click("PauseHome");
		Host.Run(1f);
		// Going home from pause loads the game scene again, so Game is a new instance and the
		// round has not started.
		Assert.NotSame(first, Game);
		Assert.False(Logic.directStart);
		Assert.False(Game.isInGame);
		Click("Start");
		Host.Run(3f);
		Miss();
		Click("Replay");
		Host.Run(4f);
		// Replay sets directStart, so the new round starts with no Start click.
		Assert.True(Logic.directStart);
		Assert.True(Game.isInGame);
	}

	[Fact]
	public void SettingsMusicSoundHowToPlayAbout()
	{
		LoadGame();
		Click("Settings");
		Click("Music");
		Assert.Equal(1, Pref(RKLogicManager.USER_MUSIC_OFF));
		Assert.Equal(0f, ROMusicSource.Instance.audioSource.volume);
		Click("Sound");
		Assert.Equal(1, Pref(RKLogicManager.USER_SOUND_OFF));
		Assert.Equal(0f, AudioListener.volume);
		Click("Music");
		// Turning music back on restores a volume of 0.4, not 1.
		Assert.Equal(0.4f, ROMusicSource.Instance.audioSource.volume);
		Click("HowToPlay");
		Assert.Contains("Tap to jump to the other row", Screen());
		Click("Confirm");
		Host.Run(0.5f);
		Assert.DoesNotContain("Tap to jump to the other row", Screen());
		// the carrier is China Telecom, so about and more games are offered
		Click("About");
		Assert.Contains("版本号", Screen());
		Click("Confirm");
		Host.Run(0.5f);
		Assert.Contains("MoreGames", Screen());
	}

	[Fact]
	public void ShopBrowseSelectAndBuyWithCoins()
	{
		PlayerPrefs.SetInt(RKLogicManager.USER_COINS, 120);
		LoadGame();
		Click("Shop");
		// A pay popup may show when the shop opens; it is closed only if its button is found.
		if (Scenes.Click("PayClose")) Host.Run(0.5f);
		Assert.Equal("Kitty", UI.shopCharTitle.text);
		Click("Next");
		Click("Next");
		Assert.Equal("Tabby", UI.shopCharTitle.text);
		Click("Buy");
		// Two Next clicks move from Kitty to Tabby at index 2; buying it takes 100 of the 120
		// coins, leaving 20, and selects it.
		Assert.Equal(20, Logic.GetUserCoins());
		Assert.True(Unlocked(2));
		Assert.Equal(2, Pref(RKLogicManager.USER_SELECTED_CHARACTER_INDEX));
		Click("Previous");
		Assert.Equal("Lucky Cat", UI.shopCharTitle.text);
		// From Lucky Cat, a leftward drag of 1.3 times 333 settles on Tabby after a second.
		Assert.True(Scenes.Drag(-333f * 1.3f));
		Host.Run(1f);
		Assert.Equal("Tabby", UI.shopCharTitle.text);
		Click("ShopClose");
		Assert.False(UI.shopLayer.gameObject.activeSelf);
	}

	[Fact]
	public void PacketBuyEndsUnpaid()
	{
		LoadGame();
		Click("Shop");
		if (Scenes.Click("PayClose")) Host.Run(0.5f);
		Click("Packet5");
		Assert.Equal("猫咪礼包", UI.popItemInfo_Title.text);
		Click("PayConfirm");
		Assert.True(Logged("Unity_Billing():006"));
		Assert.Equal("支付失败，请稍后再试。", UI.popItemInfo_Error.text);
		// The billing call fails, so none of the packet's characters 2 to 6 is unlocked.
		for (int c = 2; c <= 6; c++) Assert.False(Unlocked(c));
		Click("PayClose");
		// Closing the pay popup clears the store's error message.
		Assert.Equal("", KTStore.Instance.ErrorMsg());
	}

	[Fact]
	public void GiftVideoShareAndMissionBar()
	{
		LoadGame();
		Assert.Contains("Mission: ", Screen());
		Click("Gift");
		Host.PressMouse();
		Host.Run(4f);
		int gift = Logic.GetUserCoins();
		// The opened gift gives 5, 10 or 20 coins, so the test takes whichever amount it finds.
		Assert.Contains(gift, new[] { 5, 10, 20 });
		Assert.Contains(gift + " COINS", Screen());
		Click("close");
		Host.Run(1f);
		// The gift layer is destroyed after closing, which makes it compare equal to null.
		Assert.True(UI.giftLayer == null);
		GameObject.Find("UIManager").SendMessage("CallBackVideoCompleted");
		// A completed video adds 10 coins and counts toward the five-video mission.
		Assert.Equal(gift + 10, Logic.GetUserCoins());
		Assert.Contains("Watch videos 1/5", Logic.GetMissionDes(-6));
		Host.Run(0.5f);
		Click("Confirm");
		for (int i = 0; i < 3; i++) Click("Share");
		// Three shares unlock character 11.
		Assert.True(Unlocked(11));
	}

	[Fact]
	public void ChristmasGiftThemeAndBack()
	{
		LoadGame();
		// the Christmas date of the button is past, so the gift can be opened
		Assert.Contains("Open Christmas Gift!", Screen());
		Click("Christmas");
		Host.PressMouse();
		Host.Run(4f);
		Assert.True(Logic.isChristmas);
		Assert.Equal(14, Pref(RKLogicManager.USER_SELECTED_CHARACTER_INDEX));
		Assert.Contains("Christmas Gift!", Screen());
		Click("close");
		Host.Run(1f);
		// The Christmas theme swaps the background sprite, shows snow and spawns coins from the
		// Christmas prefab, whose clones carry the (Clone) suffix.
		Assert.Equal("kitty_scene04_bg", Game.bgSprite.CurrentSprite.name);
		Assert.True(Game.snow.gameObject.activeSelf);
		Assert.Equal(Game.coinChrisPrefab.name + "(Clone)", Game.currentCoin.name);
		Click("Christmas");
		Host.Run(1f);
		Assert.False(Logic.isChristmas);
		Assert.NotEqual("kitty_scene04_bg", Game.bgSprite.CurrentSprite.name);
		Assert.False(Game.snow.gameObject.activeSelf);
	}

	[Fact]
	public void SwitchServerTurnsAdsOnAndFifthRoundShowsInterstitial()
	{
		// The local switch server serves switches.json; the finally block stops it even when an
		// assertion fails.
		var server = SwitchServer.Serve("http://127.0.0.1:18406/", Path.Combine(System.AppContext.BaseDirectory, "switches.json"));
		try
		{
			SetStatic(typeof(KTGameController), "showAd", -2);
			LoadGame();
			Host.Run(1f);
			Assert.True(PersistentSingleton<TorsaVo.ZSwitch>.Instance.ShowAd_Interstitial);
			Assert.True(PersistentSingleton<TorsaVo.ZSwitch>.Instance.ShowAd_Banner);
			Click("Start");
			for (int round = 1; round <= 5; round++)
			{
				Host.Run(3f);
				Miss();
				// The interstitial ad is logged only after the fifth miss, and the saved count of
				// shown interstitials is then 1.
				Assert.Equal(round == 5, Logged("SDK POPAD"));
				if (round < 5) Click("Replay");
			}
			Assert.Equal(1, PlayerPrefs.GetInt("kitty_show_interstitial_times"));
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void EscapeOpensQuitDialog()
	{
		LoadGame();
		Host.PressKey(KeyCode.Escape);
		// Escape opens the quit dialog and pauses time; Reject sets the time scale back to 1.
		Host.Run(0.5f);
		Assert.Contains("退出游戏？", Screen());
		Assert.Equal(0f, Time.timeScale);
		Click("Reject");
		Assert.Equal(1f, Time.timeScale);
		// key 1 asks the SDK to exit; it answers with the game's own dialog
		Host.PressKey(KeyCode.Alpha1);
		Host.Run(0.5f);
		Assert.Contains("退出游戏？", Screen());
		Click("Confirm");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void SwimmersScrollingAndFps()
	{
		LoadGame();
		var gen = Game.ccdGen;
		Transform fish = gen.GetChild(0);
		float x = fish.position.x;
		var scroll = Object.FindObjectOfType<ROAutoScrolling>();
		float sx = scroll.transform.GetChild(0).localPosition.x;
		Host.Run(2f);
		Assert.NotEqual(x, fish.position.x);
		// a right mover near the right edge is still on screen; it goes once past the edge
		fish.GetComponent<KTCCd>().directionToRight = true;
		fish.position = new Vector3(11f, fish.position.y, 0);
		Host.Run(0.1f);
		Assert.True(fish != null);
		fish.position = new Vector3(14.9f, fish.position.y, 0);
		Host.Run(0.1f);
		// A destroyed fish compares equal to null through Unity-style equality.
		Assert.True(fish == null);
		Assert.NotEqual(sx, scroll.transform.GetChild(0).localPosition.x);
		Assert.Contains("FPS:", Screen());
		// The FPS label's number comes after its four-character prefix and is read with the
		// invariant culture so the decimal point parses the same on every machine.
		Assert.Equal(60, Mathf.RoundToInt(float.Parse(Object.FindObjectOfType<KTFPS>().showFPS.text.Substring(4), System.Globalization.CultureInfo.InvariantCulture)));
	}

	[Fact]
	public void RatePageOpensTheStore()
	{
		LoadGame();
		Click("Rate");
		// Rating opens the store page through OpenURL, which the host only logs.
		Assert.True(Logged("OpenURL market://details?id="));
	}

	[Fact]
	public void HeapPopsGreatestFirstAndSingletonFindsSceneObject()
	{
		var heap = new ProD.Heap<int>();
		foreach (int i in new[] { 4, 9, 1, 7, 9, 3 }) heap.Push(i);
		Assert.True(heap.Contains(7));
		// The heap pops the greatest value first and keeps duplicates, so both 9s come out before
		// 7; popping the empty heap throws.
		Assert.Equal(new[] { 9, 9, 7, 4, 3, 1 }, new[] { heap.Pop(), heap.Pop(), heap.Pop(), heap.Pop(), heap.Pop(), heap.Pop() });
		Assert.Throws<System.IndexOutOfRangeException>(() => heap.Pop());
		// With no Board in the scene, Instance is null and a message is logged; once a Board is
		// added, Instance returns it.
		Assert.Null(Board.Instance);
		Assert.True(Logged("is needed in the scene"));
		var b = new GameObject("board").AddComponent<Board>();
		Assert.Same(b, Board.Instance);
	}

	/// <summary>
	/// A bare singleton subclass used only by the heap and singleton test.
	/// </summary>
	class Board : ProD.Singleton<Board> { }
}
