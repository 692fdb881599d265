// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): an ad loads when the device is
// online and Show prints that it was shown. A rewarded ad pays its reward only when a test has set
// viewerWatchesToEnd; otherwise the viewer skips it and earns nothing.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdRequest { }

	public class LoadAdError { }

	public class Reward { }

	public class InterstitialAd {
		string unitId;

		public static void Load (string adUnitId, AdRequest request, Action<InterstitialAd, LoadAdError> adLoadCallback) {
			if (Application.internetReachability == NetworkReachability.NotReachable) adLoadCallback (null, new LoadAdError ());
			else adLoadCallback (new InterstitialAd { unitId = adUnitId }, null);
		}

		public void Show () { Debug.Log ("Interstitial ad shown: " + unitId); }
	}

	public class RewardedAd {
		public static bool viewerWatchesToEnd;
		string unitId;

		public static void Load (string adUnitId, AdRequest request, Action<RewardedAd, LoadAdError> adLoadCallback) {
			if (Application.internetReachability == NetworkReachability.NotReachable) adLoadCallback (null, new LoadAdError ());
			else adLoadCallback (new RewardedAd { unitId = adUnitId }, null);
		}

		public void Show (Action<Reward> userRewardEarnedCallback) {
			Debug.Log ("Rewarded ad shown: " + unitId);
			if (viewerWatchesToEnd) userRewardEarnedCallback (new Reward ());
		}
	}
}
