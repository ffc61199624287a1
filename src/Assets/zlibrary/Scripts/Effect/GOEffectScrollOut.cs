/*
 * Moves the object along its local x axis at speed units per second, to the right unless right is
 * false. It destroys the whole GameObject once the distance travelled reaches scrollWidth.
 */
using UnityEngine;

/// <summary>
/// ゲームオブジェクトの一定方向に移動（そのまま終了）
/// </summary>
public class GOEffectScrollOut : MonoBehaviour {
	private Transform tra;
	
	public float speed = 1;
	
	public bool right = true;
	
	public float scrollWidth = 6.4f;//一画面分の横幅
	private float scrollcount;
	void Start () {
		tra = this.transform;
	}
	public void init(int scrollwidth){
		init(speed, right, scrollwidth);
	}
	public void init(float speed, bool right, int scrollwidth){
		this.speed = speed;
		this.right = right;
		// The width is given in hundredths, so 640 becomes 6.4 units.
		this.scrollWidth = scrollwidth/100f;
	}
	void Update () {
		int r = 1;
		if(!right){
			r = -1;
		}
		
		float s = (speed*Time.deltaTime);
		scrollcount += s;
		if(scrollcount >= scrollWidth){
			// Destroy takes effect at the end of the frame, so this frame's Translate still runs.
			Destroy(this.gameObject);
		}
		tra.Translate(s*r, 0, 0);
	}
}
