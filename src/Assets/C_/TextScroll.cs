using UnityEngine;

public class TextScroll : MonoBehaviour {
	[Tooltip("リスタート時のスタート位置（右端の隠れた位置）")]
	public int startX;
	public int endX;
	RectTransform rtra;
	Vector2 v = new Vector2 ();

	public float speed = 100;
	
	// Use this for initialization
	void Start () {
		rtra = GetComponent<RectTransform> ();
	}
	
	// Update is called once per frame
	void Update () {
		v = rtra.anchoredPosition;
		// Moves left at speed units per second. At or past endX it jumps to startX first, so
		// startX must lie right of endX for the loop.
		if (v.x <= endX) {
			v.x = startX;
		}
		v.x -= speed * Time.deltaTime;
		rtra.anchoredPosition = v;
	}
}
