/*
 * Shrinks all three scale axes by speed per second, clamping each at zero, and destroys the
 * GameObject once the x scale reaches minsize.
 */
using UnityEngine;
/// <summary>
/// ゲームオブジェクトの縮小（一定のサイズまで縮んだら終了）
/// </summary>
public class GOEffectSmallLost : MonoBehaviour {
	private Transform tra;
	
	public float speed = 1;
	
	public float minsize = 0.2f;
	
	private Vector3 v;
	
	void Start () {
		tra = this.transform;
	}
	
	public void init (float speedd, float minsizee){
		speed = speedd;
		minsize = minsizee;
	}
	
	void Update () {
		v = tra.localScale;
		v.x -= (speed*Time.deltaTime);
		if(v.x < 0){
			v.x = 0;
		}
		v.y -= (speed*Time.deltaTime);
		if(v.y < 0){
			v.y = 0;
		}
		v.z -= (speed*Time.deltaTime);
		if(v.z < 0){
			v.z = 0;
		}
		// Only x is checked. For example, starting from scale 1 with speed 1 and minsize 0.2, the
		// object is destroyed after about 0.8 seconds.
		if(v.x <= minsize){
			Destroy(this.gameObject);
		}
		tra.localScale = v;
	}
}
