/*
 * At scene start, configures a bottom-centered horizontal banner ad with slide-in and fade-out
 * animations and low debug output, then turns ads on.
 */
using UnityEngine;

public class AdvertisementManager : MonoBehaviour {
    // Use this for initialization
    void Start() {
        AdvertisementHandler.Instantiate(
            "YOUR_AD_UNIT_ID",
            AdvertisementHandler.AdvSize.BANNER,
            AdvertisementHandler.AdvOrientation.HORIZONTAL,
            AdvertisementHandler.Position.BOTTOM,
            AdvertisementHandler.Position.CENTER_HORIZONTAL,
            false,
            AdvertisementHandler.AnimationInType.SLIDE_IN_LEFT,
            AdvertisementHandler.AnimationOutType.FADE_OUT,
            AdvertisementHandler.LevelOfDebug.LOW);

        // Enabling follows the configuration call within the same Start.
        AdvertisementHandler.EnableAds();
    }

    // Update is called once per frame
    void Update() {

    }
}
