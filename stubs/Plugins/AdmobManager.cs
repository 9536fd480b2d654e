// Stand-in for the ad plug-in (banner and interstitial ads). It shows nothing: each call writes one
// line, so that a run shows what the game asked for. Ads start enabled, as nothing is paid, and
// only DisableAllAds turns them off.
using UnityEngine;

public class AdmobManager : MonoBehaviour
{
	public static AdmobManager Instance;
	public bool isAdvertsDisabled;

	void Awake()
	{
		Instance = this;
	}

	void f_Show(string ad)
	{
		Debug.Log(isAdvertsDisabled ? "ads: disabled, " + ad + " not shown" : "ads: " + ad + " shown");
	}

	public void Init(bool testing, bool tagForChildren) { Debug.Log("ads: initialised"); }
	public void LoadBanner(bool show) { Debug.Log("ads: interstitial loaded"); }
	public void ShowBanner() { f_Show("banner"); }
	public void HideBanner() { Debug.Log("ads: banner hidden"); }
	public void ShowInterstitial() { f_Show("interstitial"); }

	public void DisableAllAds()
	{
		isAdvertsDisabled = true;
		Debug.Log("ads: all ads disabled");
	}
}

/// <summary>
/// Stand-in for the ad plug-in's banner placement.
/// </summary>
public class AdmobAd
{
	public enum AdLayout { Bottom }

	static AdmobAd m_instance = new AdmobAd();

	public static AdmobAd Instance() { return m_instance; }

	public void RepositionBannerAd(AdLayout layout) { Debug.Log("ads: banner moved to " + layout); }
}
