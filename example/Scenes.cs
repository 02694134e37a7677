// The host's part: the two scenes and every prefab, built in code as the scene files would hold them,
// plus the helpers the example and the tests use (click a button, tap the play area, print the screen).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Lean;

// Fills the scene's phrases as soon as it wakes (before KTGameController sets the language).
public class ScenePhrases : MonoBehaviour
{
	/// <summary>
	/// Reads the LeanLocalization on its own object, so that component has to be added before this
	/// one.
	/// </summary>
	void Awake() { Scenes.Phrases(GetComponent<LeanLocalization>()); }
}

public static class Scenes
{
	/// <summary>
	/// "preload" or "game", the names the two builders are registered under.
	/// </summary>
	public static string Current { get { return Application.loadedLevelName; } }
	/// <summary>
	/// Lets Register be called more than once without adding the scenes twice.
	/// </summary>
	static bool registered;
	/// <summary>
	/// Index into Host.Logs of the first log entry that Screen has not printed yet.
	/// </summary>
	static int lastLog;
	/// <summary>
	/// Set by each build of the game scene and read by Aim and Screen.
	/// </summary>
	static KTHero heroRef;
	static Transform bombFieldRef;
	static KTChristmasButton xmasRef;

	public static void Register()
	{
		if (registered) return;
		registered = true;
		Host.AddScene("preload", BuildPreload);
		Host.AddScene("game", BuildGame);
	}

	// ---- builders
	static Transform Go(string n, Transform p, float x = 0, float y = 0)
	{
		var g = new GameObject(n);
		// With no parent the object is a root; worldPositionStays false makes the position below
		// local to the parent.
		if (p) g.transform.SetParent(p, false);
		g.transform.localPosition = new Vector3(x, y, 0);
		return g.transform;
	}
	static RectTransform R(string n, Transform p, float x = 0, float y = 0)
	{
		// Created with a RectTransform, so the cast on the next line holds.
		var g = new GameObject(n, typeof(RectTransform));
		var r = (RectTransform)g.transform;
		if (p) r.SetParent(p, false);
		r.anchoredPosition = new Vector2(x, y);
		return r;
	}
	static T Add<T>(Transform t) where T : Component { return t.gameObject.AddComponent<T>(); }
	/// <summary>
	/// Returns its argument, so hiding can be chained inside a builder call.
	/// </summary>
	static Transform Off(Transform t) { t.gameObject.SetActive(false); return t; }
	static tk2dSprite Sp(string n, Transform p, string sprite, float x = 0, float y = 0, bool rect = false)
	{
		// rect picks a RectTransform holder, placed by anchored canvas units instead of world
		// units.
		var s = Add<tk2dSprite>(rect ? R(n, p, x, y) : Go(n, p, x, y));
		s.SetSprite(sprite);
		return s;
	}
	static tk2dTextMesh Tm(string n, Transform p, string text, float x = 0, float y = 0)
	{
		var t = Add<tk2dTextMesh>(Go(n, p, x, y));
		t.text = text;
		return t;
	}
	static Text Tx(string n, Transform p, string text, float x = 0, float y = 0)
	{
		var t = Add<Text>(R(n, p, x, y));
		t.text = text;
		return t;
	}
	static Button Btn(string n, Transform p, UnityAction a, float x = 0, float y = 0)
	{
		var r = R(n, p, x, y);
		var img = Add<Image>(r);
		var b = Add<Button>(r);
		b.image = img;
		if (a != null) b.onClick.AddListener(a);
		return b;
	}
	// A window or layer shown by ROWindowsHelper: Canvas + CanvasGroup + RectTransform.
	static RectTransform Layer(string n, Transform p, bool active = false)
	{
		var r = R(n, p);
		Add<Canvas>(r);
		Add<CanvasGroup>(r);
		// The same 1242 by 2208 size as the UIManager canvas, so a layer covers the whole screen.
		r.sizeDelta = new Vector2(1242, 2208);
		if (!active) Off(r);
		return r;
	}
	static tk2dSpriteAnimationClip Clip(string n, int frames, bool loop, params int[] events)
	{
		// Every clip runs at 30 fps; the event frames are the frame indexes that raise animation
		// events, such as frame 3 of the six-frame spike clips.
		return new tk2dSpriteAnimationClip { name = n, frames = frames, fps = 30, eventFrames = events,
			wrapMode = loop ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once };
	}
	/// <summary>
	/// One second of mono audio: 44100 samples at 44100 Hz, not streamed.
	/// </summary>
	static AudioClip Au(string n) { return AudioClip.Create(n, 44100, 1, 44100, false); }
	static Sprite S(string n)
	{
		// A 4 by 4 texture with a centred pivot; the name is what Screen prints for sprites and
		// button images.
		var s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
		s.name = n;
		return s;
	}
	/// <summary>
	/// Registers the builder with Host under the name and returns what Host gives back.
	/// </summary>
	static Transform Pf(string n, Func<Transform> b) { return Host.Prefab(n, b); }
	static Transform Fx(string n, string sprite) { return Pf(n, () => Sp(n, null, sprite).transform); }
	static void P(LeanLocalization l, string name, string en, string zh)
	{
		// Null names are skipped, and so is a name that already has a phrase, so the first text
		// given for a name is the one kept.
		if (name == null || l.Phrases.Exists(x => x.Name == name)) return;
		var ph = new LeanPhrase { Name = name };
		ph.Entries.Add(new LeanTranslation { Language = "English", Text = en });
		ph.Entries.Add(new LeanTranslation { Language = "Chinese", Text = zh });
		l.Phrases.Add(ph);
	}

