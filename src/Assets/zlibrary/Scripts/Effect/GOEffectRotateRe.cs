/*
 * Swings the object back and forth around its start orientation. On each checked axis the target
 * alternates between +range/2 and -range/2. Update turns toward the current target at speed2
 * degrees per second and picks the next target on arrival.
 */
using UnityEngine;

/// <summary>
/// ゲームオブジェクトをくるくる回転（無限一定範囲を往復回転）
/// </summary>
public class GOEffectRotateRe : MonoBehaviour {
	[TooltipAttribute("一回回転後に指定速度内でランダムに速度変更")]public bool speedRandom;
	public bool x, z;//回転軸
	public bool y = true;//回転軸
	public float speed = 1;
	[TooltipAttribute("この指定数*/speedの範囲になる")]public float speedRandomPer = 5;
	public float range = 20;
	
	private Transform tra;
	
	private Vector3 baseRotation;
	private Vector3 targetRotation;
	
	private int dir = 1;
	
	private float speed2;
	void Start () {
		tra = this.transform;
		baseRotation = tra.rotation.eulerAngles;
		speed2 = speed;
		makeTarget();
	}
	
	void Update () {
		tra.rotation = Quaternion.RotateTowards(tra.rotation, Quaternion.Euler(targetRotation),speed2 * Time.deltaTime);
		// Both sides are compared through the Euler angles of a quaternion, so the target is
		// normalized the same way as the current rotation.
		if(tra.rotation.eulerAngles == Quaternion.Euler(this.targetRotation).eulerAngles){
			makeTarget();
		}
	}
	
	private void makeTarget(){
		targetRotation = baseRotation;
		if(x){
			targetRotation.x += (range/2)*dir;
		}
		if(y){
			targetRotation.y += (range/2)*dir;
		}
		if(z){
			targetRotation.z += (range/2)*dir;
		}
		// Flipping dir makes the next call pick the opposite side; for example, range 20
		// alternates between +10 and -10 degrees.
		dir *= -1;

		if(speedRandom){
			// With speed 1 and speedRandomPer 5, the new speed is drawn from 0.2 to 5.
			speed2 = UnityEngine.Random.Range(speed/speedRandomPer, speed*speedRandomPer);
		}
	}
}
