/*
 * Oscillates the object in local space around its start position, between basePos-range/2 and
 * basePos+range/2, at speed units per second. If time is positive, it stops itself after that many
 * seconds. stop() returns the object to its start position on the axes whose kote flag is set, and
 * rePlay or setTime resume the motion.
 */
using UnityEngine;

/// <summary>
/// ゲームオブジェクトの一定範囲を左右往復して揺れる
/// </summary>
public class GOEffectShake : MonoBehaviour {
	public bool x;//揺れ軸
	public bool y = true;//揺れ軸
	public bool z;//揺れ軸

	public float range = 1;//揺れる範囲
	public float speed = 5;//揺れるスピード

	private int dir = 1;//揺れ方向

	[TooltipAttribute("固定系は初期位置で固定したくない座標がある場合にオフにして利用")]
	public bool koteX = true, koteY = true, koteZ = true;

	[TooltipAttribute("指定秒で停止")]public float time;
	private float timeC;

	private Transform tra;
	private Vector3 basePos;

	private bool stopflag;

	private Vector3 v;
	private float tage;
	void Start () {
		initTool();
	}
	private void initTool(){
		// This guard keeps the first captured basePos, so stop() can run before Start and later
		// calls never record a shaken position.
		if(tra != null){
			return;
		}
		tra = this.transform;
		basePos = tra.localPosition;
	}
	void Update () {
		if(stopflag){
			return;
		}
		if(time > 0){
			timeC += Time.deltaTime;
			if(timeC >= time){
				stop();
				return;
			}
		}

		// When several axes are checked, the last checked one (z over y over x) decides both v and
		// tage.
		if(x){
			tage = basePos.x + ((range/2)*dir);
			v = new Vector3(tage, tra.localPosition.y, tra.localPosition.z);
		}
		if(y){
			tage = basePos.y + ((range/2)*dir);
			v = new Vector3(tra.localPosition.x, tage, tra.localPosition.z);
		}
		if(z){
			tage = basePos.z + ((range/2)*dir);
			v = new Vector3(tra.localPosition.x, tra.localPosition.y, tage);
		}
		tra.localPosition = Vector3.MoveTowards(tra.localPosition, v, speed*Time.deltaTime);
		if(x){
			// Arrival counts within 0.01 of the target. For example, range 1 makes the target
			// alternate between base+0.5 and base-0.5.
			if(tra.localPosition.x >= tage-0.01f){
				if(tra.localPosition.x <= tage+0.01f){
					dir *= -1;
				}
			}
		}
		if(y){
			if(tra.localPosition.y >= tage-0.01f){
				if(tra.localPosition.y <= tage+0.01f){
					dir *= -1;
				}
			}
		}
		if(z){
			if(tra.localPosition.z >= tage-0.01f){
				if(tra.localPosition.z <= tage+0.01f){
					dir *= -1;
				}
			}
		}
	}
	public void stop(){
		initTool();
		// Axes whose kote flag is off keep their current position instead of returning to the
		// start.
		Vector3 v = basePos;
		if(!koteX){
			v.x = tra.localPosition.x;
		}
		if(!koteY){
			v.y = tra.localPosition.y;
		}
		if(!koteZ){
			v.z = tra.localPosition.z;
		}
		tra.localPosition = v;
		stopflag = true;
		timeC = 0;
	}
	
	public void rePlay(){
		stopflag = false;
	}
	
	/// <summary>
	/// A new time restarts the countdown and also resumes motion.
	/// </summary>
	public void setTime(float time){
		this.time = time;
		timeC = 0;
		stopflag = false;
	}
}