	// ---- scene 0: the loading screen
	static void BuildPreload()
	{
		var cam = Add<Camera>(Go("Main Camera", null, 0, 0));
		// The tag lets the game find this as the main camera.
		cam.gameObject.tag = "MainCamera";
		cam.orthographic = true;
		var c = R("Canvas", null);
		Add<Canvas>(c);
		var pre = Add<CPreloadScript>(c);
		pre.bgImage = Add<Image>(R("Bg", c));
		// The background starts fully transparent, so Screen reports "opening image: none" until
		// it gets a sprite and some alpha.
		pre.bgImage.color = new Color(1, 1, 1, 0);
		var lw = R("LoadingWindow", c);
		pre.loadingWindow = Add<CanvasGroup>(lw);
		pre.text = Tx("LoadingText", lw, "LOADING...0%", 0, -800);
	}

	// ---- scene 1: the game
	static void BuildGame()
	{
		// phrases first: KTGameController.Awake sets the language
		var loc = Go("Localization", null);
		Add<LeanLocalization>(loc);
		// Added after LeanLocalization, so the phrases are filled into the component that already
		// exists.
		Add<ScenePhrases>(loc);

		// SDK bridge, switches, rate page, music
		var ev = Add<ZSDKAndroidEvent>(Go("ZSDKAndroidEvent", null));
		ev.showExit = true;
		Add<ZSDKAndroidReceiver>(Go("ZSDKAndroidReceiver", null));
		Add<UnityHelper>(Go("UnityHelper", null));
		Add<TorsaVo.ZNetwork>(Go("ZNetwork", null))._serverUrl_dev = "http://127.0.0.1:18406/switcher?gameid={0}&channel={1}&version={2}&mno={3}";
		Add<TorsaVo.ZSwitch>(Go("ZSwitch", null));
		var rate = Add<UniRate>(Go("UniRate", null));
		rate.marketType = UniRateMarketType.GooglePlay;
		rate.appStoreID = "com.example.catjump";
		var ms = Go("MusicSource", null);
		// The music component and the AudioSource it plays through share one object.
		Add<ROMusicSource>(ms).audioSource = Add<AudioSource>(ms);

		// camera over the field: x -3.5..5.5, y -6.5..9.5
		var camT = Go("GameCamera", null);
		camT.localPosition = new Vector3(1f, 1.5f, -10f);
		camT.gameObject.tag = "MainCamera";
		var cam = Add<Camera>(camT);
		cam.orthographic = true;
		// Half height 8 around y 1.5 shows y -6.5 to 9.5; aspect 0.5625 gives half width 4.5
		// around x 1, so x -3.5 to 5.5.
		cam.orthographicSize = 8;
		cam.aspect = 0.5625f;
		Add<RKGameCamera>(camT);

		// prefabs
		var coin = Pf("Coin", () => Coin("kitty_coin"));
		var coinC = Pf("CoinChristmas", () => Coin("kitty_coin_c"));
		var wave = Fx("DropWave", "kitty_wave_drop");
		// A bomb is built like a spike slot: a 0.6 by 0.6 collider with the spike as child 0.
		var bomb = Pf("Bomb", () => { var t = Go("Bomb", null); Add<MeshRenderer>(t); Add<BoxCollider2D>(t).size = new Vector2(0.6f, 0.6f); Spike(t); return t; });

		// world
		var gc = Add<KTGameController>(Go("GameController", null));
		gc.gameCam = cam;
		gc.bgSprite = Sp("Background", null, "kitty_scene01_bg", 1, 1.5f);
		// Each wall and water sprite gets a KTChangeSpToChris holding the name of its other
		// sprite.
		gc.leftWall = Chris(Sp("LeftWall", null, "kitty_wall_l", -3.3f, 1.5f), "kitty_wall_l_c");
		gc.rightWall = Chris(Sp("RightWall", null, "kitty_wall_r", 5.3f, 1.5f), "kitty_wall_r_c");
		gc.upWater = Chris(Sp("UpWater", null, "kitty_water_up", 1, 6.5f), "kitty_water_up_c");
		gc.bottomWater = Chris(Sp("BottomWater", null, "kitty_water_down", 1, -3.5f), "kitty_water_down_c");
		gc.waves = new[] { Go("UpWave", null, 1, 6f), Go("BottomWave", null, 1, -3f) };
		var clouds = Go("Clouds", null, 0, 8.5f);
		var cs = Add<ROAutoScrolling>(clouds);
		cs.scrollingSpeedPerSecond = new Vector2(0.3f, 0);
		Sp("Cloud1", clouds, "kitty_cloud01", -2, 0); Sp("Cloud2", clouds, "kitty_cloud02", 3, -0.5f);

		gc.upLine = Row("UpLine", 3.2f, true);
		// The upper row sits at y 3.2 and the lower at -0.8, with opposite values of toRight.
		gc.bottomLine = Row("BottomLine", -0.8f, false);

		// spike slots between the rows; a coin sits 0.4 above a slot
		var bf = Off(Go("BombField", null, 0, 1.45f));
		for (int i = 0; i < 5; i++)
		{
			var slot = Go("Slot" + i, bf, -2.6f + 1.8f * i, 0);
			Add<BoxCollider2D>(slot).size = new Vector2(0.6f, 0.6f);
			Spike(slot);
		}
		// Also kept in bombFieldRef, since Aim and Screen read the slots.
		gc.bombField = bombFieldRef = bf;

		// the hero: collider on the root, visual under a scale holder
		var h = Go("Hero", null, 1, 0);
		var hero = heroRef = Add<KTHero>(h);
		// WillLand reads this 0.8-high collider's half height (0.4) when it builds its landing
		// probe.
		Add<BoxCollider2D>(h).size = new Vector2(0.8f, 0.8f);
		var body = Go("Body", h);
		hero.visual = Sp("Visual", body, "kitty_cat01_back");
		Sp("Face", hero.visual.transform, "kitty_face01");
		hero.smokeParticle = Add<ParticleSystem>(Go("Smoke", h, 0, -0.4f));
		// All three effects start hidden.
		hero.particleEffects = new[] { Off(Go("Fx17", h)), Off(Go("Fx16", h)), Off(Go("Fx18", h)) };
		hero.dropWaterWavePrefab = wave;
		gc.hero = hero;

		gc.gameScoreText = Tm("Score", null, "0", 1, 7.5f);
		Add<Animation>(gc.gameScoreText.transform);
		var combo = Off(Go("Combo", null));
		Add<ROTK2DAlphaGroup>(combo);
		// ComboNum sits under "com", so Screen prints it as "com/ComboNum"; the Multiplier prints
		// as "score/Multiplier".
		Tm("ComboNum", Go("com", combo), "0");
		Go("effectPos", combo, 0, 0.5f);
		Tm("Multiplier", Off(Go("score", combo, 0, -0.6f)), "2");
		gc.comboTransform = combo;
		var go = Off(Go("GameOver", null, 1, 2));
		Sp("Text", go, "kitty_gameover");
		gc.gameoverLabel = go;
		var white = Add<SpriteRenderer>(Go("WhiteFlash", null, 1, 1.5f));
		// The flash starts fully transparent.
		white.color = new Color(1, 1, 1, 0);
		gc.overlayerWhite = white;

		gc.coinPrefab = coin;
		gc.coinChrisPrefab = coinC;
		gc.bombPrefab = bomb;
		gc.dieEffectPrefab = Fx("DieEffect", "kitty_die");
		gc.eatCoinEffectPrefab = Fx("EatCoin", "kitty_coin_eat");
		gc.reachHitPrefab = Fx("ReachHit", "kitty_hit");
		gc.reachHitDoublePrefab = Fx("ReachHitDouble", "kitty_hit_double");
		gc.comboEffectPrefab = Fx("ComboEffect", "kitty_combo_fx");
		gc.appearPrefab = Fx("Appear", "kitty_appear");
		gc.splashPrefab = Fx("Splash", "kitty_splash");
		gc.audio_BGM = Au("bgm"); gc.audio_open = Au("open"); gc.audio_chris = Au("christmas");
		gc.buttonClip = Au("button"); gc.clip_hitAndDie = Au("hit_die"); gc.clip_outAndDie = Au("out_die");
		gc.clip_ready = Au("ready"); gc.clip_ready1 = Au("go"); gc.clip_unlockCat = Au("unlock"); gc.clip_openGift = Au("gift");

		// swimmers; gifts and snow only at Christmas
		gc.ccdGen = Gen("Fishes", false, 8, Swimmer("Fish1", "kitty_fish01", false), Swimmer("Fish2", "kitty_fish02", false)).transform;
		Gen("Sharks", true, 12, Swimmer("Shark", "kitty_shark", true));
		gc.giftGen = Off(Gen("Gifts", false, 6, Swimmer("FloatGift", "kitty_gift_float", false)).transform);
		var snow = Off(Go("Snow", null, 0, 9));
		Add<ROAutoScrolling>(snow).scrollingSpeedPerSecond = new Vector2(0, -0.8f);
		// Flakes start at x -3, -0.5, 2 and 4.5, each 3 lower than the one before.
		for (int i = 0; i < 4; i++) Sp("Flake" + i, snow, "kitty_snow", -3 + 2.5f * i, -i * 3);
		gc.snow = snow;

		BuildUI(gc);
	}

