using System;
using GoogleMobileAds.Api;

/// <summary>
/// Loads and shows the game's ads through the Google Mobile Ads plug-in, with Google's test ad units.
/// </summary>
public static class AdmobManager {

	const string interstitialId = "ca-app-pub-3940256099942544/1033173712";
	const string rewardedId = "ca-app-pub-3940256099942544/5224354917";

	public static void InsterstitialGoster () {
		InterstitialAd.Load (interstitialId, new AdRequest (), (ad, error) => {
			if (error == null) {
				ad.Show ();
			}
		});
	}

	/// <summary>
	/// odulVer gets the reward only when the viewer earns it.
	/// </summary>
	public static void RewardedReklamGoster (Action<Reward> odulVer) {
		RewardedAd.Load (rewardedId, new AdRequest (), (ad, error) => {
			if (error == null) {
				ad.Show (odulVer);
			}
		});
	}
}
