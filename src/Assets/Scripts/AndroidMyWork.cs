/*
 * Calls an Android Java plugin class to set, reset and read the screen brightness of the current
 * Unity activity. Each public method first calls junbi, which looks up the activity and the plugin
 * class only once and keeps them in static fields for later calls.
 */
using UnityEngine;

//Android用のライブラリをあつかう
public class AndroidMyWork{

	private static AndroidJavaClass plugin = null;
	private static AndroidJavaObject currentActivity;

	public AndroidMyWork () {
	}

	private static void junbi(){
		// plugin doubles as the "already prepared" flag; currentActivity is set just before it, so
		// the pair is ready together.
		if(plugin!=null){return;}
		AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = cls.GetStatic<AndroidJavaObject>("currentActivity");
		plugin = new AndroidJavaClass("torladex.sakura.ne.jp.mylibrary.MyWork");
	}

	//画面の明るさを変更
	public static void setScreenBrightness(float x){
		junbi();
		plugin.CallStatic("setScreenBrightness",currentActivity,x);
	}
	public static void setScreenBrightnessDefault(){
		junbi();
		plugin.CallStatic("setScreenBrightnessDefault",currentActivity);
	}

	//画面の明るさを取得
	public static float getScreenBrightness(){
		junbi();
		return plugin.CallStatic<float>("getScreenBrightness",currentActivity);
	}

}
