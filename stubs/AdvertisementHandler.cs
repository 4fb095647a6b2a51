// Stand-in for the ad service, which is not rebuilt: the settings AdvertisementManager names, and
// its two calls, which write what was asked to the engine log and show no ad.
using UnityEngine;

public static class AdvertisementHandler {
	public enum AdvSize { BANNER }
	public enum AdvOrientation { HORIZONTAL }
	public enum Position { BOTTOM, CENTER_HORIZONTAL }
	public enum AnimationInType { SLIDE_IN_LEFT }
	public enum AnimationOutType { FADE_OUT }
	public enum LevelOfDebug { LOW }

	public static void Instantiate(string adUnitId, AdvSize size, AdvOrientation orientation, Position vertical, Position horizontal, bool isTesting, AnimationInType animationIn, AnimationOutType animationOut, LevelOfDebug levelOfDebug) {
		Debug.Log(string.Join(" ", "AdvertisementHandler.Instantiate", adUnitId, size, orientation, vertical, horizontal, isTesting, animationIn, animationOut, levelOfDebug));
	}

	public static void EnableAds() {
		Debug.Log("AdvertisementHandler.EnableAds() (no ad is shown)");
	}
}
