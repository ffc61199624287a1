/*
 * Offsets the object vertically from its start position by an amount that grows with the time
 * elapsed in each loop of loopTime seconds. With direction 1 or -1, it moves one way and snaps
 * back at the end of each loop. With direction 0, it alternates direction each loop.
 */
using UnityEngine;

/// <summary>
/// ゲームオブジェクトの上下運動
/// </summary>
public class GOEffectUpDown : MonoBehaviour {

	public float range = 0.5f;
	public float speed = 1;
	public float loopTime = 0.35f;

	[TooltipAttribute("上下移動方向：1上 -1下 0振動")]public int direction = 1;
	private int dir = 1;
	private float time;

	private Transform trans;
	private Vector3 basePos;
	
	void Start () {
		dir = direction;
		if(direction == 0){
			dir = 1;
		}
		trans = this.transform;
		basePos = trans.localPosition;
	}
	
	void Update () {
		// The offset is speed*dir*deltaTime*time, clamped to ±range and then multiplied by the x
		// scale. It therefore depends on the frame duration as well as the elapsed time.
		float y = Mathf.Clamp(speed*dir*Time.deltaTime*time, -(range), (range))*trans.localScale.x;
		trans.localPosition = new Vector3(basePos.x, basePos.y+y, basePos.z);

		time += Time.deltaTime;
		if(time >= loopTime){
			time = 0;
			if(direction == 0){
				dir *= -1;
			}else{
				trans.localPosition = basePos;
			}
		}
	}
}
