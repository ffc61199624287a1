// Stand-in for Google Mobile Ads (AdMob) banners: shows nothing; every load reports, on the next frame, that it failed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdSize {
		public static readonly AdSize Banner = new AdSize();
	}
	public enum AdPosition { Top, Bottom }
	public class AdRequest {
		public class Builder {
			public AdRequest Build() { return new AdRequest(); }
		}
	}
	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message { get; set; }
	}
	public class BannerView {
#pragma warning disable CS0067   // no ad is ever loaded or shown here, so these never come
		public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;
#pragma warning restore CS0067
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
		public void LoadAd(AdRequest request) {
			Host.nextFrame.Add(() => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ads here" }));
		}
	}
}
