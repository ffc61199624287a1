/*
 * Creates a top banner ad, starts loading it, and records the outcome in public static flags that
 * other code can poll. setBanner sets adLoadStart right after LoadAd. Each event handler then sets
 * adLoaded, adError or adClose, but only when IsAdOK passes, which needs adLoadStart and a true
 * result from MyWork.isNetStatic.
 */
using UnityEngine;

using GoogleMobileAds.Api;
public class MyAdmob {
	/// <summary>
	/// These flags are static, so every caller shares them, and nothing in this class sets them
	/// back to false.
	/// </summary>
	public static bool adLoadStart;
	public static bool adLoaded;
	public static bool adError;
	public static bool adClose;


	public static void setBanner(string android_id, string iphone_id){

		string id = android_id;
		BannerView banner;
		AdRequest request;
		banner = new BannerView(id , AdSize.Banner, AdPosition.Top);
		request = new AdRequest.Builder().Build();
		banner.LoadAd(request);
		adLoadStart = true;
		banner.OnAdLoaded += delegate(object handler, System.EventArgs eventArgs)
		{
			if(!IsAdOK()){
				return;
			}
			adLoaded = true;
		};
		banner.OnAdFailedToLoad += delegate(object handler, AdFailedToLoadEventArgs eventArgs)
		{
			if(!IsAdOK()){
				return;
			}
			adError = true;
		};
		banner.OnAdClosed += delegate(object handler, System.EventArgs eventArgs)
		{
			if(!IsAdOK()){
				return;
			}
			adClose = true;
		};
	}

	/// <summary>
	/// ネットへの接続に成功しているのか
	/// </summary>
	/// <returns>広告が発行済みでネットに接続できていれば<c>true</c>、それ以外は<c>false</c>。</returns>
	public static bool IsAdOK(){
		if(!adLoadStart){
			return false;
		}
		
		if(!MyWork.isNetStatic()){
			return false;
		}
		return true;
	}
}
