// Stand-in for Play Services Ads, App Center, the Java types the app names and Xamarin.Android's
// HTTP handler. Ads are plain placeholders: they load (unless AD_NO_FILL is set) and close on their
// own, and nothing is paid.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Gms.Ads
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public abstract class AdListener
    {
        public virtual void OnAdLoaded() { }
        public virtual void OnAdFailedToLoad(int errorCode) { }
        public virtual void OnAdClosed() { }
    }

    /// <summary>A banner placeholder: a plain view.</summary>
    public class AdView : ViewGroup
    {
        public AdView(Context context) : base(context) { }
        public AdSize AdSize { get; set; }
        public string AdUnitId { get; set; }
        public void LoadAd(AdRequest request) { }
        public void Pause() { }
        public void Resume() { }
        public void Destroy() { }
    }

    /// <summary>
    /// A full-page ad: it loads after the current UI work, and once shown it closes by itself. With
    /// AD_NO_FILL set, as on a phone with no network, every load fails with no fill (code 3).
    /// </summary>
    public class InterstitialAd
    {
        public InterstitialAd(Context context) { }
        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }
        public bool IsLoaded { get; private set; }
        public event EventHandler RewardedVideoAdClosed;

        public void LoadAd(AdRequest request) => Host.Post(() =>
        {
            if (Environment.GetEnvironmentVariable("AD_NO_FILL") != null)
            {
                AdListener?.OnAdFailedToLoad(3);
                return;
            }
            IsLoaded = true;
            AdListener?.OnAdLoaded();
        });

        public void Show()
        {
            Host.Event("[ad] video " + AdUnitId);
            Host.Post(() =>
            {
                IsLoaded = false;
                RewardedVideoAdClosed?.Invoke(this, EventArgs.Empty);
                AdListener?.OnAdClosed();
            });
        }
    }
}

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services) { }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics { }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes { }
}

namespace Java.Lang
{
    public interface ICharSequence { }

    public sealed class String : ICharSequence
    {
        readonly string value;
        public String(string value) { this.value = value; }
        public override string ToString() => value;
    }
}

namespace Java.IO
{
    public class File
    {
        readonly string path;
        public File(string path) { this.path = path; }
        public override string ToString() => path;
    }
}

namespace Xamarin.Android.Net
{
    /// <summary>A real HTTP handler; the screen counts its requests as work in progress.</summary>
    public class AndroidClientHandler : HttpClientHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Host.BeginWork();
            try { return await base.SendAsync(request, cancellationToken).ConfigureAwait(false); }
            finally { Host.EndWork(); }
        }
    }
}
