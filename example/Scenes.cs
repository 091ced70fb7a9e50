/*
 * Builds each scene's objects in code and registers the builders with PlayerLoop; the order here
 * is the build order that Application.loadedLevel and LoadLevel index. A builder only creates
 * objects and sets fields, and Awake, OnEnable and Start come afterwards from the player loop, so
 * any field a script reads in Awake has to be set here. Parents are set through Make, so hiding an
 * object hides its whole branch from Find, show and the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ConfigsParser;
using UnityEngine;

/// <summary>
/// The game's scenes as the editor would have saved them: objects, hierarchy and inspector fields.
/// </summary>
public class Scenes
{
	public static string configUrl = new Uri(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/config.json")).AbsoluteUri;

	public static void Register()
	{
		PlayerLoop.AddScene("StartScene", StartScene);
		PlayerLoop.AddScene("MainMenu", MainMenuScene);
		PlayerLoop.AddScene("loadingScene", delegate { Make("Loading").AddComponent<LoadingScene>(); });
		PlayerLoop.AddScene("Level", Level);
		PlayerLoop.AddScene("Menu 1", Menu1);
	}

	/// <summary>
	/// An object without a parent is a scene root, and the next load destroys the roots together
	/// with their children.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null)
	{
		GameObject made = new GameObject(name);
		if(parent != null)
		{
			made.transform.parent = parent.transform;
		}
		return made;
	}

	static UILabel Label(string name, GameObject parent = null)
	{
		return Make(name, parent).AddComponent<UILabel>();
	}

	static void AddNavigation(GameObject owner)
	{
		owner.AddComponent<AudioSource>();
		Navigation navigation = owner.AddComponent<Navigation>();
		navigation.SoundSlider = Make("SoundSlider", owner).AddComponent<UISlider>();
		navigation.MusicSlider = Make("MusicSlider", owner).AddComponent<UISlider>();
	}

	static void StartScene()
	{
		GameObject parser = Make("Parser");
		parser.AddComponent<WebParseJsonConfig>().url = configUrl;
		parser.AddComponent<WordsSelectLanguage>();
		parser.AddComponent<StartParser>().automaticlyLoadNextScene = true;
		parser.AddComponent<ParserTweeker>();
	}

	static void MainMenuScene()
	{
		MainMenu menu = Make("Main Camera").AddComponent<MainMenu>();
		// Row i holds pod i's speed, acceleration and handling, so Pod2 gets 4, 3 and 4.
		int[,] ratings = { { 3, 4, 5 }, { 4, 3, 4 }, { 5, 5, 2 } };
		menu.pods = new List<GameObject>();
		for(int i = 0; i < 3; i++)
		{
			GameObject podObject = Make("Pod" + (i + 1));
			// Pods stand 10 apart at z 20: Pod1 at x -10, Pod2 at 0, Pod3 at 10.
			podObject.transform.position = new Vector3(10 * i - 10, 0, 20);
			Pod pod = podObject.AddComponent<Pod>();
			pod.numberPod = i;
			pod.speed = ratings[i, 0];
			pod.acceleration = ratings[i, 1];
			pod.handling = ratings[i, 2];
			PodInMenu inMenu = podObject.AddComponent<PodInMenu>();
			// Only Pod1 starts unlocked; PodInMenu.Awake, which runs after this builder has set
			// numberPod, unlocks pod i when the preference isBuyPods plus i is 1.
			inMenu.isLock = i > 0;
			inMenu.lookAtThis = Make("lookAtThis", podObject);
			inMenu.lookAtThis.transform.localPosition = new Vector3(0, 1, 0);
			menu.pods.Add(podObject);
		}
		menu.NamePodsLabel = Label("NamePodsLabel");
		menu.CharacteristicsPanel = Make("CharacteristicsPanel");
		menu.speedCharacteristic = Characteristic("speed", menu.CharacteristicsPanel);
		menu.accelerationCharacteristic = Characteristic("acceleration", menu.CharacteristicsPanel);
		menu.handlingCharacteristic = Characteristic("handling", menu.CharacteristicsPanel);
		menu.speedLabel = Label("speedLabel", menu.speedCharacteristic);
		menu.accelerationLabel = Label("accelerationLabel", menu.accelerationCharacteristic);
		menu.handlingLabel = Label("handlingLabel", menu.handlingCharacteristic);
		menu.playBTN = Make("playBTN");
		menu.startLabel = Label("startLabel", menu.playBTN);
		menu.buyBTN = Make("buyBTN");
		menu.buyLabel = Label("buyLabel", menu.buyBTN);
		menu.lockIcon = Make("lockIcon");
		menu.removeAdsBTN = Make("removeAdsBTN");
		menu.settingsPanel = Make("settingsPanel");
		// Hidden only by alpha 0, so the panel stays active and its sliders can still be found by
		// name.
		menu.settingsPanel.AddComponent<UIPanel>().alpha = 0;
		AddNavigation(menu.settingsPanel);
		menu.borderPanel = Make("border");
		menu.borderPanel.AddComponent<UIWidget>();
		AskRemoveAds ask = Make("askRemoveAds").AddComponent<AskRemoveAds>();
		ask.askWindow = Make("askWindow", ask.gameObject);
		ask.askWindow.SetActive(false);
		NoInternetRoot noInternet = Make("NoInternetRoot").AddComponent<NoInternetRoot>();
		noInternet.NoInternetWindow = Make("NoInternetWindow", noInternet.gameObject);
		noInternet.NoInternetWindow.SetActive(false);
		Make("IAP").AddComponent<IAP>();
	}

	static GameObject Characteristic(string name, GameObject panel)
	{
		// For speed this makes speedCharacteristic, speedSliderBack under it, and five sprites
		// named 1 to 5 under that.
		GameObject characteristic = Make(name + "Characteristic", panel);
		GameObject back = Make(name + "SliderBack", characteristic);
		for(int i = 1; i <= 5; i++)
		{
			Make(i.ToString(), back).AddComponent<UI2DSprite>();
		}
		return characteristic;
	}

	static void Level()
	{
		GameVars vars = Make("GameVars").AddComponent<GameVars>();
		vars.cars = new List<GameObject>();
		for(int i = 0; i < 3; i++)
		{
			// All three cars are built; GameVars.Awake leaves active only the one at the changePod
			// preference, 0 when unset.
			GameObject car = Make("Car" + (i + 1));
			car.transform.position = new Vector3(0, 3, 0);
			Rigidbody body = car.AddComponent<Rigidbody>();
			body.drag = 1;
			body.angularDrag = 2;
			car.AddComponent<MyCarController>().heightMax = 4;
			vars.cars.Add(car);
		}
		// The ground's top face is at y 0 and the walls' inner faces are at x -4.5 and 4.5, so the
		// cars starting at y 3 fall into a lane 9 wide.
		Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 1000));
		Box("WallLeft", new Vector3(-5, 0, 0), new Vector3(1, 20, 1000));
		Box("WallRight", new Vector3(5, 0, 0), new Vector3(1, 20, 1000));
		AddNavigation(Make("Navigation"));
		Make("PauseBackground").AddComponent<UIPanel>().alpha = 0;
		Make("PauseContainer").AddComponent<UIWidget>().alpha = 0;
		Make("OptionsContainer").AddComponent<UIWidget>().alpha = 0;
	}

	static void Box(string name, Vector3 position, Vector3 size)
	{
		GameObject box = Make(name);
		box.transform.position = position;
		box.AddComponent<Collider>().size = size;
	}

	static void Menu1()
	{
		AddNavigation(Make("Navigation"));
		Label("LapsCountLabel");
		Label("TrackNameLabel");
		Make("SelectTrackContainer").AddComponent<UIWidget>().alpha = 0;
		Make("Logo").AddComponent<UITexture>();
	}
}
