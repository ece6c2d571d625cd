// Stand-in for the Google Mobile Ads plug-in (ad service): no ads are fetched or shown; requests, shows and destroys are counted.
namespace GoogleMobileAds.Api {
    public enum AdPosition { Top, Bottom }

    public class AdSize {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest {
        public class Builder {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView {
        public string AdUnitId;
        public bool Loaded;
        public bool Destroyed;

        public BannerView(string adUnitId, AdSize size, AdPosition position) { AdUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { Loaded = true; }
        public void Destroy() { Destroyed = true; }
    }

    public class InterstitialAd {
        public string AdUnitId;
        public int Requests;
        public int Shows;

        public InterstitialAd(string adUnitId) { AdUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { Requests++; }
        public bool IsLoaded() { return Requests > 0; }
        public void Show() { Shows++; }
    }
}
