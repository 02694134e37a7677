using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh world with the example's scenes and plays through the scene's buttons.
public abstract class Play
{
	static bool registered;

	protected Play()
	{
		Host.Reset();
		Host.Echo = false;
		Host.Seed(3);
		SDKFactory.BillingAnswer = "1";
		SDKFactory.ChannelID = "zy001";
		if (!registered) { Scenes.Register(); registered = true; }
	}

	protected static KTGameController Game { get { return KTGameController.Instance; } }
	protected static RKUIManager UI { get { return RKUIManager.GetInstance(); } }
	protected static RKLogicManager Logic { get { return RKLogicManager.GetInstance(); } }

	protected static void LoadGame() { Application.LoadLevel(1); Host.Run(0.5f); }

	protected static void Click(string name)
	{
		Assert.True(Scenes.Click(name), "no button " + name + "\n" + Scenes.Screen());
		Host.Run(0.5f);
	}

	protected static void StartRound()
	{
		LoadGame();
		Click("Start");
		Host.Run(3f);
		Assert.True(Game.isInGame);
	}

	// waits for a jump that does what aim says (land, coin, miss, spike), taps, and lets it end
	protected static void Jump(params string[] aim)
	{
		Assert.True(Scenes.TapWhen(20, aim.Length > 0 ? aim : new[] { "land", "coin" }), "no chance to jump\n" + Scenes.Screen());
		Host.Run(0.3f);
	}

	protected static void Miss() { Jump("miss"); Host.Run(3f); }

	protected static int Pref(string key) { return PlayerPrefs.GetInt(key, 0); }
	protected static bool Unlocked(int cat) { return Pref(RKLogicManager.USER_UNLOCK_CHARACTER_AT_INDEX + cat) == 1; }
	protected static bool Logged(string s) { return Host.Logs.Exists(l => l.Contains(s)); }
	protected static string Screen() { return Scenes.Screen(); }

	protected static object Field(object o, string name)
	{
		var t = o as System.Type ?? o.GetType();
		return t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o is System.Type ? null : o);
	}

	protected static void SetStatic(System.Type t, string name, object v)
	{
		t.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, v);
	}
}
