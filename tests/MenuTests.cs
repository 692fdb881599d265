/*
 * Drives the main menu and its sliding panels: saved settings shown at launch, the sound, quality
 * and control choices, garage browsing, buying cars and parts with the saved coins, and the
 * outside links and quit. Prices show only through money changes: car 1 costs 1350, car 2 costs
 * 2850, body 2 costs 300, rim 2 costs 200 and rim 3 costs 400.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play {

	[Fact]
	public void MainMenuOpensWithTheSavedCarCoinsSoundAndHighlights () {
		// The saved gfx=2 and control=1 come back highlighted as High and Tilt.
		Start ("car=2 car_2=1 money=777 sound=0.3 gfx=2 control=1");
		Assert.True (Shown ("Car2"));
		Assert.False (Shown ("Car0"));
		Assert.Equal ("777", Text ("Money"));
		Assert.Equal (0.3f, Get<Slider> ("SoundSlider").value);
		Assert.Equal (new[] { "High", "Tilt" }, Highlighted ());
		// VideoAd shows by chance, so 20 seeds must give between 5 and 15 showings.
		int shown = 0;
		for (int seed = 0; seed < 20; seed++) {
			Start ("", seed);
			if (Shown ("VideoAd")) shown++;
		}
		Assert.InRange (shown, 5, 15);
	}

	[Fact]
	public void SettingsSaveSoundQualityAndControl () {
		Start ("");
		Run ("tap Settings", "wait 1");
		// Opening Settings slides its panel to x 0 and the main buttons to x -1000; SettingsBack
		// reverses both.
		Assert.Equal ((0f, -1000f), (X ("SettingsBtn"), X ("MainBtn")));
		Run ("slide SoundSlider 0.8");
		Assert.Equal (0.8f, PlayerPrefs.GetFloat ("sound"));
		// Each quality button maps to a Unity quality level and a separate saved gfx value: Low
		// gives 2 and 1, Mid gives 3 and 0, High gives 4 and 2.
		foreach (var (name, level, gfx) in new[] { ("Low", 2, 1), ("Mid", 3, 0), ("High", 4, 2) }) {
			Run ("tap " + name);
			Assert.Equal ((level, gfx), (QualitySettings.GetQualityLevel (), Pref ("gfx")));
			Assert.Equal (new[] { name, "Steering" }, Highlighted ());
		}
		foreach (var (name, control) in new[] { ("Tilt", 1), ("Arrow", 2), ("Steering", 0) }) {
			Run ("tap " + name);
			Assert.Equal (control, Pref ("control"));
			Assert.Equal (new[] { "High", name }, Highlighted ());
		}
		Run ("tap SettingsBack", "wait 1");
		Assert.Equal ((1000f, 0f), (X ("SettingsBtn"), X ("MainBtn")));
	}

	[Fact]
	public void GarageBrowsesCarsSelectingOwnedOnesAndRestoresSavedParts () {
		// car1_body=2 is an index, so car 1 shows its Body3 object.
		Start ("car_1=1 car1_body=2 car1_body_3=1");
		Run ("tap Garage", "wait 1");
		Assert.Equal ((0f, -1000f), (X ("GarageBtn"), X ("MainBtn")));
		Assert.True (Shown ("BuysLocks"));
		Run ("tap Sag", "wait 0.5");
		Assert.Equal (1, Pref ("car"));
		Assert.True (Shown ("Body3"));
		Assert.False (Shown ("CarLock"));
		Assert.Equal (30f, Y ("Custom"));
		// Body_2 is only previewed here. Moving on to a locked car leaves the saved car at 0,
		// hides Custom at -150 and shows BuyCar at 30.
		Run ("tap Bodykit", "tap Body_2", "tap Sag", "wait 0.5");
		Assert.Equal (0, Pref ("car"));
		Assert.True (Shown ("CarLock"));
		Assert.Equal ((-150f, 30f), (Y ("Custom"), Y ("BuyCar")));
		// Back on car 1, the saved Body3 returns and the unsaved Body2 preview is gone.
		Run ("tap Sol", "wait 0.5");
		Assert.True (Shown ("Body3"));
		Assert.False (Shown ("Body2"));
		Run ("tap Sol", "tap Sol", "tap Sol", "tap Sol", "wait 0.5");
		Assert.True (Shown ("Car2"));
		// Leaving the garage while on a locked car shows the saved Car0.
		Run ("tap GarageBack", "wait 1");
		Assert.True (Shown ("Car0"));
		Assert.Equal ((1000f, 0f), (X ("GarageBtn"), X ("MainBtn")));
		Assert.False (Shown ("BuysLocks"));
	}

	[Fact]
	public void CarsAreBoughtThroughTheDialogOrTheGarageButton () {
		Start ("money=5000");
		// No_1 closes the dialog without buying anything.
		Run ("tap Garage", "tap Sag", "tap Buy_1", "tap No_1");
		Assert.False (Shown ("BuyDialog1"));
		Run ("tap Buy_1");
		Assert.Equal ("Buy this car for 1350 coins?", Text ("Price1"));
		Run ("tap Yes_1");
		Assert.Equal ((3650, 1, 1), (Pref ("money"), Pref ("car_1"), Pref ("car")));
		Assert.Equal ("3650", Text ("Money"));
		Assert.False (Shown ("CarLock"));
		Assert.False (Shown ("BuyDialog1"));
		var buyCars = Get<BuyCars> ("BuysLocks");
		Assert.True (buyCars.ArabaSatınAlındıMı (0));
		Assert.False (buyCars.ArabaSatınAlındıMı (1));
		// BuyCar buys car 2 directly, and it becomes the saved car; 3650 - 800 gives its price as
		// 2850.
		Run ("tap Sag", "wait 0.5", "tap BuyCar", "wait 0.5");
		Assert.Equal ((800, 1, 2), (Pref ("money"), Pref ("car_2"), Pref ("car")));
		Assert.Equal ("800", Text ("Money"));
		// Back to the bought car: it shows as owned, with no buy button.
		Run ("tap Sol", "wait 0.5", "tap Sag", "wait 0.5");
		Assert.Equal ((30f, -250f), (Y ("Custom"), Y ("BuyCar")));
	}

	[Fact]
	public void PurchasesNeedEnoughCoins () {
		Start ("money=199");
		// With 199 coins neither car 1, body 2 nor rim 2 can be bought, and no pref changes. At
		// exactly 200 coins, rim 2 goes through and leaves 0.
		Run ("tap Garage", "tap Sag", "wait 0.5", "tap Buy_1", "tap Yes_1");
		Assert.Equal ((199, 0, 0), (Pref ("money"), Pref ("car_1"), Pref ("car")));
		Assert.True (Shown ("CarLock"));
		Assert.Contains ("not enough cash", Run ("tap BuyCar"));
		Run ("tap Sol", "tap Body_Buy_2", "tap Rim_Buy_2");
		Assert.Equal ((199, 0, 0), (Pref ("money"), Pref ("car0_body_2"), Pref ("car0_rim_2")));
		PlayerPrefs.SetInt ("money", 200);
		Run ("tap Rim_Buy_2");
		Assert.Equal ((0, 1), (Pref ("money"), Pref ("car0_rim_2")));
		// With exactly 1350 coins, car 1 can be bought, leaving 0.
		PlayerPrefs.SetInt ("money", 1350);
		Run ("tap Sag", "tap Buy_1", "tap Yes_1");
		Assert.Equal ((0, 1), (Pref ("money"), Pref ("car_1")));
	}

	[Fact]
	public void CustomPartsArePreviewedBoughtSelectedAndUsedInGame () {
		Start ("money=1000 car0_body_3=1 car0_rim_2=1");
		// Has checks the child's own active flag, so a Lock child marks a part that is not owned.
		Assert.Equal ((true, false), (Has ("Body_2", "Lock"), Has ("Body_3", "Lock")));
		Assert.Equal ((false, true), (Has ("Rim_2", "Lock"), Has ("Rim_3", "Lock")));
		Run ("tap Garage", "tap Bodykit", "wait 0.6");
		// After 0.6 s, Bodykit has opened BodyPanel to a y scale of 1 and kept RimPanel at 0.
		Assert.Equal ((1f, 0f), (Obj ("BodyPanel").transform.localScale.y, Obj ("RimPanel").transform.localScale.y));
		Run ("tap Body_2", "wait 0.3");
		Assert.True (Shown ("Body2"));
		// Previewing shows the part and its buy button at y 30 without changing the saved body
		// index.
		Assert.Equal ((30f, 0), (Y ("Body_Buy_2"), Pref ("car0_body")));
		Run ("tap Body_Buy_2");
		Assert.Equal ((700, 1, 1), (Pref ("money"), Pref ("car0_body"), Pref ("car0_body_2")));
		Assert.False (Has ("Body_2", "Lock"));
		Run ("tap Rims", "wait 0.6");
		Assert.Equal ((0f, 1f), (Obj ("BodyPanel").transform.localScale.y, Obj ("RimPanel").transform.localScale.y));
		Run ("tap Rim_Buy_3");
		Assert.Equal ((300, 2, 1), (Pref ("money"), Pref ("car0_rim"), Pref ("car0_rim_3")));
		// Owned parts are selected by tapping them, and the saved index is the part number minus
		// 1.
		Run ("tap Body_3");
		Assert.Equal (2, Pref ("car0_body"));
		Run ("tap Body_1", "tap Rim_2");
		Assert.Equal ((0, 1), (Pref ("car0_body"), Pref ("car0_rim")));
		// The parts chosen last appear on the car in a career level.
		Run ("tap Body_2", "tap Rim_3", "tap GarageBack", "tap Career", "tap 1", "wait 0.1");
		Assert.True (Shown ("Body2"));
		Assert.Equal ((false, true), (Has ("Rims1", "Wheel1"), Has ("Rims3", "Wheel1")));
	}

	[Fact]
	public void RimOneHidesBothRimBuyButtonsAndLeavesTheBodyOnes () {
		Start ("");
		Run ("tap Garage", "tap Bodykit", "tap Body_3", "tap Rims", "tap Rim_3", "wait 0.3");
		// Rim_1 moves Rim_Buy_3 down to -100, while Body_Buy_3 stays at 30.
		Assert.Equal ((30f, 30f), (Y ("Body_Buy_3"), Y ("Rim_Buy_3")));
		Run ("tap Rim_1", "wait 0.3");
		Assert.Equal ((30f, -100f), (Y ("Body_Buy_3"), Y ("Rim_Buy_3")));
	}

	[Fact]
	public void LinksOpenAndQuitEnds () {
		Start ("");
		// Each link tap is logged as an OpenURL line with its address.
		var log = Run ("tap Facebook", "tap YouTube", "tap Moregames");
		Assert.Contains ("OpenURL https://www.facebook.com/ExampleStudio", log);
		Assert.Contains ("OpenURL https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID/videos", log);
		Assert.Contains ("OpenURL https://play.google.com/store/apps/developer?id=Example+Studio", log);
		Assert.False (Application.quitRequested);
		Run ("tap Quit");
		Assert.True (Application.quitRequested);
	}
}
