/*
 * Covers scene changes outside a round: level select locks, ticks, paging and loading; the
 * cross-promotion panel, served from a local promo manifest with its image cache; and the minimap
 * demo's walkers, player movement and scene buttons. Promo writes the manifest into the data
 * folder and points PROMO_URL at it. Reload returns to the main menu so the promo check runs
 * again.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests : Play {

	/// <summary>
	/// One flag per level button named 1 to 6, true when that button has the given child active.
	/// </summary>
	static bool[] Marks (string child) { return Enumerable.Range (1, 6).Select (n => Has (n.ToString (), child)).ToArray (); }

	[Fact]
	public void LevelSelectShowsLocksAndTicksTurnsPagesAndLoadsALevel () {
		Start ("level_1=1 level_2=1 level_3=1");
		Run ("tap Career");
		Assert.Equal ("LevelSelect", Scene);
		// With levels 1 to 3 cleared, level 4 is open and only levels 5 and 6 stay locked.
		Assert.Equal (new[] { false, false, false, false, true, true }, Marks ("Lock"));
		Assert.Equal (new[] { true, true, true, false, true, true }, Marks ("Tick"));
		Run ("tap Sag", "wait 0.7");
		Assert.Equal (-1000f, X ("Levels"));
		Run ("tap Sol", "wait 0.7");
		Assert.Equal (0f, X ("Levels"));
		Run ("tap Back");
		Assert.Equal ("MainMenu", Scene);
		// At 0.04 s the scene has not changed yet, and the loading bar is part way, between 0.5
		// and 0.95.
		Run ("tap Career", "tap 3", "wait 0.04");
		Assert.Equal ("LevelSelect", Scene);
		Assert.True (Shown ("Loading"));
		Assert.InRange (Get<Image> ("LoadingBar").fillAmount, 0.5f, 0.95f);
		Run ("wait 0.1");
		Assert.Equal (("Game", 3), (Scene, LevelSelect.LevelIndex));
		Assert.True (Shown ("Level3(Clone)"));
	}

	[Fact]
	public void LocksReadTheLevelValueAndTicksTheHighestSavedKey () {
		Start ("");
		Run ("tap Career");
		Assert.Equal (new[] { false, true, true, true, true, true }, Marks ("Tick"));
		// Prefs written after launch take effect once the level select scene is reopened.
		PlayerPrefs.SetInt ("level_4", 1);
		PlayerPrefs.SetInt ("level_5", 0);
		Run ("tap Back", "tap Career");
		Assert.Equal (new[] { false, true, true, true, false, true }, Marks ("Lock"));
		Assert.Equal (new[] { true, true, true, true, true, false }, Marks ("Tick"));
	}

	void Promo (string name, bool show = true) {
		var dir = Directory.CreateDirectory (Path.Combine (Application.persistentDataPath, "site")).FullName;
		// The image is three bytes; the test checks only that they reach the cache unchanged.
		File.WriteAllBytes (Path.Combine (dir, "promo.jpg"), new byte[] { 1, 2, 3 });
		// The image field is a file URI, so the download is read from disk.
		File.WriteAllText (Path.Combine (dir, "promo.json"), $"{{\"showPromo\":{(show ? "true" : "false")},\"id\":\"promo\",\"name\":\"{name}\",\"playStoreID\":\"market://details?id=racer\",\"btnText\":\"Get it\",\"image\":\"{new Uri (Path.Combine (dir, "promo.jpg"))}\"}}");
		Environment.SetEnvironmentVariable ("PROMO_URL", new Uri (Path.Combine (dir, "promo.json")).ToString ());
	}

	/// <summary>
	/// Going to level select and back reloads the main menu, which runs the promo check again.
	/// </summary>
	string Reload () { return Run ("tap Career", "tap Back", "wait 0.1"); }

	static string Cache (string name) { return Path.Combine (Application.persistentDataPath, "PromoCache", name + ".jpg"); }

	[Fact]
	public void CrossPromotionShowsFromTheSecondDisplayWithACachedImage () {
		Promo ("Racer");
		Start ("");
		// The first display only caches the image; the panel appears from the second display
		// onward.
		Run ("wait 0.1");
		Assert.False (Shown ("Panel_CrossPromotion"));
		Assert.Equal (new byte[] { 1, 2, 3 }, File.ReadAllBytes (Cache ("Racer")));
		Assert.Contains ("using cached image", Reload ());
		Assert.True (Shown ("Panel_CrossPromotion"));
		Assert.Equal ("Get it", Text ("InstallText"));
		Assert.NotNull (Get<RawImage> ("PromoImage").texture);
		Run ("tap Close");
		Assert.False (Shown ("Panel_CrossPromotion"));
		// Closing the panel saves promo 2. With promo reset to 0, Install opens the store link and
		// saves 1.
		Assert.Equal (2, Pref ("promo"));
		PlayerPrefs.SetInt ("promo", 0);
		Reload ();
		Assert.Contains ("OpenURL market://details?id=racer", Run ("tap Install"));
		Assert.Equal (1, Pref ("promo"));
	}

	[Fact]
	public void CrossPromotionStatesAndItsCacheFolder () {
		Promo ("Racer");
		Start ("");
		PlayerPrefs.SetInt ("promo", 2);
		int shown = 0;
		// In state 2 the panel shows on some reloads but not all, between 1 and 11 of 12.
		for (int i = 0; i < 12; i++) {
			Reload ();
			if (Shown ("Panel_CrossPromotion")) shown++;
		}
		Assert.InRange (shown, 1, 11);
		PlayerPrefs.SetInt ("promo", 1);
		Assert.Contains ("this game is showed to this user", Reload ());
		Assert.False (Shown ("Panel_CrossPromotion"));

		PlayerPrefs.SetInt ("promo", 0);
		// A name with a parent-folder step still shows the panel but writes no cache file at that
		// path.
		Promo ("../outside");
		Reload ();
		Assert.True (Shown ("Panel_CrossPromotion"));
		Assert.False (File.Exists (Cache ("../outside")));
		Promo ("Racer", false);
		Assert.Contains ("show promo false", Reload ());
		// A missing manifest, showPromo false and no network are each reported with their own log
		// line.
		Environment.SetEnvironmentVariable ("PROMO_URL", "file:///no/such/promo.json");
		Assert.Contains ("Load json file error", Reload ());
		Run ("net off");
		Assert.Contains ("Check internet connection", Reload ());
	}

	[Fact]
	public void MinimapDemoWalkersWanderThePlayerWalksAndButtonsLoadScenes () {
		// With this seed, Walker1 starts close below 360 degrees and picks its heading near it.
		Start ("", 79, "MinimapDemo");
		var walker = Obj ("Walker1").transform;
		var from = walker.position;
		float yaw = walker.eulerAngles.y, turned = 0;
		for (int frame = 0; frame < 45; frame++) {
			Run ("wait 0.02");
			// Adds the absolute yaw change per frame, taken the short way round. From 359 to 1,
			// (-358 % 360 + 540) % 360 - 180 = 2.
			turned += Math.Abs (((walker.eulerAngles.y - yaw) % 360 + 540) % 360 - 180);
			yaw = walker.eulerAngles.y;
		}
		// Before the next pick it turns no further than maxHeadingChange, the short way.
		Assert.InRange (turned, 0f, 30.01f);
		Run ("wait 1.1");
		// After 2 s in all, the walker has moved 5 to 10.1 units and stays on flat ground at y
		// -18.
		Assert.InRange ((walker.position - from).magnitude, 5f, 10.1f);
		Assert.Equal (-18f, walker.position.y);
		Assert.True (Shown ("Walker1-Icon"));
		var player = Obj ("Player").transform;
		// Holding Vertical at 1 for 1 s carries the player from the origin to about z 6.
		Run ("axis Vertical 1", "wait 1");
		Assert.Equal (6f, player.position.z, 0.2f);
		Assert.Equal (-18f, player.position.y);
		Run ("button Jump 1", "wait 0.1");
		Assert.True (player.position.y > -18);
		// Tapping MinimapDemo reloads the scene and puts the player back at the origin.
		Run ("tap MinimapDemo");
		Assert.Equal (new Vector3 (0, -18, 0), Obj ("Player").transform.position);
		Run ("tap MainMenu");
		Assert.Equal ("MainMenu", Scene);
	}
}
