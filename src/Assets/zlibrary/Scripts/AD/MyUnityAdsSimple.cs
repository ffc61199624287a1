/*
 * Plays one rewarded video. make initializes the SDK only once. show calls skip at once when the
 * placement isn't ready; otherwise it shows the video and passes the result on.
 */
using UnityEngine;
using UnityEngine.Advertisements;

//Unity Adsの動画広告。最後まで見たら報酬
public class MyUnityAdsSimple {
	const string GAME_ID = "GAME_ID_PLACEHOLDER";
	const string PLACEMENT = "rewardedVideo";

	//広告を準備する
	public static void make(){
		if(!Advertisement.isInitialized){
			Advertisement.Initialize(GAME_ID);
		}
	}

	//広告を表示する。最後まで見たらfinish、それ以外はskipを呼ぶ
	public static void show(MyWork.ClickMethod finish, MyWork.ClickMethod skip){
		if(!Advertisement.IsReady(PLACEMENT)){
			skip();
			return;
		}
		ShowOptions options = new ShowOptions();
		options.resultCallback = delegate(ShowResult result){
			// Only Finished calls finish; Skipped and Failed both call skip.
			if(result == ShowResult.Finished){
				finish();
			}else{
				skip();
			}
		};
		Advertisement.Show(PLACEMENT, options);
	}
}
