// Stand-in for the ad service: no ad is shown, each call only logs which ad it would show or remove.
using UnityEngine;

public static class AdsScript {

	public static void ShowTopLeftBanner () { Debug.Log ("Ads: show top left banner"); }

	public static void RemoveTopLeftNativeAd () { Debug.Log ("Ads: remove top left native ad"); }

	public static void ShowTopRightNativeAd () { Debug.Log ("Ads: show top right native ad"); }

	public static void RemoveTopRightNativeAd () { Debug.Log ("Ads: remove top right native ad"); }

	public static void ShowBottomRightNativeAd () { Debug.Log ("Ads: show bottom right native ad"); }

	public static void RemoveBottomRightNativeAd () { Debug.Log ("Ads: remove bottom right native ad"); }

	public static void ShowAdOnLevelCompleteOrPause () { Debug.Log ("Ads: show level complete or pause ad"); }

	public static void ShowAdOnLevelFail () { Debug.Log ("Ads: show level fail ad"); }
}
