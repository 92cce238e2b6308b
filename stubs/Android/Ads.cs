// Stand-in for Google Mobile Ads (Android.Gms.Ads), an ad service: the banner loads nothing and shows no ad.
using Android.Content;
using Android.Views;

namespace Android.Gms.Ads {
    public class AdSize {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest {
        public class Builder {
            public Builder AddTestDevice(string deviceId) => this;

            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdView : View {
        public AdView(Context context) : base(context) {
        }

        public AdSize AdSize { get; set; }
        public string AdUnitId { get; set; }

        public void LoadAd(AdRequest request) {
        }

        public void SetMinimumWidth(int minWidth) {
        }

        public void SetMinimumHeight(int minHeight) {
        }
    }
}