	static Transform Coin(string sprite)
	{
		var t = Sp("Coin", null, sprite).transform;
		Add<KTCoin>(t);
		Add<BoxCollider2D>(t).size = new Vector2(0.6f, 0.6f);
		return t;
	}
	// child 0 of a slot or bomb: the spike sprite and its animator (events lift or drop the coin)
	static void Spike(Transform slot)
	{
		var s = Sp("Spike", slot, "kitty_smallstab_01");
		var a = Add<tk2dSpriteAnimator>(s.transform);
		// The up and down clips raise an event on frame 3; the idle clips loop.
		a.clips = new[] {
			Clip("block_up", 6, false, 3), Clip("block_up_idle", 4, true), Clip("block_down", 6, false, 3),
			Clip("block_up_c", 6, false, 3), Clip("block_up_idle_c", 4, true), Clip("block_down_c", 6, false, 3) };
	}
	static tk2dSprite Chris(tk2dSprite s, string n) { Add<KTChangeSpToChris>(s.transform).chrisName = n; return s; }
	// a row of four paddles, 1.8 wide, 3 apart
	static KTPipelineController Row(string n, float y, bool toRight)
	{
		var t = Go(n, null, 0, y);
		var row = Add<KTPipelineController>(t);
		row.toRight = toRight;
		// Paddles sit at x -3.5, -0.5, 2.5 and 5.5, so gaps of 1.2 lie between 1.8-wide paddles.
		for (int i = 0; i < 4; i++)
		{
			var p = Go("Paddle" + i, t, -3.5f + 3f * i, 0);
			Add<MeshRenderer>(p).size = new Vector3(1.8f, 1f, 0);
			Add<tk2dSprite>(p).SetSprite("kitty_paddle");
		}
		return row;
	}
	static Transform Swimmer(string n, string sprite, bool shark)
	{
		return Pf(n, () =>
		{
			var t = Go(n, null);
			// Sharks move at 1.2 per second and fish at 1.6.
			Add<KTCCd>(t).speedPerSec = shark ? 1.2f : 1.6f;
			var s = Sp("Sprite", t, sprite);
			if (shark) Add<tk2dSpriteAnimator>(s.transform).clips = new[] { Clip("sharkToL", 8, false), Clip("shakrToR", 8, false) };
			return t;
		});
	}
	static KTCcdGenerator Gen(string n, bool shark, float every, params Transform[] prefabs)
	{
		var g = Add<KTCcdGenerator>(Go(n, null));
		g.isShark = shark;
		g.genTime = every;
		g.ccdPrefabs = prefabs;
		return g;
	}

