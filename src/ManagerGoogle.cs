/*
 * Fronts the Admob manager through a singleton set in Awake; Init delays ad setup one second, and
 * show calls skip while adverts are disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerGoogle : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts should read it only after this component has awoken.
    /// </summary>
    public static ManagerGoogle Instance;
    public GameObject purchase_btn;
    private float last_banner_time = 0f;
    private float banner_time = 90;

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        Invoke("ShowADS",1.0f);
    }

    public void ShowADS()
    {
        AdmobManager.Instance.Init(false, false);
    }

    public void InitFacebook()
    {
    }

    private void FacebookPost()
    {
    }

    public void FacebookButton()
    {
    }

    public void LoadInterstitialAd()
    {
        AdmobManager.Instance.LoadBanner(false);
    }

    public void ShowFullscreenBanner()
    {
        if (!IsAdmobDisabled())
        {
            float timeNow = Time.time;
            // last_banner_time starts at 0, so after a show at 100 s a call at 150 s (gap 50) is
            // skipped.
            if (timeNow - last_banner_time >= banner_time)
            {
                last_banner_time = timeNow;
                AdmobManager.Instance.ShowInterstitial();
            }
        }
    }

    public void RepositionBanner(AdmobAd.AdLayout layout)
    {
        AdmobAd.Instance().RepositionBannerAd(layout);
    }

    public void HideSmallBanner()
    {
        AdmobManager.Instance.HideBanner();
    }

    public void ShowSmallBanner()
    {
        if (!IsAdmobDisabled())
        {
            AdmobManager.Instance.ShowBanner();
        }
    }

    public void DisableAdmob()
    {
        AdmobManager.Instance.DisableAllAds();
        // purchase_btn must be assigned, or this line throws after ads are disabled.
        purchase_btn.SetActive(false);
    }

    public bool IsAdmobDisabled()
    {
        return AdmobManager.Instance.isAdvertsDisabled;
    }
}
