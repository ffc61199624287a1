/*
 * Shakes the object around its start world position for time seconds, then restores that position
 * and disables itself. On each active axis, it moves toward base ± range (scaled by the local
 * scale) and reverses when within a tenth of that range. The period is split into five steps, and
 * at each step change() may pick one axis at random and recentre the object. Start adds a MyWork
 * component, which supplies that random pick.
 */
using UnityEngine;

/// <summary>
/// ゲームオブジェクトをランダムに振動
/// </summary>
public class GOEffectVibration : MonoBehaviour {

	private MyWork w;
	[TooltipAttribute("揺れ時間")]public float time = 0.5f;
	[TooltipAttribute("揺れ方向水平（両方チェックで両方にランダムに揺れる）")]public bool directionHorizontal = true;
	private bool onX;
	public bool directionVertical = false;
	private bool onY;
	private Transform trans;
	private Vector3 basePos;
	private float timeC;
	private int timeC2;
	public float speed = 1;
	public float range = 0.01f;
	private int dirX = 1;
	private int dirY = 1;

	void Start () {
		w = this.gameObject.AddComponent<MyWork>();
		trans = this.transform;
		basePos = this.transform.position;
		onX = directionHorizontal;
		onY = directionVertical;
	}

	void Update () {
		if(onX){
			Vector3 v = new Vector3(basePos.x + ((range*trans.localScale.x)*dirX),trans.position.y,trans.position.z);
			trans.position = Vector3.MoveTowards(trans.position,v,speed*Time.deltaTime*trans.localScale.x);
			// Example: range 0.01 at scale 1 reverses the direction within 0.001 of the target.
			if(Vector3.Distance(trans.position, v) <= (range/10)*trans.localScale.x){
				dirX*= -1;
			}
		}

		if(onY){
			Vector3 v = new Vector3(trans.position.x,basePos.y + ((range*trans.localScale.y)*dirY),trans.position.z);
			trans.position = Vector3.MoveTowards(trans.position,v,speed*Time.deltaTime*trans.localScale.y);
			if(Vector3.Distance(trans.position, v) <= (range/10)*trans.localScale.y){
				dirY *= -1;
			}
		}

		timeC += Time.deltaTime;
		// With time 0.5, the steps fall at 0.1, 0.2, 0.3, 0.4 and 0.5 seconds.
		if(timeC >= (time/5)*(timeC2+1)){
			timeC2++;
			change();
		}
		if(timeC >= time){
			// The counters reset, so enabling the component again replays a full vibration from
			// the same basePos.
			timeC = 0;
			timeC2 = 0;
			trans.position = basePos;
			this.gameObject.GetComponent<GOEffectVibration>().enabled = false;
		}
	}

	private void change(){
		// Only when both directions are enabled does each step choose a single axis; otherwise onX
		// and onY stay as they are.
		if(directionHorizontal && directionVertical){
			onX = false;
			onY = false;


			// A result of 0 picks horizontal; any other value picks vertical.
			int n = w.random(2);
			if(n == 0){
				onX = true;
			}else{
				onY = true;
			}

			trans.position = basePos;
		}
	}
	public void changeDirection(bool hori, bool vert){
		// Only the flags change here; onX and onY keep their values until the next change() step,
		// and that step reassigns them only when both flags are true.
		directionHorizontal = hori;
		directionVertical = vert;
	}
}
