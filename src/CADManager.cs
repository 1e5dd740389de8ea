/*
 * Drives an interstitial ad and a pause-menu banner through GoogleMobileAd. Start creates a hidden
 * banner and loads an interstitial after one second. Load success and failure events each set a
 * flag, and LoadorFail returns true only once SetCmdShow has asked for a show and one flag is set,
 * so callers can move on even when no ad loaded. Show displays the ad, clears all three flags and
 * schedules the next load.
 */
using UnityEngine;
using UnionAssets.FLE;

public class CADManager : MonoBehaviour {
	private bool isADLoaded = false;
	private bool isADFailed = false;
	private bool cmdShowAD = false;
	private int adCount;
	private GoogleMobileAdBanner banner;
	// Use this for initialization

	public static CADManager GetInstance()
	{
		GameObject obj = GameObject.Find("ADManager");
		return obj.GetComponent<CADManager>();
	}

	void Start () {
		GoogleMobileAd.Init();
		GoogleMobileAd.controller.addEventListener("on_interstitial_ad_loaded", ShowFullAD);
		GoogleMobileAd.controller.addEventListener("on_interstitial_ad_failed_loading", LoadingFailAD);
		banner = GoogleMobileAd.CreateAdBanner(TextAnchor.MiddleLeft, GADBannerSize.MEDIUM_RECTANGLE);
		banner.Hide();

		isADLoaded = false;
		isADFailed = false;
		cmdShowAD = false;
		Invoke ("Load", 1f);
	}
	
	void Update () {
		// The banner is vertically centred with its right edge on the screen's centre line; on a
		// 1080-wide screen a 300-wide banner sits at x = 240. It is visible only while the game is
		// paused.
		banner.SetBannerPosition((Screen.width / 2) - banner.width, (Screen.height - banner.height) / 2);
		if (CCommon.isPaused) banner.Show();
		else banner.Hide();
	}

	void Load()
	{
		GoogleMobileAd.LoadInterstitialAd();
	}


	void ShowFullAD()
	{
		isADLoaded = true;
	}

	void LoadingFailAD()
	{
		isADFailed = true;
	}

	public void SetCmdShow()
	{
		cmdShowAD = true;
	}

	public bool LoadorFail()
	{
		if (!cmdShowAD) return false;
		return (isADFailed || isADLoaded);//if fail, go.
	}

	/// <summary>
	/// Shows an ad on every cnt-th call; with cnt = 3 the third call shows one and resets the
	/// counter to 0.
	/// </summary>
	public void ShowCount(int cnt)
	{
		adCount++;
		if (adCount >= cnt)
		{
			Show ();
			adCount = 0;
		}
	}

	public void Show()
	{
		CModeControl.loadingObj.SetActive (false);
		GoogleMobileAd.ShowInterstitialAd();
		isADLoaded = false;
		isADFailed = false;
		cmdShowAD = false;
		Invoke ("Load", 1f);
	}
}