	// ---- the UI canvas
	static void BuildUI(KTGameController gc)
	{
		var u = R("UIManager", null);
		Add<Canvas>(u);
		u.sizeDelta = new Vector2(1242, 2208);
		// Most buttons below call their handlers on this manager through Btn.
		var m = Add<RKUIManager>(u);

		// home
		var home = R("StartUIs", u);
		Add<CanvasGroup>(home);
		m.startUIs = home;
		Sp("logo", R("logoAnchor", home, 0, 600), "kitty_logo_en", 0, 0, true);
		Btn("Start", home, m.StartButtonTapped, 0, -200);
		Btn("Shop", home, m.ShopButtonTapped, -300, -600);
		Btn("Settings", home, m.SettingButtonTapped, 300, -600);
		Btn("Rate", home, m.RateButtonTapped, 0, -600);
		Btn("Share", home, m.ShareButtonTapped, -300, -800);
		Btn("Gift", home, m.ShowGift, 300, -800);
		var xb = Btn("Christmas", home, null, 450, 800);
		var xc = xmasRef = Add<KTChristmasButton>(xb.transform);
		// The handler lives on a component of the button itself, so the button is built without an
		// action and the listener is added once that component exists.
		xb.onClick.AddListener(xc.ButtonTapped);
		xc.countingText = Tx("Count", xb.transform, "", 0, -80);
		xc.nearChris = S("kitty_christmas_near"); xc.toUnlock = S("kitty_christmas_unlock");
		xc.backTo = S("kitty_christmas_back"); xc.toChris = S("kitty_christmas_to");
		var mb = R("MissionBar", home, 0, -950);
		Tx("MissionText", mb, "");
		m.homeMissionDesBar = mb;
		// Lives directly under the UIManager rather than under StartUIs; Screen reads its sprite
		// as the ready/go sprite.
		var tap = Sp("TapToStart", u, "kitty_taptoplay_en", 0, 200, true);
		m.tapToStartText = tap.transform;

		// in game
		var game = Off(R("GameUIs", u));
		Add<CanvasGroup>(game);
		m.gameUIs = game;
		// Tap looks for a live object with this name, so a tap reaches the controller only while
		// GameUIs is active.
		R("TouchArea", game).sizeDelta = new Vector2(1242, 2208);
		Btn("Pause", game, m.PauseButtonTapped, 500, 1000);
		m.hintWord = Tx("Hint", game, "Tap to jump!", 0, -700);

		// pause
		var pause = Layer("PauseLayer", u);
		Add<ROLayoutAdjuster>(pause);
		m.pauseLayer = pause;
		Btn("Resume", pause, m.PauseButtonCloseTapped, 0, 200);
		Btn("PauseHome", pause, m.HomeButtonTapped, -200, 0);
		Btn("PauseReplay", pause, m.ReplayButtonTapped, 200, 0);

		// settings and about us
		var set = Layer("SettingsLayer", u);
		m.settingsHomeLayer = set;
		Btn("SettingsClose", set, m.SettingButtonCloseTapped, 400, 500);
		var music = Btn("Music", set, null, -200, 300);
		var mu = Add<ROMusicButton>(music.transform);
		// Same order as the Christmas button: the component is added first, then its handler.
		music.onClick.AddListener(mu.ButtonTapped);
		mu.onSprite = S("kitty_music_on"); mu.offSprite = S("kitty_music_off");
		var sound = Btn("Sound", set, null, 200, 300);
		var so = Add<ROSoundButton>(sound.transform);
		sound.onClick.AddListener(so.ButtonTapped);
		so.onSprite = S("kitty_sound_on"); so.offSprite = S("kitty_sound_off");
		Btn("HowToPlay", set, m.HowToPlayTapped, 0, 100);
		Btn("AboutUs", set, m.AboutUsButtonTapped, 0, -100);
		// Both buttons start hidden.
		m.aboutButton = Off(Btn("About", set, m.AboutButtonTapped, -200, -300).transform);
		m.moregameButton = Off(Btn("MoreGames", set, m.MoreGameButtonTapped, 200, -300).transform);
		var about = Layer("AboutUsLayer", u);
		m.aboutUsLayer = about;
		m.aboutUsCloseButton = Btn("AboutUsClose", about, m.AboutUsButtonCloseTapped, 400, 500).transform;
		Btn("Facebook", about, m.FacebookButtonTapped, -200, 0);
		Btn("Twitter", about, m.TwitterButtonTapped, 0, 0);
		m.weiboButton = Btn("Weibo", about, m.WeiboButtonTapped, 200, 0).transform;
		Tx("AboutText", about, "Thanks for playing!", 0, 300);

		// end page
		var end = Layer("EndPage", u);
		var el = Add<KTEndLayer>(end);
		m.endPage = end;
		el.coinsBg = R("CoinsBg", end, 0, 900);
		m.getCoinsButton = Btn("GetCoins", el.coinsBg, m.GetCoinsButtonTapped, 300, 0).transform;
		el.homeButton = Btn("Home", end, m.HomeButtonTapped, -450, 900).transform;
		el.replayButton = Btn("Replay", end, m.ReplayButtonTapped, 0, -700).transform;
		el.shareButton = Btn("EndShare", end, m.ShareButtonTapped, -300, -700).transform;
		el.rankButton = Btn("Rank", end, m.GameCenterButtonButtonTapped, 300, -700).transform;
		var sb = R("ScoreBanner", end, 0, 400);
		Tm("score", sb, "0");
		// Starts hidden; while it is active Screen adds "new best".
		Off(Sp("newBest", sb, "kitty_newbest").transform);
		Tm("best", sb, "0", 0, -100);
		el.scoreBanner = sb;
		el.nextGiftBanner = R("NextGiftBanner", end, 0, 100);
		Btn("NextGift", el.nextGiftBanner, m.ShowGift);
		el.nextGiftBannerDone = Off(R("NextGiftBannerDone", end, 0, 100));
		el.getNewCatsBanner = R("NewCatsBanner", end, 0, -100);
		Btn("NewCat", el.getNewCatsBanner, el.NewCharacterButtonTapped);
		el.freeCoinBanner = R("FreeCoinBanner", end, 0, -300);
		Btn("FreeCoins", el.freeCoinBanner, m.GetFreeCoinsTapped);

		// shop: the snap scroll's content gets one entry per cat
		var shop = Layer("ShopLayer", u);
		m.shopLayer = shop;
		Btn("ShopClose", shop, m.ShopCloseButtonTapped, 450, 900);
		m.shopCharTitle = Tx("ShopTitle", shop, "", 0, 700);
		var sc = R("ShopScroll", shop, 0, 200);
		var content = R("Content", sc);
		var sr = Add<ScrollRect>(sc);
		sr.content = content;
		sr.horizontal = true;
		sr.elasticity = 0.1f;
		Add<ScrollRectSnap>(sc).scroll = sr;
		m.shopScrollContent = content;
		m.shopSinglePrefab = Pf("ShopCat", () => Sp("ShopCat", null, "kitty_cat01", 0, 0, true).transform);
		m.shopSingleCarContainer = content;
		var item = Btn("ShopItem", shop, null, 0, -300);
		// The item button stays non-interactable, so Buttons never lists it, though its Buy child
		// can still be clicked.
		item.interactable = false;
		m.shopItemButton = item;
		var buy = Btn("Buy", item.transform, m.BuyButtonTapped);
		// Screen reports this icon's sprite name while its alpha is above 0.01.
		Add<ROButtonPressTextHelper>(buy.transform).text = Sp("BuyIcon", buy.transform, "kitty_select_en", 0, 0, true).transform;
		Add<tk2dTextMesh>(R("Cost", item.transform, 0, 60));
		Off(Sp("lock", item.transform, "kitty_locked_en", 0, 0, true).transform);
		R("img", item.transform, -120, 0);
		m.shopNextButton = Btn("Next", shop, m.NextButtonTapped, 450, 200);
		m.shopPreviousButton = Btn("Previous", shop, m.PreviousButtonTapped, -450, 200);
		var smb = Off(R("ShopMissionBar", shop, 0, -500));
		Tx("ShopMissionText", smb, "");
		m.shopMissionDesBar = smb;
		m.specialCatInfo = Tx("SpecialCatInfo", shop, "A special cat with its own sparkle.", 0, -150);
		Off(m.specialCatInfo.transform);
		var andr = R("AndroidShop", shop, 0, -800);
		m.androidShop = andr.gameObject;
		// The copy into id gives each lambda its own index; without it every button would buy item
		// 8. The buttons sit at x -525 to 525, 150 apart.
		for (int i = 0; i < 8; i++) { int id = i; Btn("Packet" + i, andr, () => m.BuyItemButtonDown(id), -525 + 150 * i, 0); }
		m.coinDollarIconTransform = Sp("CoinIcon", shop, "kitty_coin", -400, 900, true).transform;

		// packet (billing) window
		var pay = Layer("PayWindow", u);
		m.popItemInfo = pay;
		m.popItemInfo_Title = Tx("PayTitle", pay, "", 0, 300);
		m.popItemInfo_Info = Tx("PayInfo", pay, "", 0, 100);
		m.popItemInfo_Error = Tx("PayError", pay, "", 0, -50);
		m.popItemInfo_pricd_s = Tx("PriceSmall", pay, "", 0, -150);
		m.popItemInfo_pricd_b = Tx("PriceBig", pay, "", 0, -150);
		Btn("PayConfirm", pay, m.ConfimBuyItemButton, 0, -300);
		Btn("PayClose", pay, m.ClosePopItemInfo, 350, 350);

		m.testMsg = Tx("TestMsg", u, "", 0, -1050);
		m.giftLayerPrefab = Pf("GiftLayer", GiftLayer);
		m.fireworkPrefab = Pf("Firework", () => { var t = R("Firework", null); Add<ParticleSystem>(t); return t; });
		var fps = Add<KTFPS>(R("FPSCounter", u, -500, 1050));
		fps.showFPS = Tx("FPS", fps.transform, "");

		// windows last, so they show above everything
		var w = R("Windows", u);
		w.sizeDelta = new Vector2(1242, 2208);
		var wh = Add<ROWindowsHelper>(w);
		m.windowsHelper = wh;
		// Black layers cover what is below with black at 0.7 alpha; Block reads their sorting
		// orders.
		wh.blackLayerPrefab = Pf("BlackLayer", () => { var r = R("BlackLayer", null); Add<Canvas>(r); var i = Add<Image>(r); i.color = new Color(0, 0, 0, 0.7f); return r; });
		wh.confirmWindowPrefab = Pf("ConfirmWindow", () => Confirm("ConfirmWindow", true));
		// The about window is the only one whose Reject button is hidden.
		wh.aboutWindowPrefab = Pf("AboutWindow", () => Confirm("AboutWindow", false));
		wh.confirmWindowPrefab_noCoins = Pf("NoCoinsWindow", () => Confirm("NoCoinsWindow", true));
		wh.confirmWindowPrefab_buyDone = Pf("BuyDoneWindow", () => Confirm("BuyDoneWindow", true));
		wh.confirmWindowPrefab_Fever = Pf("FeverWindow", () => Confirm("FeverWindow", true));
		wh.loadingWindowPrefab = Pf("LoadingWindow", () =>
		{
			var r = Layer("LoadingWindow", null, true);
			Tx("Text", r, "Loading...");
			Add<SpriteRenderer>(Go("Circle", r));
			return r;
		});
	}

