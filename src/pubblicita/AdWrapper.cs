using System;
using Android.Content;
using Android.Gms.Ads;

namespace casa_sistemi_free.pubblicita
{
    /// <summary>
    /// Annuncio a tutta pagina: il video che sblocca il generatore di numeri.
    /// </summary>
    public static class AdWrapper
    {
        public static InterstitialAd ConstructFullPageAdd(Context con, string unitId)
        {
            InterstitialAd ad = new InterstitialAd(con);
            ad.AdUnitId = unitId;
            return ad;
        }

        /// <summary>
        /// Starts loading; the ad's AdListener hears OnAdLoaded when it is ready.
        /// </summary>
        public static void CustomBuild(InterstitialAd ad)
        {
            ad.LoadAd(new AdRequest.Builder().Build());
        }
    }

    /// <summary>
    /// Banner che ogni schermata aggiunge al suo contenitore.
    /// </summary>
    public static class AdWrapper_banner
    {
        public static AdView ConstructStandardBanner(Context con, AdSize size, string unitId)
        {
            AdView ad = new AdView(con);
            ad.AdSize = size;
            ad.AdUnitId = unitId;
            return ad;
        }

        public static void CustomBuild(AdView ad)
        {
            ad.LoadAd(new AdRequest.Builder().Build());
        }
    }

    /// <summary>
    /// AdListener che rende OnAdLoaded e OnAdFailedToLoad come eventi, per iscriversi con una lambda.
    /// </summary>
    public class adlistener : AdListener
    {
        public event Action AdLoaded;
        public event Action AdFailedToLoad;

        public override void OnAdLoaded()
        {
            base.OnAdLoaded();
            AdLoaded?.Invoke();
        }

        public override void OnAdFailedToLoad(int errorCode)
        {
            base.OnAdFailedToLoad(errorCode);
            AdFailedToLoad?.Invoke();
        }
    }
}
