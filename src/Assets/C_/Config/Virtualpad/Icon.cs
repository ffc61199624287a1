/*
 * Spins the attached rotate effect for 1.5 seconds after each rotateStart call, then stops it.
 * Calling rotateStart again restarts the countdown.
 */
using UnityEngine;

namespace VirtualPadCtr {
	public class Icon : MonoBehaviour {
		public GOEffectRotate rotate;
		bool rotate_on;
		float time = 1.5f;

		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
			rotateLoop ();
		}
		public void rotateStart () {
			rotate_on = true;
			time = 1.5f;
			rotate.enabled = true;
			rotate.restart ();
		}
		void rotateLoop () {
			if (rotate_on == false) return;
			time -= Time.deltaTime;
			if (time > 0) return;
			rotate.stop();
			rotate_on = false;
		}

	}
}