	// confirm window: its buttons call its own controller
	static Transform Confirm(string n, bool reject)
	{
		var r = Layer(n, null, true);
		var c = Add<ROConfirmController>(r);
		Tx("ContentText", r, "");
		Tx("TitleText", R("Title", r, 0, 300), "");
		// Each button reports its choice to the window's controller before dismissing it; true for
		// Confirm, false for Reject.
		Btn("Confirm", r, () => { c.ConfirmWindowCall(true); c.DismissWindow(); }, 0, -390);
		var rj = Btn("Reject", r, () => { c.ConfirmWindowCall(false); c.DismissWindow(); }, -247, -390);
		if (!reject) Off(rj.transform);
		return r;
	}

	static Transform GiftLayer()
	{
		var r = Layer("GiftLayer", null, true);
		var g = Go("GameObject", r);
		// The head is a child of the gift sprite, 0.5 above it.
		Sp("head", Sp("gift", g, "kitty_gift").transform, "kitty_gift_head", 0, 0.5f);
		// Firework, cat, coin, banner and close button all start hidden.
		Off(Add<ParticleSystem>(Go("firework", g)).transform);
		var cat = Off(Sp("cat", g, "kitty_cat01").transform);
		Off(Sp("coin", cat, "kitty_coin_big").transform);
		var b = Off(R("banner", r, 0, -400));
		Tx("Text", b, "");
		Off(Btn("close", r, null, 0, -700).transform);
		return r;
	}

