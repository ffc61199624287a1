/*
 * Moves a drag handle together with its linked UI object by following pointer movement, scaling
 * each step to canvas units. When asked, it clamps the linked object inside the canvas. While a
 * size button is held, it also grows or shrinks the linked object. init must run before drag or
 * the size buttons are used, because it supplies the target object and both RectTransforms.
 */
using UnityEngine;

namespace VirtualPadCtr {
	public class Ctr : MonoBehaviour {
		MyWork w;
		Canvas canvas;
		UnityEngine.UI.CanvasScaler canvas_s;
		Transform mytra;
		GameObject ob;
		Transform ob_tra;
		bool arealimit;
		RectTransform rect_mytra;
		RectTransform rect_ob_tra;
		Vector3 drag_old_pos = Vector3.zero;

		// Use this for initialization
		void Start () {
			mytra = this.transform;

			w = new MyWork ();
			canvas = GameObject.Find ("Canvas").GetComponent<Canvas> ();
			canvas_s = canvas.gameObject.GetComponent< UnityEngine.UI.CanvasScaler > ();

		}
		// Update is called once per frame
		void Update () {
			addButtonLoop ();
		}
		public void init (GameObject ob, bool arealimit) {
			this.ob = ob;
			ob_tra = ob.transform;
			this.arealimit = arealimit;
			this.rect_mytra = this.transform.gameObject.GetComponent<RectTransform> ();
			this.rect_ob_tra = ob_tra.gameObject.GetComponent<RectTransform> ();
		}

		public void dragUp () {
			drag_old_pos = Vector3.zero;
		}
		public void drag () {
			Vector3 mou = Input.mousePosition;
			// Vector3.zero means there is no previous position (dragUp sets it), so the first drag
			// event only records where the pointer is. A pointer exactly at the screen origin is
			// also treated as a fresh start.
			if (drag_old_pos != Vector3.zero) {
				Vector3 diff = (mou - drag_old_pos);
				// This converts screen pixels to canvas units. A portrait screen 720 wide gives
				// 640/720, about 0.89; a landscape screen 720 high gives 850/720, about 1.18.
				float scale = 640f / Screen.width;

				if (Screen.height < Screen.width) {
					scale = 850f / Screen.height;
				}

				diff.x *= scale;
				diff.y *= scale;

				int max_rate = 7; // スクリーン表示領域の何分の１を最大にするか
				// Each axis is capped at one seventh of the screen width per event, and its sign
				// is kept. On a 700-pixel-wide screen a step of -300 becomes -100.
				if (Mathf.Abs (diff.x) > Screen.width * (1f / max_rate)) {
					diff.x = Screen.width * (1f / max_rate) * (diff.x / Mathf.Abs (diff.x));
				}
				if (Mathf.Abs (diff.y) > Screen.width * (1f / max_rate)) {
					diff.y = Screen.width * (1f / max_rate) * (diff.y / Mathf.Abs (diff.y));
				}


				rect_mytra.anchoredPosition3D += diff;
				rect_ob_tra.anchoredPosition3D += diff;
					
				if (arealimit) {
					// ブロック移動を制限する場合の処理

					// キャンバスサイズの取得（表示域ではない）
					int canvas_w = (int)canvas_s.referenceResolution.x;
					// In portrait, the canvas height is derived from the reference width and the
					// screen aspect. In landscape, the reference height is used and the width is
					// derived instead. A reference width of 640 on a 720x1280 screen gives a
					// height of 1137.
					int canvas_h = (int)(1f * Screen.height * (canvas_w * 1f / Screen.width));
					if (Screen.width > Screen.height) {
						canvas_h = (int)canvas_s.referenceResolution.y;
						canvas_w = (int)(1f * Screen.width * (canvas_h * 1f / Screen.height));
					}

					// Half of each size, less a 10-unit margin, gives the bounds around the canvas
					// centre. A 640x1137 canvas becomes ±310 by ±558.
					canvas_w = canvas_w / 2 - 10;
					canvas_h = canvas_h / 2 - 10;

					int min_w = -canvas_w;
					int min_h = -canvas_h;

					Debug.Log ("canvasscale.y=" + canvas_s.referenceResolution.y);
					Debug.Log ("min_wh" + min_w + " " + min_h + ",max_wh" + canvas_w + " " + canvas_h);

					Vector3 old = rect_ob_tra.anchoredPosition3D;
					old.x = Mathf.Clamp (old.x, min_w, canvas_w);
					old.y = Mathf.Clamp (old.y, min_h, canvas_h);
					rect_ob_tra.anchoredPosition3D = old;
					// Only the linked object is clamped. The handle is then placed on its world
					// position so the two stay together.
					rect_mytra.transform.position = rect_ob_tra.transform.position;
				}
			}
			drag_old_pos = mou;
		}

		int add_d;
		float add_x;

		/// <summary>
		/// x gives the direction and strength of the size change. addButtonUp stops the change and
		/// resets the hold time.
		/// </summary>
		public void addButtonDown (int x) {
			add_d = x;
		}
		public void addButtonUp (int x) {
			add_d = 0;
			add_x = 0;
		}

		private void addButtonLoop () {
			if (add_d == 0) return;
			add_x += Time.deltaTime;
			// The growth rate rises with the square of the hold time. After 2 seconds with
			// direction 1, scale grows by about 4 units per second. When the x scale drops below
			// 0.1, all axes are set to 0.1.
			ob_tra.localScale += Vector3.one * add_d * Time.deltaTime * (add_x * add_x);
			if (ob_tra.localScale.x < 0.1f) {
				ob_tra.localScale = Vector3.one * 0.1f;
			}
		}

	}
}
