/*
 * At start, shifts the object by range along each checked world axis, in the negative direction
 * when scrollReverse is set. It then moves the object back to its recorded position at speed units
 * per second and removes itself on arrival.
 */
using UnityEngine;

/// <summary>
/// ゲームオブジェクトの移動（固定値から指定座標へ）
/// </summary>
public class GOEffectInScroll : MonoBehaviour {
	public bool scrollReverse;//移動方向反転

	public float range = 0.5f;
	public float speed = 5;
	
	public bool x = true, y, z;
	
	private Transform tra;
	private Vector3 basePos;
	
	private Vector3 vv;
	private int dir = 1;
	
	void Start () {
		tra = this.transform;
		basePos = tra.position;
		
		
		if(scrollReverse){
			dir = -1;
		}
		Vector3 v = tra.position;
		if(x){
			v.x += range*dir;
		}
		if(y){
			v.y += range*dir;
		}
		if(z){
			v.z += range*dir;
		}
		tra.position = v;
	}
	
	void Update () {
		tra.position = Vector3.MoveTowards(tra.position, basePos, speed*Time.deltaTime);
		// MoveTowards returns the target itself once it is within one step, so exact equality is
		// reached.
		if(tra.position == basePos){
			Destroy(this);
		}
	}
}