	public static void Phrases(LeanLocalization l)
	{
		// Most keys are also their English text, so a missing translation still reads as English.
		P(l, "COINS", "COINS", "金币");
		P(l, "COINS_NOT_ENOUGH", "Not enough coins!", "金币不足！");
		P(l, "CONGRATS!", "CONGRATS!", "恭喜！");
		P(l, "WOW! You get {0} coins!", "WOW! You get {0} coins!", "哇！你获得了{0}个金币！");
		P(l, "Christmas Gift!", "Christmas Gift!", "圣诞礼物！");
		P(l, "Finish the mission to unlock it.", "Finish the mission to unlock it.", "完成任务即可解锁。");
		P(l, "HOW TO PLAY", "HOW TO PLAY", "玩法");
		P(l, "HOWTOPLAY", "Tap to jump to the other row of paddles. Every landing scores; five in a row score double. Grab the coins and keep clear of the spikes!",
			"点击屏幕跳到另一排踏板上。每次落地得分，连续五次得双倍分。收集金币，小心尖刺！");
		P(l, "Video not viewed complete.", "Video not viewed complete.", "视频未看完。");
		P(l, "Christmas", "Christmas", "圣诞节");
		// The English text ends in a space, so text joined after it doesn't run on.
		P(l, "Mission:", "Mission: ", "任务：");
		P(l, "Open Christmas Gift!", "Open Christmas Gift!", "打开圣诞礼物！");
		P(l, "Wait until Christmas to get a present!", "Wait until Christmas to get a present!", "等到圣诞节才能领取礼物！");
		// cat names (RKLogicManager's phrase keys) and mission texts
		string[] zh = { "小猫咪", "招财猫", "虎斑猫", "橘猫", "雪球", "影子", "三花猫", "暹罗猫", "波斯猫", "水手猫",
			"海盗猫", "厨师猫", "忍者猫", "宇航员猫", "圣诞猫", "国王猫", "火焰猫", "冰霜猫", "雷电猫" };
		// The Chinese names follow the cat list by index; any cat past the end of zh uses its own
		// name in both languages.
		var cats = RKLogicManager.GetInstance().charInfos;
		for (int i = 0; i < cats.Count; i++) P(l, cats[i]._name, cats[i]._name, i < zh.Length ? zh[i] : cats[i]._name);
		P(l, "MISSION_SHARE", "Share the game", "分享游戏");
		P(l, "MISSION_VIDEO", "Watch videos", "观看视频");
		P(l, "MISSION_PLAY", "Play rounds", "玩游戏局数");
	}

