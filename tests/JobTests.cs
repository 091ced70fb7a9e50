/*
 * These xUnit tests drive the game by feeding text command lines to Program.Run and then checking
 * scene names, UI texts, widget alphas, prefs and physics. Play resets the static state the tests
 * share (prefs, quit flag, time scale, input axes, navigation state, store paid flag,
 * reachability), loads StartScene and runs the given lines. Run adds more lines to the same
 * session without any reset. Because that state is static, the assembly attribute turns off
 * parallel runs so tests go one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game from StartScene as the host does, on a fresh install, online, then types lines.
public class JobTests
{
	/// <summary>
	/// A static constructor runs once, before the type's first use, so scenes are registered once
	/// for every test.
	/// </summary>
	static JobTests()
	{
		Scenes.Register();
	}

	static void Play(params string[] lines)
	{
		// Wiping prefs makes each test a fresh install, so an ads flag, a bought pod or a volume
		// set by an earlier test cannot leak in.
		PlayerPrefs.DeleteAll();
		PlayerLoop.quit = false;
		Time.timeScale = 1;
		Input.axes.Clear();
		Navigation.State = Navigation.WindowState.None;
		// With paid off the store declines purchases; tests that want success set it after Play.
		StoreStandIn.paid = false;
		// Every test starts online; offline tests switch reachability after Play.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Run("load StartScene");
		Run(lines);
	}

	/// <summary>
	/// Lines run in the given order; an empty list does nothing.
	/// </summary>
	static void Run(params string[] lines)
	{
		foreach(string line in lines)
		{
			Program.Run(line);
		}
	}

	/// <summary>
	/// Assumes an active object of that name exists; a missing name throws instead of returning
	/// null.
	/// </summary>
	static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	static float Slot(string sliderBack, string slot)
	{
		// The tests read alpha 1 as a lit rating slot and 0 as an unlit one.
		return GameObject.Find(sliderBack).transform.FindChild(slot).GetComponent<UI2DSprite>().alpha;
	}

	[Fact]
	public void StartUpConfigLoadsMainMenuWithTextsOfSelectedLanguage()
	{
		Play("wait 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// A readable config leaves both the banner and the test flag off.
		Assert.False(StartParser.banner || StartParser.isTest);
		Assert.Equal("COMET", Find<UILabel>("NamePodsLabel").text);
		Assert.Equal("HANDLING", Find<UILabel>("handlingLabel").text);
	}

	[Fact]
	public void UnreadableConfigGivesFallbackAndNoSharedLanguageGivesKeys()
	{
		// The original URL is kept so the finally block can restore it for later tests.
		string file = Path.GetTempFileName(), url = Scenes.configUrl;
		try
		{
			// An unreachable config turns on banner and test mode, leaves screenshot mode off and
			// still gives the built-in English words.
			Scenes.configUrl = "file:///nonexistent/config.json";
			Play("wait 1");
			Assert.True(StartParser.banner && StartParser.isTest && !StartParser.isScreenshot);
			Assert.Equal("COMET", Words.GetWords("pod1"));
			// The build language EN is not among the available languages (DE only), so the lookup
			// returns the key itself.
			File.WriteAllText(file, "{\"projectInfo\":{\"availableLanguages\":[\"DE\"]},\"buildParams\":{\"build_type\":\"test\",\"language\":[\"EN\"]}}");
			Scenes.configUrl = new Uri(file).AbsoluteUri;
			Play("wait 1");
			Assert.Equal("pod1", Words.GetWords("pod1"));
		}
		finally
		{
			Scenes.configUrl = url;
			File.Delete(file);
		}
	}

	[Fact]
	public void ParserWithoutNextSceneDestroysItselfAfterTimeToDestroy()
	{
		Play();
		GameObject parser = GameObject.Find("Parser");
		// With auto-loading off and destruction requested, the parser should still exist after 0.5
		// s and be gone by 1.5 s, with no scene change.
		parser.GetComponent<StartParser>().automaticlyLoadNextScene = false;
		parser.GetComponent<ParserTweeker>().shallDestroy = true;
		Run("wait 0.5");
		Assert.NotNull(GameObject.Find("Parser"));
		Run("wait 1");
		// A destroyed Unity object compares equal to null, so the old reference is enough to check
		// it.
		Assert.True(parser == null && Application.loadedLevelName == "StartScene");
	}

	[Fact]
	public void BrowsingShowsPodRatingsAndLockTurnsCameraAndShinesBorder()
	{
		Play("wait 1", "call MainMenu NextPod");
		float least = 1, most = 0;
		// Over 100 frames the border alpha must fall below 0.05 and rise above 0.95, so it pulses
		// across almost its whole range.
		for(int i = 0; i < 100; i++)
		{
			PlayerLoop.Frame();
			least = Math.Min(least, Find<UIWidget>("border").alpha);
			most = Math.Max(most, Find<UIWidget>("border").alpha);
		}
		Assert.True(least < 0.05f && most > 0.95f);
		Assert.Equal("FALCON", Find<UILabel>("NamePodsLabel").text);
		// FALCON's speed lights slot 4 but not 5, and its handling does not reach slot 5.
		Assert.Equal(new float[] { 1, 0, 0 }, new float[] { Slot("speedSliderBack", "4"), Slot("speedSliderBack", "5"), Slot("handlingSliderBack", "5") });
		Assert.Equal("BUY 0.99$", Find<UILabel>("buyLabel").text);
		Assert.NotNull(GameObject.Find("lockIcon"));
		// A forward vector with x within ±0.01 means the camera faces straight along its axis.
		Assert.InRange(GameObject.Find("Main Camera").transform.forward.x, -0.01f, 0.01f);
		Run("call MainMenu NextPod", "call MainMenu NextPod");
		Assert.Equal("VIPER", Find<UILabel>("NamePodsLabel").text);
		Run("call MainMenu PrevPod", "call MainMenu PrevPod", "call MainMenu PrevPod");
		Assert.Equal("COMET", Find<UILabel>("NamePodsLabel").text);
		// The first pod shows no buy button.
		Assert.Null(GameObject.Find("buyBTN"));
	}

	[Fact]
	public void StartGameDrivesTheChosenPodInLevel()
	{
		// From this one second onward, Car2 must pass z 1 while Car1 and Car3 are gone.
		Play("wait 1", "call MainMenu NextPod", "call MainMenu StartGame", "wait 1");
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Car1") ?? GameObject.Find("Car3"));
		Assert.True(GameObject.Find("Car2").transform.position.z > 1);
	}

	[Fact]
	public void StoreDeclinesByDefault()
	{
		bool failed = false;
		Action onFail = delegate { failed = true; };
		IAP.fail += onFail;
		Play("wait 1", "call MainMenu NextPod", "call MainMenu BuyPod", "call MainMenu RemoveADS");
		// The handler is removed so the static event keeps no delegate from this test.
		IAP.fail -= onFail;
		Assert.True(failed);
		Assert.True(Find<PodInMenu>("Pod2").isLock);
		Assert.NotNull(GameObject.Find("removeAdsBTN"));
	}

	[Fact]
	public void PaidPodAndRemoveAdsLastToLaterStarts()
	{
		Play("wait 1", "call MainMenu NextPod");
		StoreStandIn.paid = true;
		Run("call MainMenu BuyPod", "call MainMenu RemoveADS");
		Assert.NotNull(GameObject.Find("playBTN"));
		Assert.Null(GameObject.Find("removeAdsBTN"));
		// Reloading MainMenu checks that the bought pod and the removed ads outlast a scene load,
		// while Pod3 stays locked.
		Run("load MainMenu", "wait 0.1");
		Assert.False(Find<PodInMenu>("Pod2").isLock);
		Assert.True(Find<PodInMenu>("Pod3").isLock);
		Assert.Null(GameObject.Find("removeAdsBTN"));
	}

	[Fact]
	public void AskPopupOpensEveryThirdCheckUnlessAdsRemoved()
	{
		// Two pod changes leave the popup closed, and the third change (PrevPod) opens it.
		Play("wait 1", "call MainMenu NextPod", "call MainMenu NextPod");
		Assert.Null(GameObject.Find("askWindow"));
		Run("call MainMenu PrevPod");
		Assert.NotNull(GameObject.Find("askWindow"));
		Run("key Escape");
		Assert.Null(GameObject.Find("askWindow"));
		Assert.Equal(MainMenu.State.None, MainMenu.Single.currentState);
		// With the ads flag set, three more changes, which would reach the next third, open
		// nothing.
		PlayerPrefs.SetInt("ads", 1);
		Run("call MainMenu NextPod", "call MainMenu NextPod", "call MainMenu NextPod");
		Assert.Null(GameObject.Find("askWindow"));
	}

	[Fact]
	public void SettingsOpenAndEscapeClosesThem()
	{
		Play("wait 1", "call MainMenu OpenSettings", "wait 1");
		Assert.Equal(1, Find<UIPanel>("settingsPanel").alpha);
		// While settings are open the characteristics panel sits at x 2500 and goes back to 0 on
		// close.
		Assert.Equal(2500, GameObject.Find("CharacteristicsPanel").transform.localPosition.x);
		Run("key Escape", "wait 1");
		Assert.Equal(0, Find<UIPanel>("settingsPanel").alpha);
		Assert.Equal(0, GameObject.Find("CharacteristicsPanel").transform.localPosition.x);
	}

	[Fact]
	public void OfflineBuyingOpensNoInternetWindowAndClosingGivesEscapeBack()
	{
		Play("wait 1");
		Application.internetReachability = NetworkReachability.NotReachable;
		// Each offline purchase attempt should add one interstitial showing, hence shown + 2
		// below.
		int shown = AMEvents.Ad.Interstitial.shown;
		Run("call MainMenu RemoveADS");
		Assert.NotNull(GameObject.Find("NoInternetWindow"));
		Run("key Escape", "call MainMenu BuyPod");
		Assert.NotNull(GameObject.Find("NoInternetWindow"));
		Run("key Escape");
		Assert.Null(GameObject.Find("NoInternetWindow"));
		Assert.Equal(shown + 2, AMEvents.Ad.Interstitial.shown);
		// A final Escape after the window closes must reach the main menu and quit.
		Run("key Escape");
		Assert.True(PlayerLoop.quit);
	}

	[Fact]
	public void NoInternetWindowOverSettingsAndAskPopupClosesToSettings()
	{
		// Open, close, open leaves settings open under the offline window.
		Play("wait 1", "call MainMenu OpenSettings", "call MainMenu CloseSettings", "call MainMenu OpenSettings");
		Application.internetReachability = NetworkReachability.NotReachable;
		Run("call MainMenu BuyPod", "key Escape");
		Assert.False(AskRemoveAds.isOpenAskWindow);
		Assert.Equal(MainMenu.State.openSettings, MainMenu.Single.currentState);
	}

	[Fact]
	public void EscapeQuitsMainMenuWithNothingOpen()
	{
		Play("wait 1", "key Escape");
		Assert.True(PlayerLoop.quit);
	}

	[Fact]
	public void VolumesStartAtHalfAndMovedSliderIsKeptForLaterScenes()
	{
		Play("wait 1");
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("Music"));
		Run("slider SoundSlider 0.8", "slider MusicSlider 0.3");
		// The music slider sets the settings panel's AudioSource volume.
		Assert.Equal(0.3f, Find<AudioSource>("settingsPanel").volume);
		Run("load Level", "wait 0.1");
		Assert.Equal(0.8f, Find<UISlider>("SoundSlider").value);
		Assert.Equal(0.3f, Find<AudioSource>("Navigation").volume);
	}

	[Fact]
	public void EscapePausesAndResumesAndLeavesOptionsForPause()
	{
		Play("load Level", "wait 0.1", "key Escape");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Find<UIPanel>("PauseBackground").alpha);
		Run("key Escape");
		Assert.Equal(1, Time.timeScale);
		// Options is forced directly; Escape from it should go back to the pause view, not resume.
		Navigation.State = Navigation.WindowState.Options;
		Find<UIWidget>("OptionsContainer").alpha = 1;
		Run("key Escape");
		Assert.Equal(0, Find<UIWidget>("OptionsContainer").alpha);
		Assert.Equal(1, Find<UIWidget>("PauseContainer").alpha);
		Assert.Equal(Navigation.WindowState.Pause, Navigation.State);
	}

	[Fact]
	public void TrackMenuShowsLapsAndTogglesTrackPanel()
	{
		Play("load Menu 1", "wait 0.1");
		Assert.Equal("LAPS 3", Find<UILabel>("LapsCountLabel").text);
		Assert.Equal("Track 1", Find<UILabel>("TrackNameLabel").text);
		// Loading the menu while in SelectTrack state shows the track panel and hides the logo.
		Navigation.State = Navigation.WindowState.SelectTrack;
		Run("load Menu 1");
		Assert.Equal(1, Find<UIWidget>("SelectTrackContainer").alpha);
		Assert.Equal(0, Find<UITexture>("Logo").alpha);
	}

	[Fact]
	public void PodThrustsTurnsAndLogsTheWallItHits()
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Play("load Level", "axis Horizontal 1", "wait 4");
		// The console is restored before asserting on the captured log.
		Console.SetOut(console);
		Assert.Contains("Collider with:WallRight", log.ToString());
		Play("load Level", "wait 1");
		float speed = Find<Rigidbody>("Car1").velocity.z;
		Play("load Level");
		// Half a second of waiting at double time scale is expected to reach the forward speed of
		// one second at normal scale, within 1 either way.
		Time.timeScale = 2;
		Run("wait 0.5");
		Assert.InRange(Find<Rigidbody>("Car1").velocity.z, speed - 1, speed + 1);
	}

	[Fact]
	public void PodLiftsNearGroundStaysUnderHeightMaxCapsClimbAndBrakes()
	{
		Play("load Level", "wait 0.1");
		Rigidbody body = Find<Rigidbody>("Car1");
		body.transform.position = new Vector3(0, 1, 0);
		// At height 1, a 0.02 s step must give the pod upward velocity.
		Run("wait 0.02");
		Assert.True(body.velocity.y > 0);
		body.transform.position = new Vector3(0, 10, 0);
		Run("wait 0.02");
		// From height 10, one 0.02 s step must bring the pod to 4 or lower.
		Assert.True(body.transform.position.y <= 4);
		body.velocity = new Vector3(0, -5, 10);
		// Starting from a 5 fall and 10 forward, Jump must cut the fall to under 1.2 and the
		// forward speed to below 9.8.
		Run("axis Jump 1");
		Assert.True(body.velocity.y > -1.2f);
		Assert.True(body.velocity.z < 9.8f);
	}
}
