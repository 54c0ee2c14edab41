// Stand-in for the AdMob ad plug-in (an ad service, not rebuilt): it only records whether the banner shows.
using UnityEngine;

public class AdmobVNTIS : MonoBehaviour {
	internal bool bannerShown;
	public void showBanner() { bannerShown = true; }
	public void hideBanner() { bannerShown = false; }
}
