/*
 * Drives a UI Image as a horizontal bar whose x scale is the displayed value divided by max.
 * setInit sets max and the current value and draws the bar at once. setNum and addNum clamp the
 * target to 0..max. Update moves the displayed value toward the target by max/speedFrame each
 * frame and hides the image when the value is below 1.
 */
using UnityEngine;

using UnityEngine.UI;
public class Gauge : MonoBehaviour {

	private Transform trans;
	private UnityEngine.UI.Image image;

	//アニメついとる。

	const float maxX = 1;
	/// <summary>
	/// Example: with max 100 and speedFrame 50, the bar moves 2 units per frame, so a full drain
	/// takes 50 frames.
	/// </summary>
	[TooltipAttribute("ゲージ変化速度：今回のゲージの最大値/この値=1フレームの変化量")]public int speedFrame = 50;

	private int max = 100;
	private int now = 100;
	private float nowDisp = 100;

	void Start () {
		init();
	}

	private void init(){
		if(trans == null){
			trans = this.transform;
			image = this.gameObject.GetComponent<UnityEngine.UI.Image>();
			trans.localScale = Vector3.one;
		}
	}
	
	void Update () {
		// The comparison uses the truncated display value, so fractional leftovers do not keep the
		// bar moving.
		if(now != (int)nowDisp){
			int n = 1;
			if(now < (int)nowDisp){
				n = -1;
			}
			nowDisp += max/maxX/speedFrame*n;
			// An overshoot past the target snaps to the target.
			if(n == 1 && (int)nowDisp >= now){
				nowDisp = now;
			}else if(n == -1 && (int)nowDisp <= now){
				nowDisp = now;
			}

			if(nowDisp < maxX){
				image.enabled = false;
			}else{
				if(!image.enabled){
					image.enabled = true;
				}
				float x = nowDisp/maxX/max;
				// When shown, the bar keeps a minimum width of 2 percent.
				if(x < 0.02f){
					x = 0.02f;
				}
				trans.localScale = new Vector3(x, trans.localScale.y, trans.localScale.z);
			}
		}
	}

	public void setInit(int maxx, int noww){
		this.max = maxx;
		this.now = noww;

		nowDisp = now;

		// init runs here so that setInit works even before Start has run.
		init();
		image.enabled = true;
		trans.localScale = new Vector3(nowDisp/maxX/max, trans.localScale.y, trans.localScale.z);
	}
	
	public void setNum(int x){
		now = x;
		if(now > max){
			now = max;
		}
		if(now < 0){
			now = 0;
		}
	}

	public void addNum(int x){
		now += x;
		if(now > max){
			now = max;
		}
		if(now < 0){
			now = 0;
		}
	}

	public int getNowNum(){
		return now;
	}
}
