/*
 * Checks the free-ride mode on the main menu. A free ride loads the game scene with Car0 at one of
 * the spawns below, with no level prefab and no game over. Its lock opens only through the level
 * prefs or a rewarded ad that is watched to the end.
 */
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FreeModeTests : Play {

	/// <summary>
	/// Car0 may start at any one of these positions in free ride; the first test accepts any of
	/// them.
	/// </summary>
	static readonly Vector3[] spawns = { new (-111, -17, -1), new (730, -17, 385), new (367, -17, 441), new (224, -17, -227) };

	[Fact]
	public void FreeRideLoadsTheGameAtASpawnWithNoGameOver () {
		Start ("level_10=1");
		Assert.False (Shown ("FreeLock"));
		Run ("tap Free");
		Assert.True (Shown ("Loading"));
		Run ("wait 0.1");
		Assert.Equal ("Game", Scene);
		Assert.True (MainMenu.FreeMode);
		Assert.Contains (Obj ("Car0").transform.position, spawns);
		Assert.False (Shown ("Level1(Clone)"));
		// 71 s is longer than the 70 s passenger search that ends a career round in GameTests.
		Run ("touch Engel", "touch Passenger", "wait 71");
		Assert.False (Shown ("GameOver"));
	}

	[Fact]
	public void FreeRideStaysLockedUntilLevelNineOrTenOrAWatchedAd () {
		Start ("");
		Assert.Contains ("the tap lands on FreeLock", Run ("tap Free"));
		Assert.Equal ("MainMenu", Scene);
		Assert.True (Shown ("FreeWarning"));
		Run ("wait 3");
		Assert.False (Shown ("FreeWarning"));
		// With the network off, the video-ad button shows NetError instead of WatchAD. Once the
		// network is back, the ad plays, but FreeLock stays until viewerWatchesToEnd is set.
		Run ("net off", "tap VideoAd");
		Assert.True (Shown ("NetError"));
		Assert.False (Shown ("WatchAD"));
		Run ("net on", "tap VideoAd");
		Assert.Contains ("Rewarded ad shown", Run ("tap Watch", "wait 0.1"));
		Assert.True (Shown ("FreeLock"));
		RewardedAd.viewerWatchesToEnd = true;
		Run ("tap Watch");
		Assert.False (Shown ("FreeLock"));
		Assert.True (FreeMode.izlendimi);

		// Play resets statics only once per test, so the watched-ad flag and the prefs are cleared
		// by hand before each relaunch.
		foreach (var (prefs, locked) in new[] { ("level_9=1", false), ("level_10=2", true), ("Lock=1", false) }) {
			FreeMode.izlendimi = false;
			PlayerPrefs.DeleteAll ();
			Start (prefs);
			Assert.Equal (locked, Shown ("FreeLock"));
		}
	}
}