	// ---- helpers for the example and the tests
	static IEnumerable<GameObject> Live()
	{
		// Copies Host.Objects first, so callers can create or destroy objects while this is
		// enumerated; destroyed and inactive objects are skipped.
		foreach (var g in new List<GameObject>(Host.Objects)) if (g && g.activeInHierarchy) yield return g;
	}
	static T Up<T>(Transform t) where T : Component
	{
		// Walks from t up through its parents and returns the first T found, or null at the root.
		for (; t; t = t.parent) { var c = t.GetComponent<T>(); if (c) return c; }
		return null;
	}
	// the sorting order of the topmost shown black layer (it catches the clicks below it)
	static readonly System.Reflection.FieldInfo layers = typeof(ROWindowsHelper).GetField("blackLayers", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
	static int Block()
	{
		// int.MinValue means no black layer is shown, so any reachable order beats it.
		int b = int.MinValue;
		var w = ROWindowsHelper.getInstance();
		if (w && w.gameObject.activeInHierarchy)
			foreach (var t in (List<Transform>)layers.GetValue(w)) if (t) b = Math.Max(b, t.GetComponent<Canvas>().sortingOrder);
		return b;
	}
	/// <summary>
	/// A disabled or non-interactable button is never clickable, whatever its layer.
	/// </summary>
	public static bool Clickable(Button b) { return b && b.enabled && b.interactable && Reachable(b.transform); }
	// active, in an interactable group, and not under a black layer
	static bool Reachable(Transform b)
	{
		if (!b.gameObject.activeInHierarchy) return false;
		// The order is taken from the nearest Canvas with overrideSorting and is 0 when there is
		// none. A button at order 5 above a black layer at 3 is reachable; at order 0 it is
		// blocked by any black layer at 0 or more.
		int order = 0;
		bool found = false;
		for (var t = b; t; t = t.parent)
		{
			var g = t.GetComponent<CanvasGroup>();
			// One non-interactable CanvasGroup anywhere above the button blocks it.
			if (g && !g.interactable) return false;
			var c = t.GetComponent<Canvas>();
			if (!found && c && c.overrideSorting) { order = c.sortingOrder; found = true; }
		}
		return order > Block();
	}
	public static List<Button> Buttons()
	{
		var l = new List<Button>();
		foreach (var g in Live()) { var b = g.GetComponent<Button>(); if (b && Clickable(b)) l.Add(b); }
		return l;
	}
	public static bool Click(string name)
	{
		// The first match in Host.Objects order wins; onClick is invoked directly, with no pointer
		// event.
		foreach (var b in Buttons()) if (b.name == name) { b.onClick.Invoke(); return true; }
		return false;
	}
	// a tap on the play area: the mouse button, and the touch area's PointerDown when nothing covers it
	public static void Tap()
	{
		// The mouse press is always sent; PointerDown is only added when a live TouchArea exists
		// and no black layer is shown.
		Host.PressMouse();
		var k = KTGameController.Instance;
		if (!k) return;
		// Stops at the first TouchArea, whether or not it passed the tap on.
		foreach (var g in Live()) if (g.name == "TouchArea") { if (Block() == int.MinValue) k.PointerDown(); return; }
	}
	// a drag of the shop's snap scroll by dx, then the release
	public static bool Drag(float dx)
	{
		foreach (var g in Live())
		{
			var s = g.GetComponent<ScrollRectSnap>();
			if (!s || !Reachable(g.transform)) continue;
			// Starts the drag, moves the content by dx, runs one frame and then releases, so the
			// snap sees the moved content; only the first reachable snap scroll is used.
			s.OnDrag();
			var p = s.scroll.content.localPosition;
			p.x += dx;
			s.scroll.content.localPosition = p;
			Host.Step();
			s.DragEnd();
			return true;
		}
		return false;
	}
	// would a jump now land on a paddle (the same probe as KTGameController.Jump)?
	public static bool WillLand()
	{
		var k = KTGameController.Instance;
		if (!k || !k.isInGame || k.hero.isJumping) return false;
		var h = k.hero;
		// A cat below y 0 is on the lower row, so a jump goes up.
		bool up = h.transform.position.y < 0;
		float sp = k.upLine.speedPerSecond, t = 0.15f, sz = 0.8f;
		// The probe's lower edge is the target row's y (0.2 lower for the upper row) plus the
		// hero's half height.
		var pos = new Vector3(h.transform.position.x, (up ? k.upLine.transform.position.y - 0.2f : k.bottomLine.transform.position.y) + h.GetComponent<BoxCollider2D>().bounds.extents.y, 0);
		var r = new Rect();
		r.center = pos;
		r.size = new Vector2(sz, 0.7f);
		// Setting size keeps the rect's corner at pos, so this subtraction places it. The shift is
		// 0.15 * speed * 0.3: at speed 2 it is 0.09, so the left edge lands at x - 0.31 going up
		// and x - 0.49 going down.
		r.x -= up ? sz / 2f - t * sp * 0.3f : sz / 2f + t * sp * 0.3f;
		return (up ? k.upLine : k.bottomLine).FindOverlappedPaddleByRect(r, t) != null;
	}
	// what a jump now would do: "spike" (crosses a raised spike), "miss", "coin" (lands and takes the
	// coin on the way), "land"; "-" when the cat can't jump
	public static string Aim()
	{
		var k = KTGameController.Instance;
		// "-" covers no controller, not in game, game ended, dropping, or already jumping.
		if (!k || !k.isInGame || k.gameEnded || k.isRipDropping || k.hero.isJumping) return "-";
		float x = k.hero.transform.position.x;
		if (bombFieldRef && bombFieldRef.gameObject.activeInHierarchy)
			foreach (Transform s in bombFieldRef) if (s.GetComponent<BoxCollider2D>().enabled && Mathf.Abs(s.position.x - x) < 0.7f) return "spike";
		if (!WillLand()) return "miss";
		var c = k.currentCoin;
		// The coin counts only when the jump lands, its collider is enabled and it lies within 0.7
		// in x.
		return c && c.GetComponent<BoxCollider2D>().enabled && Mathf.Abs(c.position.x - x) < 0.7f ? "coin" : "land";
	}
	// steps frames (at most max seconds) until Aim() is one of want, then taps
	public static bool TapWhen(float max, params string[] want)
	{
		// Each check runs one 1/60 s frame, so max 10 allows about 600 checks; Aim is checked
		// before stepping, so an aim that already fits taps at once.
		for (float w = 0; w < max; w += 1f / 60f)
		{
			if (Array.IndexOf(want, Aim()) >= 0) { Tap(); return true; }
			Host.Step();
		}
		return false;
	}

	static string Name(GameObject g)
	{
		var n = g.name;
		// Generic names get their parent's name in front: "ComboNum" under "com" prints as
		// "com/ComboNum".
		if ((n == "Text" || n.EndsWith("Num") || n == "Multiplier" || n == "score" || n == "best") && g.transform.parent) n = g.transform.parent.name + "/" + n;
		return n;
	}
	static bool Shown(Transform t)
	{
		// UI more than 800 canvas units from the centre in x counts as slid off the screen.
		if (t.root.name == "UIManager" && Mathf.Abs(t.position.x) > 800) return false; // slid off the canvas
		// Any CanvasGroup above with alpha under 0.01 hides the object.
		for (; t; t = t.parent) { var g = t.GetComponent<CanvasGroup>(); if (g && g.alpha < 0.01f) return false; }
		return true;
	}
	public static string Screen()
	{
		var sb = new StringBuilder();
		var k = KTGameController.Instance;
		bool game = Current == "game" && k;
		// Prefs that were never set read as 0: no coins, no best, music and sound on; a 1 turns
		// music or sound off.
		sb.AppendLine("[" + Current + "] score " + (game ? k.gameScore : 0) + " | coins " + PlayerPrefs.GetInt(RKLogicManager.USER_COINS, 0)
			+ " | best " + PlayerPrefs.GetInt(RKLogicManager.USER_BEST, 0) + " | timeScale " + Time.timeScale + " | music " + (PlayerPrefs.GetInt(RKLogicManager.USER_MUSIC_OFF, 0) == 1 ? "off" : "on")
			+ " | sound " + (PlayerPrefs.GetInt(RKLogicManager.USER_SOUND_OFF, 0) == 1 ? "off" : "on") + " | t " + Time.time.ToString("0.00"));
		if (Current == "preload")
			foreach (var g in Live()) if (g.name == "Bg") sb.AppendLine("opening image: " + (g.GetComponent<Image>().sprite != null && g.GetComponent<Image>().color.a > 0.01f ? "shown" : "none"));
		var tx = new List<string>();
		foreach (var g in Live())
		{
			if (!Shown(g.transform)) continue;
			var t = g.GetComponent<Text>();
			// Line breaks become a literal \n, so each text stays on the one line.
			if (t && t.enabled && t.color.a > 0.01f && !string.IsNullOrEmpty(t.text)) tx.Add(Name(g) + " \"" + t.text.Replace("\r", "").Replace("\n", "\\n") + "\"");
			var m = g.GetComponent<tk2dTextMesh>();
			if (m && m.color.a > 0.01f && !string.IsNullOrEmpty(m.text)) tx.Add(Name(g) + " \"" + m.text + "\"");
		}
		sb.AppendLine("texts: " + string.Join(" | ", tx));
		var bs = new List<string>();
		foreach (var b in Buttons()) bs.Add(b.name);
		sb.AppendLine("buttons: " + string.Join(" ", bs));
		// The sprite, background and aim lines only appear in the game scene.
		if (game)
		{
			var s = new StringBuilder("sprites: hero " + (heroRef ? heroRef.visual.CurrentSprite.name : "-"));
			var rd = RKUIManager.GetInstance() ? RKUIManager.GetInstance().tapToStartText : null;
			if (rd && rd.gameObject.activeInHierarchy && rd.GetComponent<tk2dSprite>().color.a > 0.01f) s.Append(" | ready/go " + rd.GetComponent<tk2dSprite>().CurrentSprite.name);
			s.Append(" | bg " + k.bgSprite.CurrentSprite.name);
			var up = new List<string>();
			if (bombFieldRef && bombFieldRef.gameObject.activeInHierarchy)
				for (int i = 0; i < bombFieldRef.childCount; i++)
				{
					var sl = bombFieldRef.GetChild(i);
					if (sl.GetComponent<BoxCollider2D>().enabled) up.Add(sl.name);
				}
			s.Append(" | spikes " + (bombFieldRef && bombFieldRef.gameObject.activeInHierarchy ? (up.Count > 0 ? string.Join(",", up) : "down") : "off"));
			s.Append(" | christmas " + (RKLogicManager.GetInstance().isChristmas ? "on" : "off"));
			if (xmasRef && xmasRef.gameObject.activeInHierarchy) s.Append(" (button " + xmasRef.GetComponent<Button>().image.sprite.name + ")");
			foreach (var g in Live())
			{
				if (g.name == "newBest") s.Append(" | new best");
				if (g.name == "BuyIcon" && g.GetComponent<tk2dSprite>().color.a > 0.01f) s.Append(" | buy icon " + g.GetComponent<tk2dSprite>().CurrentSprite.name);
			}
			var sw = PersistentSingleton<TorsaVo.ZSwitch>.Instance;
			s.Append(" | ad switches inject " + (sw.ShowAd_Interstitial ? "on" : "off") + " banner " + (sw.ShowAd_Banner ? "on" : "off"));
			if (k.currentCoin) s.Append(" | coin " + k.currentCoin.position.x.ToString("0.0") + "," + k.currentCoin.position.y.ToString("0.00"));
			sb.AppendLine(s.ToString());
			var bg = new List<string>();
			foreach (var g in Live())
				if (g.GetComponent<KTCCd>()) bg.Add(g.name.Replace("(Clone)", "") + " " + g.transform.position.x.ToString("0.0"));
				else if (g.name == "Clouds" || g.name == "Snow") bg.Add(g.name.ToLower() + " " + g.transform.GetChild(0).localPosition.ToString());
			sb.AppendLine("background: " + string.Join(" | ", bg));
			// The aim line is printed only during a round that hasn't ended.
			if (k.isInGame && !k.gameEnded) sb.AppendLine("aim: " + (k.isRipDropping ? "dying" : k.hero.isJumping ? "jumping" : Aim()) + " | cat x " + k.hero.transform.position.x.ToString("0.0") + " | combo " + k.comboCount + " x" + k.scoreMutiplier + " | speed " + k.upLine.speedPerSecond);
		}
		// If the log got shorter (after a reset) printing starts over at 0; every entry after that
		// is printed once.
		if (lastLog > Host.Logs.Count) lastLog = 0;
		for (; lastLog < Host.Logs.Count; lastLog++) sb.AppendLine("log: " + Host.Logs[lastLog]);
		return sb.ToString();
	}
	// forget the printed logs (after Host.Reset)
	public static void ResetLog() { lastLog = Host.Logs.Count; }
}
