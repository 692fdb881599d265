/*
 * Plays career rounds and reads back the scene's state: boarding and drop-off, pay, the order of
 * game-over reasons, the three control schemes, pause and the menus that leave a round, track
 * props and the minimap. Most tests fire trigger touches through PickUp and DropOff instead of
 * steering the car, so the scene's own timers decide each outcome.
 */
using System.Linq;
using System.Reflection;
using CalneTix;
using EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play {

	[Fact]
	public void ARoundPicksThePassengerUpAndPaysAtTheDropOff () {
		StartLevel (1);
		Assert.True (Shown ("Level1(Clone)"));
		// Before boarding, the finish marker sits beside the passenger; after PickUp it moves to
		// the drop-off at (300, -17, 105).
		Assert.Equal (new Vector3 (2, -17, 60), Obj ("Finish(Clone)").transform.position);
		Assert.Equal (new Vector3 (6, -17, 60), Obj ("Passenger").transform.position);
		Assert.Contains ("Passenger gets into Car0", Run (PickUp));
		Assert.True (GameManager.passengerOn);
		Assert.Equal (new Vector3 (300, -17, 105), Obj ("Finish(Clone)").transform.position);
		// The round clock reads 00:57 once PickUp ends; GameOverReasonsAndTheirOrder finds it
		// running out between 57 and 58 s later.
		Assert.Equal ("00:57", Text ("TimeText"));
		Assert.True (Shown ("Controls"));
		Run (DropOff);
		Assert.True (Shown ("MissionCompleted"));
		Assert.False (Shown ("Finish(Clone)"));
		Assert.Equal (new[] { "200", "50", "250" }, new[] { Text ("Pay"), Text ("Bonus"), Text ("Total") });
		Assert.Equal ((250, 1), (Pref ("money"), Pref ("level_1")));
	}

	[Fact]
	public void PayIsForTheFirstClearWithOneHundredPerTenBelowAndABonusOverTwentySeconds () {
		// Money starts at 5 so the saved sum can be checked: the first clear adds 350 and the
		// replay after a 57 s wait adds 0, giving 5 + 350 + 0 = 355.
		StartLevel (20, "money=5");
		Run (PickUp);
		Run (DropOff);
		Assert.Equal (new[] { "300", "50", "350" }, new[] { Text ("Pay"), Text ("Bonus"), Text ("Total") });
		Run ("tap Restart", "wait 0.1");
		Run (PickUp);
		Run ("wait 57");
		Run (DropOff);
		Assert.Equal (new[] { "0", "0", "0" }, new[] { Text ("Pay"), Text ("Bonus"), Text ("Total") });
		Assert.Equal (355, Pref ("money"));
	}

	[Fact]
	public void ParkingCountsOnlyWithBothFinishTriggersAStillCarAndThePassengerBeside () {
		// Each pair leaves out one of the three triggers, and none of the pairs boards the
		// passenger.
		foreach (var touches in new[] { "FinishOn PassengerZone", "FinishArka PassengerZone", "FinishArka FinishOn" }) {
			StartLevel (1);
			Run (touches.Split (' ').Select (name => "touch " + name).Append ("wait 1").ToArray ());
			Assert.False (GameManager.passengerOn);
		}
		StartLevel (1);
		// A moving car blocks boarding even with all triggers touched; once the car stops,
		// boarding completes on the next wait.
		Obj ("Car0").GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 1);
		Run (PickUp);
		Assert.False (GameManager.passengerOn);
		Obj ("Car0").GetComponent<Rigidbody> ().velocity = Vector3.zero;
		Run ("wait 0.1");
		Assert.True (GameManager.passengerOn);
		// Boarding takes 3 s: the drop-off cannot end the round before that.
		StartLevel (1);
		// Leaving both finish triggers after boarding has begun means the later DropOff touches
		// them afresh.
		Run ("touch FinishArka", "touch FinishOn", "touch PassengerZone", "wait 0.1", "leave FinishArka", "leave FinishOn");
		Run ("wait 0.5");
		Run (DropOff);
		Assert.False (GameManager.isMissionCompleted);
		Run ("wait 3");
		Assert.True (GameManager.isMissionCompleted);
	}

	[Fact]
	public void GameOverOnAnInterstitialOnceInFour () {
		bool[] seen = new bool[2];
		// Seeds are tried in turn until rnd has been seen both equal to 1 and not equal to 1, so
		// the loop ends only when both branches have occurred.
		for (int seed = 0; !seen.All (s => s); seed++) {
			StartLevel (1, "", seed);
			var log = Run ("touch Engel");
			Assert.True (Shown ("GameOver"));
			Assert.Equal ("crashed", Text ("Reason"));
			Assert.False (Shown ("Controls"));
			// rnd is a private instance field of the GameManager component and is read by
			// reflection. When it equals 1 the log must hold exactly one interstitial line;
			// otherwise it must hold none.
			bool one = (int)typeof (GameManager).GetField ("rnd", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (Get<GameManager> ("GameManager")) == 1;
			Assert.Equal (one ? 1 : 0, log.Split ("Interstitial ad shown").Length - 1);
			seen[one ? 1 : 0] = true;
		}
	}

	[Fact]
	public void GameOverReasonsAndTheirOrder () {
		// A null reason means the GameOver panel must not be showing. The 70 s search lapses
		// between 69.8 and 70.1 s. After PickUp, touching the passenger no longer crashes, and the
		// round time runs out between 57 and 58 s.
		foreach (var (commands, reason) in new[] {
			(new[] { "touch TrafficCar" }, "crashed"),
			(new[] { "touch Passenger" }, "crashed"),
			(new[] { "wait 69.8" }, null),
			(new[] { "wait 70.1" }, "failed \n find the passenger"),
			(PickUp.Append ("touch Passenger").Append ("wait 57").ToArray (), null),
			(PickUp.Append ("wait 58").ToArray (), "time is up") }) {
			StartLevel (1);
			Run (commands);
			Assert.Equal (reason, Shown ("GameOver") ? Text ("Reason") : null);
		}
		// The last case left the round over for time, and a crash after that keeps the first
		// reason.
		Run ("touch Engel");
		Assert.Equal ("time is up", Text ("Reason"));
		// A crash in the same frame as time running out reads as a crash.
		StartLevel (1);
		GameManager.isTimeOver = true;
		Run ("touch Engel");
		Assert.Equal ("crashed", Text ("Reason"));
	}

	[Fact]
	public void DrivingControlsSetTheVehicleInputs () {
		Start ("");
		// Arrow controls are chosen in Settings before the level loads, so only ArrowPanel shows.
		Run ("tap Settings", "tap Arrow", "tap Career", "tap 1", "wait 0.1");
		Assert.Equal ((false, false, true), (Shown ("SteeringPanel"), Shown ("TiltPanel"), Shown ("ArrowPanel")));
		Run ("tap Gaz");
		Assert.Equal ((1f, 0f), (VehicleStandardInput.gaz, VehicleStandardInput.fren));
		// After Vites_D is tapped, Gaz drives fren instead of gaz, and Vites_R shows.
		Run ("tap Gaz_Cek", "tap Vites_D", "tap Gaz");
		Assert.True (Shown ("Vites_R"));
		Assert.Equal ((0f, 1f), (VehicleStandardInput.gaz, VehicleStandardInput.fren));
		Run ("tap Gaz_Cek", "tap Vites_R", "tap Fren");
		Assert.Equal ((0f, 1f), (VehicleStandardInput.fren, VehicleStandardInput.brake));
		Assert.True (Shown ("Stop"));
		Run ("tap Fren_Cek");
		Assert.Equal ((0f, false), (VehicleStandardInput.brake, Shown ("Stop")));
		// Held Sol brings the wheel to 360 after 0.38 s, and it returns to 0 within 0.5 s of
		// release.
		Run ("tap Sol", "wait 0.38");
		Assert.Equal (360f, Steering.wheelAngle, 0.1f);
		Run ("tap Sol_Cek", "wait 0.5");
		Assert.Equal (0f, Steering.wheelAngle);
		// Hiding the controls, as the pause does, lets go of the brake.
		Run ("tap Fren", "tap Pause");
		Assert.Equal ((0f, false), (VehicleStandardInput.brake, Shown ("Stop")));

		StartLevel (1, "control=1");
		Assert.True (Shown ("TiltPanel"));
		// A tilt of 0.5 gives -250, which is half the 500 stop in the next test and opposite in
		// sign to Sol.
		Run ("tilt 0.5");
		Assert.Equal (-250f, Steering.wheelAngle);
	}

	[Fact]
	public void ArrowSteeringStopsAtFiveHundredAndReturnsToCentre () {
		StartLevel (1, "control=2");
		Run ("tap Sol", "wait 1");
		Assert.Equal (500f, Steering.wheelAngle);
		Run ("tap Sol_Cek", "wait 1");
		Assert.Equal ((0f, false), (Steering.wheelAngle, OkKontrol.sol_deger2));
		Run ("tap Sag", "wait 1");
		Assert.Equal (-500f, Steering.wheelAngle);
		Run ("tap Sag_Cek", "wait 1");
		Assert.Equal ((0f, false), (Steering.wheelAngle, OkKontrol.sag_deger2));
		// Both held: the two turns cancel.
		Run ("tap Sol", "tap Sag");
		float angle = Steering.wheelAngle;
		Run ("wait 1");
		Assert.Equal (angle, Steering.wheelAngle);
	}

	[Fact]
	public void PauseAndTheMenusNavigate () {
		StartLevel (1);
		Run ("tap Pause");
		// Pause sets timeScale to 0.000001 rather than 0 and pauses audio; Continue restores 1 and
		// unpauses.
		Assert.Equal ((true, false, 0.000001f, true), (Shown ("PausePanel"), Shown ("Controls"), Time.timeScale, AudioListener.pause));
		Run ("tap Continue");
		Assert.Equal ((false, true, 1f, false), (Shown ("PausePanel"), Shown ("Controls"), Time.timeScale, AudioListener.pause));
		// Entries that start with Pause leave through the pause panel; the others first crash on
		// Engel and leave through the game-over panel. garage marks the exits that land on the
		// main menu with the garage slid in, where GarageBtn sits at x 0 instead of 1000. Every
		// exit must also restore timeScale to 1.
		foreach (var (taps, scene, garage) in new[] {
			("Pause MainMenuPause", "MainMenu", false), ("Pause LevelMenuPause", "LevelSelect", false),
			("Pause RestartPause", "Game", false), ("Pause GaragePause", "MainMenu", true),
			("Mainmenu", "MainMenu", false), ("LevelMenu", "LevelSelect", false), ("Restart", "Game", false), ("Garage", "MainMenu", true) }) {
			StartLevel (3);
			if (!taps.StartsWith ("Pause")) Run ("touch Engel");
			Run (taps.Split (' ').Select (name => "tap " + name).Append ("wait 1").ToArray ());
			Assert.Equal ((scene, 1f), (Scene, Time.timeScale));
			if (scene == "Game") Assert.True (Shown ("Level3(Clone)"));
			if (scene == "MainMenu") Assert.Equal (garage ? 0f : 1000f, X ("GarageBtn"));
		}
		// Level 39 leads on to level 40, and NextLevel after level 40 returns to the main menu.
		StartLevel (39);
		Run (PickUp);
		Run (DropOff);
		Run ("tap NextLevel", "wait 0.1");
		Assert.True (Shown ("Level40(Clone)"));
		Run (PickUp);
		Run (DropOff);
		Run ("tap NextLevel", "wait 0.1");
		Assert.Equal ("MainMenu", Scene);
	}

	[Fact]
	public void TrackPropsBobSignalTheWrongWayAndGrowIn () {
		StartLevel (1);
		// The Arrow prop bobs, standing about 2.5 high at 1.5 s and 4 at 3 s. Touching it hides
		// it, and only WrongWay sets the wrong-way flag.
		Run ("wait 1.5");
		Assert.Equal (2.5f, Y ("Arrow"), 0.05f);
		Run ("wait 1.5");
		Assert.Equal (4f, Y ("Arrow"), 0.05f);
		Run ("touch Arrow");
		Assert.False (Shown ("Arrow"));
		Assert.False (RoadCheck.isWrongWay);
		Run ("touch WrongWay");
		Assert.True (RoadCheck.isWrongWay);
		Run ("touch Engel");
		// The GameOver panel starts below full scale and grows to 1 within 0.7 s.
		Assert.True (Obj ("GameOver").transform.localScale.x < 1);
		Run ("wait 0.7");
		Near (Vector3.one, Obj ("GameOver").transform.localScale);
	}

	/// <summary>
	/// Returns a minimap icon's anchored position in its parent's UI space.
	/// </summary>
	static Vector2 Map (string icon) { return ((RectTransform)Obj (icon).transform).anchoredPosition; }

	[Fact]
	public void MinimapFitsTheGroundAndItsIconsFollowTheirObjects () {
		StartLevel (1);
		var texture = (RenderTexture)Get<RawImage> ("Minimap").texture;
		// The minimap's RenderTexture is 1020 by 820.
		Assert.Equal ((1020, 820), (texture.width, texture.height));
		var map = Get<MinimapUI> ("Minimap");
		Assert.Same (map.IconsParent, Obj ("Car0-Icon").transform.parent);
		Assert.Same (map.ArrowsParent, Obj ("Car0-Arrow").transform.parent);
		Near (new Vector2 (-60, -28), Map ("Car0-Icon"));
		Near (new Vector2 (-59.6f, -8), Map ("Finish(Clone)-Icon"));
		Assert.Same (Obj ("Finish(Clone)").transform, map.Target);

		// Moving the car 100 forward on z moves its icon from y -28 to y 12, a scale of 0.4. A yaw
		// of 90 shows as an icon z rotation of 270.
		Obj ("Car0").transform.position = new Vector3 (2, -17, 160);
		Obj ("Car0").transform.rotation = Quaternion.Euler (0, 90, 0);
		Run ("wait 0.02");
		Near (new Vector2 (-59.6f, 12), Map ("Car0-Icon"));
		Assert.Equal (270f, Obj ("Car0-Icon").transform.rotation.eulerAngles.z, 0.01f);
		// The finish lies straight behind the car, at 180 degrees.
		Assert.Equal (180f, Obj ("Car0-Arrow").transform.rotation.eulerAngles.z, 0.01f);

		Run (PickUp);
		Run (DropOff);
		// After the drop-off the minimap has no target and hides the finish icon.
		Assert.Null (map.Target);
		Assert.False (Shown ("Finish(Clone)-Icon"));

		// Refitted to a map deeper than wide, the view's height still spans the whole depth.
		Get<Renderer> ("Ground").bounds = new Bounds (new Vector3 (300, -19, 100), new Vector3 (800, 2, 1000));
		var camera = Get<MinimapBoundCameraToTop> ("MinimapCamera");
		camera.Render ();
		// orthographicSize is half the view height, so 510 spans 1020 units, more than the 1000
		// depth, and the texture height follows at 1020.
		Assert.Equal (1020, camera.AttachedCamera.targetTexture.height);
		Assert.Equal (510f, camera.AttachedCamera.orthographicSize);
	}
}
