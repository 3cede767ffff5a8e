/*
 * Main menu and store checks, all through the example's scenes. Menu resets the engine, sets the
 * platform and any owned upgrade, and builds the menu scene. Tests then tap buttons, load maps and
 * read the results through labels, PlayerPrefs, the game-center call list, and lines printed to
 * the console. Those printed lines are how URL opens, billing requests and ad requests show up.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests
{
	const RuntimePlatform Desktop = RuntimePlatform.LinuxPlayer, Phone = RuntimePlatform.IPhonePlayer;
	/// <summary>
	/// This line is printed when an upgrade is tapped on Android.
	/// </summary>
	const string Store = "OpenURL: market://details?id=com.example.goat.pro";

	// The example's scenes; the menu's Controller gets isProVersion before it wakes.
	static Controller Menu(RuntimePlatform platform = Desktop, bool pro = false, string owned = null)
	{
		Engine.Reset();
		Application.platform = platform;
		// Unlike MapTests, the upgrade key is stored before the menu scene loads.
		if (owned != null)
			PlayerPrefs.SetString(owned, "true");
		Engine.AddScene("MainMenuScene", () => { Scenes.MainMenu(); Host.Find("Controller").GetComponent<Controller>().isProVersion = pro; });
		for (int i = 1; i <= 4; i++)
			Engine.AddScene("GamePlayScene" + i, Scenes.GamePlay);
		Application.LoadLevel("MainMenuScene");
		Engine.Run(0.04f);
		return Controller.SharedController();
	}

	static void Go(string button)
	{
		Host.Tap(button);
		Engine.Run(0.04f);
	}

	static void Back()
	{
		Application.LoadLevel("MainMenuScene");
		Engine.Run(0.04f);
	}

	// A plain prop set against the goat: the contact is the player's touch.
	static void Touch(string name)
	{
		GameObject prop = Scenes.Make(name, GoatController.SharedController().transform.position + new Vector3(0, 0, 1));
		prop.AddComponent<BoxCollider>();
		prop.AddComponent<ObjectScript>();
		Engine.Frame();
	}

	/// <summary>
	/// Holds every game-center request as one string each, in the order made; tests compare it
	/// exactly.
	/// </summary>
	static List<string> Calls { get { return KTGameCenter.SharedCenter().calls; } }
	static string Text(string label) { return Host.Find(label).GetComponent<UILabel>().text; }

	[Fact]
	public void MainMenuOpens()
	{
		Controller c = Menu();
		Assert.Equal(c.freeGCId, Controller.leaderboardId);
		Assert.Null(Host.Find("Loading"));
		Assert.NotNull(Host.Find("Normal"));
		Assert.Equal("High Score: 0", Text("ScoreLabel"));
		Assert.Null(Host.Find("RiderToggle"));
		Assert.NotNull(Host.Find("Lock3"));
		Assert.NotNull(Host.Find("Lock4"));
		Assert.NotNull(Host.Find("RestoreButton"));
		// Authenticate is sent between 0.22 and 0.26 s after the menu loads.
		Engine.Run(0.18f);
		Assert.Empty(Calls);
		Engine.Run(0.04f);
		Assert.Equal(new[] { "Authenticate" }, Calls);
		PlayerPrefs.SetInt("HighestScore", 7);
		Back();
		// The label reads HighestScore again on each menu load, and the same Controller carries
		// over.
		Assert.Equal("High Score: 7", Text("ScoreLabel"));
		Assert.Same(c, Controller.SharedController());
	}

	[Fact]
	public void ProMenuHidesLocksReadsRiderAndUsesProIds()
	{
		Controller c = Menu(Desktop, true);
		Assert.Equal(c.proGCId, Controller.leaderboardId);
		// Rider is read on the next menu load, which ticks the toggle.
		PlayerPrefs.SetInt("Rider", 1);
		Back();
		Assert.Null(Host.Find("Lock3"));
		Assert.Null(Host.Find("Lock4"));
		Assert.True(Host.Find("RiderToggle").GetComponent<UIToggle>().value);
		// Achievements are only sent on iPhone (see
		// AchievementSubmittedOnlyAtExactTargetOnIPhone).
		Application.platform = Phone;
		c.IncreasePumpkin();
		Assert.Contains("SubmitAchievement 100 pro.achievement7", Calls);
	}

	[Fact]
	public void AndroidHidesGameCenterButtonsAndSendsUpgradesToProStore()
	{
		Menu(RuntimePlatform.Android);
		Assert.Null(Host.Find("GameCenterButton"));
		Assert.Null(Host.Find("AchievementsButton"));
		Assert.Null(Host.Find("RestoreButton"));
		Assert.Null(Host.Find("RiderToggle"));
		Engine.Run(1.1f);
		foreach (string button in new[] { "Map3Button", "Map4Button", "DynamiteUnlimited", "TimeUnlimited" })
			Assert.Equal(Store, Host.Output(() => Host.Tap(button)).Trim());
		// None of the taps loads a level.
		Engine.Frame();
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void Map1AndMap2ButtonsLoadTheirMaps()
	{
		Menu();
		Host.Tap("Map1Button");
		// The tap alone swaps the Normal panel for Loading. The level itself loads on the next
		// frame.
		Assert.NotNull(Host.Find("Loading"));
		Assert.Null(Host.Find("Normal"));
		Engine.Frame();
		Assert.Equal("GamePlayScene1", Application.loadedLevelName);
		Back();
		Go("Map2Button");
		Assert.Equal("GamePlayScene2", Application.loadedLevelName);
	}

	[Fact]
	public void Map3AndMap4ButtonsStartTheirMapsForPro()
	{
		Menu(Desktop, true);
		Go("Map3Button");
		Assert.Equal("GamePlayScene3", Application.loadedLevelName);
		Back();
		Go("Map4Button");
		Assert.Equal("GamePlayScene4", Application.loadedLevelName);
	}

	[Fact]
	public void FreeMap3AndMap4OpenIPhoneLinkByIOSVersionAndNothingOnDesktop()
	{
		Menu();
		// Nothing is printed on desktop.
		Assert.Equal("", Host.Output(() => Host.Tap("Map3Button")));
		Application.platform = Phone;
		string app = "OpenURL: itms-apps://itunes.apple.com/app/id100000001";
		string reviews = "OpenURL: itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=100000001";
		// 7.0 and 10.3 get the app link; 6.1 and the unparsable X get the reviews link. 10.3 shows
		// the version is compared as a number, since as text "10" sorts before "7".
		foreach (string[] os in new[] { new[] { "iPhone OS 7.0", app }, new[] { "iPhone OS 10.3", app }, new[] { "iPhone OS 6.1", reviews }, new[] { "iPhone OS X", reviews } })
		{
			SystemInfo.operatingSystem = os[0];
			Assert.Equal(os[1], Host.Output(() => Host.Tap("Map4Button")).Trim());
		}
		Engine.Frame();
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void DynamiteAndTimeUnlimitedAskBillingAndSuccessSaves()
	{
		Controller c = Menu(Phone);
		Engine.Run(1.1f);
		// With no store, both requests print their ask line and then a failure, and nothing is
		// saved.
		string o = Host.Output(() => { Host.Tap("DynamiteUnlimited"); Host.Tap("TimeUnlimited"); });
		Assert.Contains("In-app: purchase of unlimiteddynamite asked", o);
		Assert.Contains("In-app: purchase of unlimitedtime asked", o);
		Assert.Contains("purchase failed with error no store here", o);
		Assert.False(PlayerPrefs.HasKey("DM") || PlayerPrefs.HasKey("TM"));
		GameObject menu = Host.Find("MainMenu");
		c.gameObject.SendMessage("PurchaseSuccessful", "unlimiteddynamite");
		// A successful purchase saves only its own key and reloads the menu, replacing the
		// MainMenu object.
		Engine.Run(0.04f);
		Assert.True(PlayerPrefs.HasKey("DM") && !PlayerPrefs.HasKey("TM"));
		Assert.True(menu == null);
		Assert.NotNull(Host.Find("MainMenu"));
		// Once DM is owned, its button prints nothing.
		Assert.Equal("", Host.Output(() => Host.Tap("DynamiteUnlimited")));
		c.gameObject.SendMessage("PurchaseSuccessful", "unlimitedtime");
		// Saved at once, with no frame run.
		Assert.True(PlayerPrefs.HasKey("TM"));
	}

	[Fact]
	public void RestoreButtonAsksBillingAndAnswerReachesController()
	{
		Controller c = Menu(Phone);
		Engine.Run(1.1f);
		string o = Host.Output(() => Host.Tap("RestoreButton"));
		Assert.Contains("In-app: restore asked", o);
		Assert.Contains("restore failed with error no store here", o);
		Assert.False(PlayerPrefs.HasKey("DM") || PlayerPrefs.HasKey("TM"));
		// A restored product saves only its own key, with no frame run.
		c.gameObject.SendMessage("RestoreSuccessful", "unlimitedtime");
		Assert.True(PlayerPrefs.HasKey("TM") && !PlayerPrefs.HasKey("DM"));
	}

	[Fact]
	public void RiderToggleSavesValueForMenuAndGoat()
	{
		Menu(Desktop, true);
		// The tap saves the toggle's current value.
		Host.Find("RiderToggle").GetComponent<UIToggle>().value = true;
		Host.Tap("RiderToggle");
		Assert.Equal(1, PlayerPrefs.GetInt("Rider"));
		Back();
		UIToggle toggle = Host.Find("RiderToggle").GetComponent<UIToggle>();
		Assert.True(toggle.value);
		Go("Map1Button");
		// Rider stored as 1 leaves both the goat and its ragdoll without the Rider objects; 0
		// brings them back.
		Assert.Null(Host.Find("Rider"));
		GoatController.SharedController().CreateRagdoll();
		Assert.Null(Host.Find("RiderRagdoll"));
		Back();
		Host.Find("RiderToggle").GetComponent<UIToggle>().value = false;
		Host.Tap("RiderToggle");
		Assert.Equal(0, PlayerPrefs.GetInt("Rider"));
		Go("Map1Button");
		Assert.NotNull(Host.Find("Rider"));
		GoatController.SharedController().CreateRagdoll();
		Assert.NotNull(Host.Find("RiderRagdoll"));
	}

	[Fact]
	public void GameCenterAndAchievementsButtonsOnIPhone()
	{
		Menu(Phone);
		Host.Tap("GameCenterButton");
		Host.Tap("AchievementsButton");
		Assert.Equal(new[] { "ShowLeaderboard", "ShowAchievements" }, Calls);
		// On desktop the buttons add no calls, so the count stays 2.
		Application.platform = Desktop;
		Host.Tap("GameCenterButton");
		Host.Tap("AchievementsButton");
		Assert.Equal(2, Calls.Count);
	}

	[Fact]
	public void HighScoreSavedCheeredAndSubmittedWhenTimeIsUp()
	{
		Menu(Phone);
		Go("Map1Button");
		// 7 s gets past the iPhone loading wait, so the touch counts.
		Engine.Run(7f);
		Touch("Barrel");
		Assert.Equal("Score: 1", Text("ScoreLabel"));
		// 90.5 s more runs past the end of the clock.
		Engine.Run(90.5f);
		Assert.NotNull(Host.Find("CheerLabel"));
		Assert.Equal("cheer", Host.Find("SoundManager").GetComponent<SoundManager>().hitSource.clip.name);
		Assert.Equal(1, PlayerPrefs.GetInt("HighestScore"));
		Assert.Contains("SubmitScore 1 " + Controller.leaderboardId, Calls);
	}

	[Fact]
	public void SetScoreSavesOnlyStrictlyHigher()
	{
		Controller c = Menu();
		// Only a score strictly above the stored one is saved: 0 against the initial 0 fails, then
		// 5 passes, 5 again and 4 fail, and 6 passes.
		Assert.False(c.SetScore(0));
		Assert.True(c.SetScore(5));
		Assert.False(c.SetScore(5));
		Assert.False(c.SetScore(4));
		Assert.True(c.SetScore(6));
		Assert.Equal(6, c.GetScore());
	}

	[Fact]
	public void AchievementCountsEachHitAndSubmitsAtTarget()
	{
		Menu(Phone);
		Go("Map1Button");
		Touch("Pumpkin");
		// One pumpkin touch both counts and reaches the target, so it submits at once.
		Assert.Equal(1, PlayerPrefs.GetInt("sadpop"));
		Assert.Contains("SubmitAchievement 100 free.achievement7", Calls);
	}

	[Fact]
	public void AchievementSubmittedOnlyAtExactTargetOnIPhone()
	{
		Controller c = Menu(Phone);
		int at = 0;
		for (int hit = 1; hit <= 3; hit++)
		{
			c.IncreaseStraw();
			if (Calls.Contains("SubmitAchievement 100 free.achievement6") && at == 0)
				at = hit;
		}
		// The straw achievement is submitted on the second hit only; the third does not send it
		// again.
		Assert.Equal(2, at);
		Assert.Single(Calls.FindAll(s => s.StartsWith("SubmitAchievement")));
		Application.platform = Desktop;
		PlayerPrefs.SetInt("Ccklsadka", 4);
		// On desktop nothing is submitted, whatever count is stored.
		c.IncreaseCows();
		Assert.Single(Calls.FindAll(s => s.StartsWith("SubmitAchievement")));
	}

	[Fact]
	public void HomeAndRestartButtonsInMap()
	{
		Menu();
		Go("Map1Button");
		Touch("Barrel");
		GameController game = GameController.SharedController();
		// Restart asks for an interstitial ad; the reload gives a new GameController.
		Assert.Contains("AppLovin: interstitial asked for", Host.Output(() => Host.Tap("RestartButton")));
		Engine.Run(0.04f);
		Assert.Equal("GamePlayScene1", Application.loadedLevelName);
		Assert.NotSame(game, GameController.SharedController());
		Go("HomeButton");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		// A free player without TM keeps no high score by going home; compare the next test.
		Assert.Equal(0, PlayerPrefs.GetInt("HighestScore"));
	}

	[Fact]
	public void HomeAndRestartIgnoredWhileLoadingThenSubmitForUnlimitedTimeOrPro()
	{
		foreach (bool pro in new[] { true, false })
		{
			Menu(Phone, pro, pro ? null : "TM");
			Go("Map1Button");
			GameController game = GameController.SharedController();
			Host.Tap("HomeButton");
			Host.Tap("RestartButton");
			// Home and Restart tapped during loading do nothing, so the same GameController is
			// still there after the frame.
			Engine.Frame();
			Assert.Same(game, GameController.SharedController());
			Engine.Run(7f);
			Touch("Barrel");
			// With pro or TM owned, going home submits the score and saves it as the high score.
			Go("HomeButton");
			Assert.Equal("MainMenuScene", Application.loadedLevelName);
			Assert.Contains("SubmitScore 1 " + Controller.leaderboardId, Calls);
			Assert.Equal(1, PlayerPrefs.GetInt("HighestScore"));
		}
	}

	[Fact]
	public void AdsAtStartLevelStartSessionAndRestart()
	{
		// The starting ad is asked for when the menu first opens, and the level ad when the map
		// loads.
		Assert.Contains("Android: com.unity.wrapper.LeadBoltUnity.loadAd(YOUR_LEADBOLT_STARTING_AD_ID)", Host.Output(() => Menu()));
		Assert.Contains("LeadBoltUnity.loadAd(YOUR_LEADBOLT_LEVEL_AD_ID)", Host.Output(() => Go("Map1Button")));
		// The session starts between 9.94 and 10.14 s after the map load.
		Assert.DoesNotContain("startSession", Host.Output(() => Engine.Run(9.9f)));
		Assert.Contains("Android: com.appfireworks.unity.android.AppFireworksUnity.startSession(YOUR_APPFIREWORKS_APP_KEY)", Host.Output(() => Engine.Run(0.2f)));
		Assert.Contains("AppLovin: interstitial asked for", Host.Output(() => Host.Tap("RestartButton")));
		Engine.Run(0.04f);
		// Going back home does not ask for the starting ad again.
		Assert.DoesNotContain("STARTING", Host.Output(() => Go("HomeButton")));
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void NoAdsForProOrOnceUpgradeOwned()
	{
		foreach (string owned in new[] { null, "DM", "TM" })
		{
			string o = Host.Output(() =>
			{
				// A pro player, or a player who owns DM or TM, gets no ad requests at all.
				Menu(Desktop, owned == null, owned);
				Go("Map1Button");
				Go("RestartButton");
			});
			Assert.DoesNotContain("LeadBolt", o);
			Assert.DoesNotContain("AppLovin", o);
		}
	}
}
