/*
 * Registers one builder per scene name with SceneManager; when a scene loads, its builder makes
 * that scene's objects in code. Each builder adds the game's components, fills their public fields
 * with the objects made beside them, and binds each button's onClick to the method it calls. Small
 * helpers make every object the same way: placed in its parent's local frame, optionally inactive,
 * with a RectTransform for interface objects and a collider for objects that take contacts.
 * Register must run before the first scene is loaded.
 */
using System;
using CalneTix;
using EVP;
using MinimapSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's four scenes in code from src/'s components, as Unity would load them from the
/// scene files, with blank placeholder art; every button is bound to its handler.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Set by the first Register call, so later calls, as from a second Program.Start, return
	/// before registering any name again.
	/// </summary>
	static bool registered;

	public static void Register () {
		if (registered) return;
		registered = true;
		SceneManager.Register ("MainMenu", MainMenuScene);
		SceneManager.Register ("LevelSelect", LevelSelectScene);
		SceneManager.Register ("Game", GameScene);
		SceneManager.Register ("MinimapDemo", MinimapDemoScene);
	}

	/// <summary>
	/// With a parent, the object is attached without keeping its world position, so x, y and z are
	/// offsets in the parent's frame; with none they are a world position. It is switched off last
	/// when active is false.
	/// </summary>
	static GameObject Go (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true) {
		var g = new GameObject (name);
		if (parent != null) g.transform.SetParent (parent.transform, false);
		g.transform.localPosition = new Vector3 (x, y, z);
		g.SetActive (active);
		return g;
	}

	/// <summary>
	/// An interface object: Go's object with a RectTransform added, always at local z 0.
	/// </summary>
	static GameObject Ui (string name, GameObject parent, float x = 0, float y = 0, bool active = true) {
		var g = Go (name, parent, x, y, 0, active);
		g.AddComponent<RectTransform> ();
		return g;
	}

	/// <summary>
	/// Casts the transform, so it is only called on objects made by Ui; a plain Transform would
	/// make the cast throw InvalidCastException.
	/// </summary>
	static RectTransform Rect (GameObject g) { return (RectTransform)g.transform; }

	/// <summary>
	/// onClick may be null: LevelSelectScene adds the listener itself once the component that
	/// handles the tap has been added to the button.
	/// </summary>
	static Button Btn (string name, GameObject parent, UnityAction onClick, float x = 0, float y = 0, bool active = true) {
		var button = Ui (name, parent, x, y, active).AddComponent<Button> ();
		if (onClick != null) button.onClick.AddListener (onClick);
		return button;
	}

	static Text Txt (string name, GameObject parent, string text = "", bool active = true) {
		var t = Ui (name, parent, 0, 0, active).AddComponent<Text> ();
		t.text = text;
		return t;
	}

	/// <summary>
	/// An object that takes contacts: a collider, solid unless trigger is set, and a tag that stays
	/// Untagged unless given. Program's touch and leave commands find such objects by name through
	/// their Collider.
	/// </summary>
	static GameObject Touchable (string name, GameObject parent, float x, float y, float z, string tag = "Untagged", bool trigger = false) {
		var g = Go (name, parent, x, y, z);
		g.tag = tag;
		g.AddComponent<Collider> ().isTrigger = trigger;
		return g;
	}

	/// <summary>
	/// Makes count children named name1 to namecount, e.g. Body1, Body2 and Body3 for the default
	/// three.
	/// </summary>
	static GameObject[] Parts (GameObject parent, string name, int count = 3) {
		var parts = new GameObject[count];
		for (int i = 0; i < count; i++) parts[i] = Go (name + (i + 1), parent);
		return parts;
	}

	/// <summary>
	/// Price by car index: car 0 costs nothing and is never sold; cars 1 to 4 use their price in
	/// the buy dialog text and in GarageCar.carPrice.
	/// </summary>
	static readonly int[] carPrices = { 0, 1350, 2850, 3750, 5500 };

	static void MainMenuScene () {
		var canvas = Go ("Canvas");
		var menu = canvas.AddComponent<MainMenu> ();
		menu.cam = Go ("Main Camera");
		menu.cam.AddComponent<Camera> ();
		var main = Ui ("MainBtn", canvas);
		// The garage and settings panels are built 1000 to the right of the main panel, which sits
		// at x 0.
		var garage = Ui ("GarageBtn", canvas, 1000);
		var settings = Ui ("SettingsBtn", canvas, 1000);
		menu.MainBtn = main;
		menu.GarageBtn = garage;
		menu.SettingsBtn = settings;
		menu.money = Txt ("Money", canvas);
		// Index 0 is the coins warning, index 1 the free-ride warning; both start hidden.
		menu.warningText = new[] { Txt ("Warning", canvas, "Not enough coins", false).gameObject, Txt ("FreeWarning", canvas, "Clear level 9 or 10 to unlock free ride", false).gameObject };
		menu.loading = Ui ("Loading", canvas, 0, 0, false);
		menu.loading_img = Ui ("LoadingBar", menu.loading).AddComponent<Image> ();

		var free = Btn ("Free", main, menu.Free);
		// FreeLock is a child Button of Free, so while it is active Program.Tap hands a tap on
		// Free to FreeLock; FreeMode keeps the same object as its Lock.
		var freeLock = Btn ("FreeLock", free.gameObject, menu.FreeLock).gameObject;
		freeLock.AddComponent<FreeLock> ();
		var freeMode = Go ("FreeMode").AddComponent<FreeMode> ();
		freeMode.Lock = freeLock;
		// The error and ad offer panels start hidden; their close buttons only hide them again.
		freeMode.NetConnetError = Ui ("NetError", canvas, 0, 0, false);
		Txt ("NetErrorText", freeMode.NetConnetError, "Check your internet connection");
		Btn ("NetErrorClose", freeMode.NetConnetError, () => freeMode.NetConnetError.SetActive (false));
		freeMode.WatchAD = Ui ("WatchAD", canvas, 0, 0, false);
		Btn ("Watch", freeMode.WatchAD, freeMode.Reward);
		Btn ("WatchClose", freeMode.WatchAD, () => freeMode.WatchAD.SetActive (false));
		// The main panel's video ad button runs FreeMode's connection check, not a MainMenu
		// method.
		menu.videoAdButton = Btn ("VideoAd", main, freeMode.NetConnetcCheck).gameObject;

		Btn ("Career", main, menu.Career);
		Btn ("Garage", main, menu.Garage);
		Btn ("Settings", main, menu.Settings);
		Btn ("Facebook", main, menu.Facebook);
		Btn ("YouTube", main, menu.YouTube);
		Btn ("Moregames", main, menu.Moregames);
		Btn ("Quit", main, menu.Quit);
		Btn ("Sag", garage, menu.Sag);
		Btn ("Sol", garage, menu.Sol);
		Btn ("GarageBack", garage, menu.GarageBack);

		menu.SoundSlider = Ui ("SoundSlider", settings).AddComponent<Slider> ();
		// The slider's value is not passed on: Sound is called with no argument on each change.
		menu.SoundSlider.onValueChanged.AddListener (value => menu.Sound ());
		// Ordered Mid, Low, High, as the "gfx" values index them.
		menu.gfxs = new[] { Btn ("Mid", settings, menu.Mid), Btn ("Low", settings, menu.Low), Btn ("High", settings, menu.High) };
		menu.controls = new[] { Btn ("Steering", settings, menu.Steering), Btn ("Tilt", settings, menu.Tilt), Btn ("Arrow", settings, menu.Arrow) };
		Btn ("SettingsBack", settings, menu.SettingsBack);

		// Active as the menu opens, so that the garage opened straight from the game (GarageMode) has its
		// buy dialogs; GarageBack hides it and Garage shows it again.
		menu.buysLocks = Go ("BuysLocks", canvas);
		// The handlers are gathered into arrays so that the loop can bind car i to entry i-1, e.g.
		// car 2 to Buy_2, Yes_2 and No_2.
		var buyCars = menu.buysLocks.AddComponent<BuyCars> ();
		UnityAction[] buy = { buyCars.Buy_1, buyCars.Buy_2, buyCars.Buy_3, buyCars.Buy_4 };
		UnityAction[] yes = { buyCars.Yes_1, buyCars.Yes_2, buyCars.Yes_3, buyCars.Yes_4 };
		UnityAction[] no = { buyCars.No_1, buyCars.No_2, buyCars.No_3, buyCars.No_4 };
		// Four slots, for cars 1 to 4. Car 0 is free, and the loop skips it after making its
		// garage object, so it has no dialog, no lock and no buy button.
		buyCars.buys = new GameObject[4];
		buyCars.locks = new GameObject[4];
		menu.cars = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			menu.cars[i] = GarageCarObject (i);
			if (i == 0) continue;
			// Dialog i goes into slot i-1 and starts hidden.
			var dialog = buyCars.buys[i - 1] = Ui ("BuyDialog" + i, menu.buysLocks, 0, 0, false);
			// For car 3 the text reads: Buy this car for 3750 coins?
			Txt ("Price" + i, dialog, "Buy this car for " + carPrices[i] + " coins?");
			// BuyCars does not refresh the coins shown: the button's second listener does.
			Btn ("Yes_" + i, dialog, yes[i - 1]).onClick.AddListener (menu.UpdateMoney);
			Btn ("No_" + i, dialog, no[i - 1]);
			// The lock lies inside car i, keyed car_i, and carries the Buy_i button, so that
			// button is active in the hierarchy only while both the lock and the car are.
			var carLock = buyCars.locks[i - 1] = Go ("CarLock", menu.cars[i]);
			carLock.AddComponent<CarLock> ().plyrStr = "car_" + i;
			Btn ("Buy_" + i, carLock, buy[i - 1]);
		}

		var promo = Go ("CrossPromotion").AddComponent<CrossPromotion> ();
		// An unset PROMO_URL gives an empty address rather than null.
		promo.jsonRawURL = Environment.GetEnvironmentVariable ("PROMO_URL") ?? "";
		promo.Panel_CrossPromotion = Ui ("Panel_CrossPromotion", canvas, 0, 0, false);
		promo.Image_Background = Ui ("PromoImage", promo.Panel_CrossPromotion).AddComponent<RawImage> ();
		var install = Btn ("Install", promo.Panel_CrossPromotion, promo.OpenPlatformStore);
		promo.buttonText = Txt ("InstallText", install.gameObject);
		Btn ("Close", promo.Panel_CrossPromotion, promo.CloseCrossPromotion);
	}

	/// <summary>A garage car: bodies and rims, the custom parts panels, and its select and buy buttons.</summary>
	static GameObject GarageCarObject (int i) {
		// Made inactive and at the scene root; the menu's cars array holds these objects.
		var car = Go ("Car" + i, null, 0, 0, 0, false);
		var data = car.AddComponent<CarData> ();
		data.carStr = "car_" + i;
		// Three save keys each for body and rim, e.g. car2_body, car2_body_2 and car2_body_3.
		data.carBodyStr = new[] { $"car{i}_body", $"car{i}_body_2", $"car{i}_body_3" };
		data.carRimStr = new[] { $"car{i}_rim", $"car{i}_rim_2", $"car{i}_rim_3" };
		// Two prices each, matching the second and third options, which alone get a lock and a buy
		// button below.
		data.bodyPrice = new[] { 300, 500 };
		data.rimPrice = new[] { 200, 400 };
		data.carBody = Parts (car, "Body");
		data.carRim = Parts (car, "Rim");

		var custom = Ui ("Custom", car, 0, -150);
		var cc = custom.AddComponent<CustomCar> ();
		Btn ("Bodykit", custom, cc.Bodykit);
		Btn ("Rims", custom, cc.Rims);
		var bodyPanel = Ui ("BodyPanel", car);
		var rimPanel = Ui ("RimPanel", car);
		// Both panels start flat, with y scale 0, and scaled lists them for CarData; Program's
		// show command prints any scale whose y is not 1.
		bodyPanel.transform.localScale = rimPanel.transform.localScale = new Vector3 (1, 0, 1);
		data.scaled = new[] { Rect (bodyPanel), Rect (rimPanel) };
		Btn ("Body_1", bodyPanel, cc.Body_1);
		var body2 = Btn ("Body_2", bodyPanel, cc.Body_2).gameObject;
		var body3 = Btn ("Body_3", bodyPanel, cc.Body_3).gameObject;
		Btn ("Rim_1", rimPanel, cc.Rim_1);
		var rim2 = Btn ("Rim_2", rimPanel, cc.Rim_2).gameObject;
		var rim3 = Btn ("Rim_3", rimPanel, cc.Rim_3).gameObject;
		// Locks and buy buttons share one order: body 2, body 3, rim 2, rim 3.
		data.locks = new[] { Ui ("Lock", body2), Ui ("Lock", body3), Ui ("Lock", rim2), Ui ("Lock", rim3) };
		data.buyButtons = new[] {
			Btn ("Body_Buy_2", bodyPanel, cc.Body_Buy_2, 0, -100).gameObject, Btn ("Body_Buy_3", bodyPanel, cc.Body_Buy_3, 0, -100).gameObject,
			Btn ("Rim_Buy_2", rimPanel, cc.Rim_Buy_2, 0, -100).gameObject, Btn ("Rim_Buy_3", rimPanel, cc.Rim_Buy_3, 0, -100).gameObject };

		var garageCar = Go ("GarageCar", car).AddComponent<GarageCar> ();
		// Car 0 is the free one, and its price from carPrices is 0.
		garageCar.isFree = i == 0;
		garageCar.carIndex = i;
		garageCar.carPrice = carPrices[i];
		// rects holds the custom panel and this car's BuyCar button, placed 150 and 250 below the
		// car.
		garageCar.rects = new[] { Rect (custom), Rect (Btn ("BuyCar", car, garageCar.BuyCar, 0, -250).gameObject) };
		return car;
	}

	static void LevelSelectScene () {
		var canvas = Go ("Canvas");
		var levels = Ui ("Levels", canvas);
		var loading = Ui ("Loading", canvas, 0, 0, false);
		var loadingBar = Ui ("LoadingBar", loading).AddComponent<Image> ();
		// Keeps level 1's LevelSelect; the page's Back, Sag and Sol buttons all call through it,
		// and it is always set because the loop always runs.
		LevelSelect first = null;
		// A worked position with integer division: button 28 gets x = (27/20)·1000 + (27%5)·150 =
		// 1300 and y = -((27%20)/5)·150 = -150, so there are five buttons a row and four rows a
		// page.
		for (int n = 1; n <= 40; n++) {
			// Twenty buttons a page; the second page lies 1000 to the right.
			var button = Btn (n.ToString (), levels, null, (n - 1) / 20 * 1000 + (n - 1) % 5 * 150, -((n - 1) % 20 / 5) * 150);
			var select = button.gameObject.AddComponent<LevelSelect> ();
			select.levels = levels;
			select.loading = loading;
			select.loading_img = loadingBar;
			button.onClick.AddListener (select.Bas);
			// Level 1 alone gets no lock. Lock and Tick are plain interface objects without a
			// Button, so Program.Tap does not pass the tap to them.
			if (n > 1)
				Ui ("Lock", button.gameObject).AddComponent<LevelLock> ();
			Ui ("Tick", button.gameObject).AddComponent<RemoveTick> ();
			first = first ?? select;
		}
		Btn ("Back", canvas, first.Back);
		Btn ("Sag", canvas, first.Sag);
		Btn ("Sol", canvas, first.Sol);
	}

	static void GameScene () {
		// The forty levels are registered as prefabs with Engine rather than placed in the scene;
		// Instantiate receives them through lvl.
		var levels = new GameObject[40];
		for (int n = 1; n <= 40; n++) {
			var prefab = levels[n - 1] = Go ("Level" + n);
			var level = prefab.AddComponent<Level> ();
			// Level n gets 60 + n for its time, so level 5 gets 65. Its passenger stands at x 6n,
			// the get-in point is 4 before that, and the get-out point moves 5 in z per level: for
			// level 5 these are x 30, x 26 and (300, -17, 125).
			level.levelTime = 60 + n;
			level.carPosition = Go ("CarPosition", prefab, 0, -17, -40).transform;
			level.characterPosition = Go ("CharacterPosition", prefab, 6 * n, -17, 60).transform;
			level.getInPosition = Go ("GetInPosition", prefab, 6 * n - 4, -17, 60).transform;
			level.getOutPosition = Go ("GetOutPosition", prefab, 300, -17, 100 + 5 * n).transform;
			Engine.Prefab (prefab);
		}
		// The finish is a prefab too, tagged finish, with three trigger children and a minimap
		// icon without an arrow.
		var finish = Go ("Finish");
		finish.tag = "finish";
		Touchable ("FinishOn", finish, 0, 0, 2, trigger: true).AddComponent<FinishOn> ();
		Touchable ("FinishArka", finish, 0, 0, -2, trigger: true).AddComponent<FinishArka> ();
		Touchable ("Arrow", finish, 0, 4, 0, trigger: true).AddComponent<ArrowAnim> ();
		Icon (finish, true, false);
		finish.AddComponent<MinimapTargetActivate> ();
		Engine.Prefab (finish);
		var spawner = Go ("Instantiate").AddComponent<Instantiate> ();
		spawner.lvl = levels;
		spawner.finish = finish;

		var manager = Go ("GameManager").AddComponent<GameManager> ();
		var cars = manager.cars = new GameObject[5];
		var stops = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			// Five player cars at the scene root, all inactive and tagged Player.
			// CharacterInteraction looks up InteractiveObject on a touching collider's root, which
			// is the car itself.
			var car = cars[i] = Touchable ("Car" + i, null, 0, -17, 0, "Player");
			car.SetActive (false);
			car.AddComponent<Rigidbody> ();
			car.AddComponent<CarCrash> ();
			car.AddComponent<VehicleStandardInput> ();
			car.AddComponent<InteractiveObject> ();
			var custom = car.AddComponent<CustomCarInGame> ();
			custom.bodyStr = $"car{i}_body";
			custom.rimStr = $"car{i}_rim";
			custom.body = Parts (car, "Body");
			// Each rim choice is a set of four wheels.
			custom.rim0 = Parts (Go ("Rims1", car), "Wheel", 4);
			custom.rim1 = Parts (Go ("Rims2", car), "Wheel", 4);
			custom.rim2 = Parts (Go ("Rims3", car), "Wheel", 4);
			// Each car's inactive Stop child goes into stops, in car order, for ControlUI.
			stops[i] = Go ("Stop", car, 0, 0, 0, false);
			Icon (car, true, true);
		}

		var spot = Go ("PassengerSpot");
		// Passenger and its zone are siblings under PassengerSpot; the zone's trigger is what a
		// player car touches to be found by CharacterInteraction.
		var character = Touchable ("Passenger", spot, 0, 0, 0, "character").AddComponent<Character> ();
		character.interaction = Touchable ("PassengerZone", spot, 0, 0, 0, trigger: true).AddComponent<CharacterInteraction> ();
		// These obstacles take their tag from their name; WrongWay is a trigger carrying
		// RoadCheck.
		Touchable ("Engel", null, 150, -17, 20, "Engel");
		Touchable ("TrafficCar", null, 200, -17, 80, "TrafficCar");
		Touchable ("WrongWay", null, 250, -17, 0, trigger: true).AddComponent<RoadCheck> ();
		Go ("TrafficLights").AddComponent<TSTrafficLightGroupManager> ();
		Ground ();

		var canvas = Go ("Canvas");
		var control = canvas.AddComponent<ControlUI> ();
		control.stops = stops;
		// One Controls object is shared by GameManager and ControlUI.
		var controls = manager.control = control.control = Ui ("Controls", canvas);
		controls.AddComponent<ClearUI> ();
		Btn ("Gaz", controls, control.Gaz);
		Btn ("Gaz_Cek", controls, control.Gaz_Cek);
		Btn ("Fren", controls, control.Fren);
		Btn ("Fren_Cek", controls, control.Fren_Cek);
		control.vites_d = Btn ("Vites_D", controls, control.Vites_D).gameObject;
		// Only the drive button starts visible; the reverse one starts hidden.
		control.vites_r = Btn ("Vites_R", controls, control.Vites_R, 0, 0, false).gameObject;
		Btn ("Pause", controls, control.Pause);
		// All three control panels start hidden; controlOpt decides which one the game shows.
		var steering = Ui ("SteeringPanel", controls, 0, 0, false);
		Ui ("SteeringWheel", steering);
		var tilt = Ui ("TiltPanel", controls, 0, 0, false);
		tilt.AddComponent<Tilt> ();
		var arrows = Ui ("ArrowPanel", controls, 0, 0, false);
		arrows.AddComponent<OkKontrol> ();
		Btn ("Sol", arrows, control.Sol);
		Btn ("Sol_Cek", arrows, control.Sol_Cek);
		Btn ("Sag", arrows, control.Sag);
		Btn ("Sag_Cek", arrows, control.Sag_Cek);
		// Indexed by the "control" value that the settings' Steering, Tilt and Arrow buttons save.
		control.controlOpt = new[] { steering, tilt, arrows };

		// The pause panel starts hidden, while the loading panel starts shown.
		var pause = control.pauseObje = Ui ("PausePanel", canvas, 0, 0, false);
		Btn ("Continue", pause, control.Continue);
		Btn ("MainMenuPause", pause, control.MainMenuPause);
		Btn ("LevelMenuPause", pause, control.LevelMenuPause);
		Btn ("RestartPause", pause, control.RestartPause);
		Btn ("GaragePause", pause, control.GaragePause);
		control.LoadingPanel = Ui ("LoadingPanel", canvas);

		manager.rectTime = Rect (Ui ("Time", canvas, -200, 0));
		manager.timeTxt = Txt ("TimeText", manager.rectTime.gameObject);
		var gameOver = manager.gameOver = Ui ("GameOver", canvas, 0, 0, false);
		manager.gameOverText = Txt ("Reason", gameOver);
		var done = manager.missionCompleted = Ui ("MissionCompleted", canvas, 0, 0, false);
		// Order: pay, bonus, total.
		manager.finishText = new[] { Txt ("Pay", done), Txt ("Bonus", done), Txt ("Total", done) };
		Btn ("NextLevel", done, control.NextLevel);
		// Both end panels start at half scale and get the same four buttons under the same names,
		// so Program's Find takes the first active one in Engine.Objects order.
		foreach (var panel in new[] { gameOver, done }) {
			panel.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
			panel.AddComponent<UIAnimation> ();
			Btn ("Restart", panel, control.Restart);
			Btn ("LevelMenu", panel, control.LevelMenu);
			Btn ("Mainmenu", panel, control.Mainmenu);
			Btn ("Garage", panel, control.Garage);
		}
		// After GameManager, whose Start shows the chosen car, so that its icon is found.
		Minimap ();
	}

	static void MinimapDemoScene () {
		Ground ();
		// The ground's top is at -18, its centre at -19 plus half its height of 2, so the player
		// starts on it.
		var player = Go ("Player", null, 0, -18, 0);
		player.tag = "Player";
		player.AddComponent<CharacterController> ();
		player.AddComponent<FPSWalker> ();
		Icon (player, true, true);
		// Three wanderers at x 40, 80 and 120 and z 30, each with a moving icon and an arrow.
		for (int i = 1; i <= 3; i++) Icon (Go ("Walker" + i, null, 40 * i, -18, 30).AddComponent<AIWander> ().gameObject, true, true);
		// The target's icon stays still and has no arrow.
		Icon (Go ("Target", null, 100, -18, 100).AddComponent<MinimapTargetActivate> ().gameObject, false, false);
		var canvas = Minimap ();
		var demo = canvas.AddComponent<DemoTest1> ();
		Btn ("MainMenu", canvas, () => demo.LoadScene ("MainMenu"));
		Btn ("MinimapDemo", canvas, () => demo.LoadScene ("MinimapDemo"));
	}

	/// <summary>The ground on the map's layer (8): its renderer bounds the map, its collider is stood on.</summary>
	static void Ground () {
		// The box centred at (300, -19, 100) with size 1000, 2, 800 spans x -200 to 800 and z -300
		// to 500; the collider and the renderer use the same box.
		var ground = Touchable ("Ground", null, 300, -19, 100);
		// Layer 8 is the one that the minimap camera's mask, 1 << 8, selects.
		ground.layer = 8;
		ground.GetComponent<Collider> ().size = new Vector3 (1000, 2, 800);
		ground.AddComponent<Renderer> ().bounds = new Bounds (new Vector3 (300, -19, 100), new Vector3 (1000, 2, 800));
	}

	static GameObject Minimap () {
		var camera = Go ("MinimapCamera").AddComponent<MinimapBoundCameraToTop> ();
		camera.layerMask = 1 << 8;
		camera.offset = 10;
		var canvas = Go ("MinimapCanvas");
		var map = Ui ("Minimap", canvas, 300, 200);
		var ui = map.AddComponent<MinimapUI> ();
		ui.mapImage = map.AddComponent<RawImage> ();
		ui.mapRect = Rect (map);
		// MinimapUI passes half of this size, (102, 82), to WorldToMapPoint.
		ui.mapRect.sizeDelta = new Vector2 (204, 164);
		ui.IconsParent = Rect (Ui ("Icons", map));
		ui.ArrowsParent = Rect (Ui ("Arrows", map));
		ui.boundCamera = camera;
		return canvas;
	}

	static void Icon (GameObject g, bool moving, bool arrow) {
		var icon = g.AddComponent<MinimapIcon> ();
		// Every icon gets a sprite, while the arrow's sprite is null when arrow is false. One flag
		// turns both the location and the rotation updates on or off.
		icon.CharacterIcon = new IconDescription { sprite = new Sprite () };
		icon.ArrowIcon = new IconDescription { sprite = arrow ? new Sprite () : null };
		icon.updateLocation = icon.updateRotation = moving;
	}
}
