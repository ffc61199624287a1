/*
 * Spins the object continuously around the checked axes at speed degrees per second, reversed when
 * rotateReverse is set. stop() makes Update turn back toward the orientation captured in Start.
 * Once a checked axis's Euler angle matches its start value, rotation halts until restart().
 */
using UnityEngine;

/// <summary>
/// ゲームオブジェクトをくるくる回転
/// </summary>
public class GOEffectRotate : MonoBehaviour {
	public bool rotateReverse;//回転データ反転
	public bool x, y = true, z;//回転軸
	
	private Transform tra;
	
	private Vector3 rotate;
	
	private Vector3 baseRotation;
	
	public float speed = 30;
	
	void Start () {
		tra = this.transform;
		baseRotation = tra.rotation.eulerAngles;
	}
	
	private bool stopFlag;
	private bool stopstart;
	void Update () {
		if(stopFlag){
			return;
		}
		rotate = Vector3.zero;
		
		int r = 1;
		if(rotateReverse){
			r = -1;
		}
		if(x){
			rotate.x = speed*r * Time.deltaTime;
		}
		if(y){
			rotate.y = speed*r * Time.deltaTime;
		}
		if(z){
			rotate.z = speed*r * Time.deltaTime;
		}
		// While returning to the start orientation, the rotate vector computed above is not
		// applied.
		if(stopstart){
			bool fx = false;
			bool fy = false;
			bool fz = false;
			// RotateTowards turns at most speed*deltaTime degrees and returns the target exactly
			// when it is within that amount, which is what lets the equality checks below succeed.
			tra.rotation = Quaternion.RotateTowards(tra.rotation, Quaternion.Euler(baseRotation),speed * Time.deltaTime);
			if(x){
				if(tra.rotation.eulerAngles.x == this.baseRotation.x){
					fx = true;
				}
			}
			if(y){
				if(tra.rotation.eulerAngles.y == (this.baseRotation.y)){
					fy = true;
				}
			}
			if(z){
				if(tra.rotation.eulerAngles.z == this.baseRotation.z){
					fz = true;
				}
			}
			// A match on any one checked axis is enough to end the return.
			if(fx || fy || fz){
				stopFlag = true;
				stopstart = false;
				return;
			}
		}else{
			tra.Rotate(rotate);
		}
	}
	public void stop(){
		stopstart = true;
	}
	public void restart(){
		// restart clears only stopFlag, because stopstart was already cleared when the return
		// finished.
		stopFlag = false;
	}
}
