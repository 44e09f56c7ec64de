/*
 * Runs a loading overlay. Outside the Game scene it shows an Admob interstitial or a StartApp ad
 * with a top banner, then calls HideLoading 6.2 seconds later; in the Game scene it hides at once
 * without ads. HideLoading swaps the banner to a middle-left rectangle outside the Game scene,
 * then triggers "Hide Loading".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using admob;

public class LoadingOwnScript : MonoBehaviour
{

    void Start()
    {
        if (SceneManager.GetActiveScene().name != "Game")
        {
            // Invoke counts scaled time, so a timeScale of 0 would keep the overlay up.
            Invoke("HideLoading",6.2f);
            if (Admob.Instance().isInterstitialReady())
            {
                Admob.Instance().showInterstitial();
            }
            else
            {
                StartApp.StartAppWrapper.loadAd();
                StartApp.StartAppWrapper.showAd();
            }

            Admob.Instance().removeBanner("defaultBanner");
            Admob.Instance().showBannerRelative(AdSize.IABBanner, AdPosition.TOP_CENTER, 0, "defaultBanner");
        }
        else if (SceneManager.GetActiveScene().name == "Game")
        {
            HideLoading();
        }
    }   //End of func

    void HideLoading()
    {
        if(SceneManager.GetActiveScene().name != "Game")
        {
            Admob.Instance().removeBanner("defaultBanner");
            Admob.Instance().showBannerRelative(AdSize.MediumRectangle, AdPosition.MIDDLE_LEFT, 0, "defaultBanner");
        }
        GetComponent<Animator>().SetTrigger("Hide Loading");
    }   //end of func
}
