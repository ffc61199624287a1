/*
 * Bounces the object vertically above its start position, never higher than jumpHeight, until it
 * has landed four times. Start disables the component, so motion begins only when start() is
 * called. Each landing reverses power and halves it.
 */
using UnityEngine;

/// <summary>
/// ゲームオブジェクトのジャンプ（上昇下降２連）
/// </summary>
public class GOEffectJump : MonoBehaviour {
	
	
	
	public float jumpHeight = 1;
	public float jumpSpeed = 50;
	public float gravity = 1;
	
	private Transform trans;
	private Vector3 basePos;
	private float power;
	private int boundNum;
	private bool endflag;
	// Use this for initialization
	void Start () {
		trans = this.transform;
		basePos = this.transform.position;
		power = jumpSpeed*10;
		this.enabled = false;
	}
	
	
	// Update is called once per frame
	void Update () {
		//上昇
		//現在の座標にパワーを足す
		if(endflag){
			// endflag is set on the fourth landing. If the component is enabled again without
			// start(), this branch restarts the jump.
			endflag = false;
			start();
		}
		
		// power is added each frame as a displacement and is not scaled by deltaTime; gravity is
		// reduced per second.
		power -= gravity*Time.deltaTime;
		float yy = trans.position.y+power;
		if(yy >= basePos.y + jumpHeight){
			// At the cap, power is set to zero so that gravity pulls the object down over the
			// following frames.
			power = 0;
			yy = basePos.y + jumpHeight;
		}else if(yy <= (basePos.y)){
			//下降
			power *=-1;
			power /= 2;
			yy = basePos.y;
			boundNum ++;
			if(boundNum >= 4){
				endflag = true;
				this.enabled = false;
			}
		}
		trans.position = new Vector3(basePos.x, yy, basePos.z);
	}
	
	public void start(){
		power = jumpSpeed*10;
		this.enabled = true;
		boundNum = 0;
	}
}
