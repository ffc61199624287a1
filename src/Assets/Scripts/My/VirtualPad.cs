/*
 * Sends on-screen button presses to commonCanvas.processEvent and shows soft-key labels.
 * setSoftKey can be called from anywhere because it only records the name and flags in static
 * fields; the next Update of a VirtualPad copies the text into the UI. Each soft key's name goes
 * to two Text elements, KEY1 to indexes 0 and 2 and KEY2 to 1 and 3, so text_soft needs at least
 * four entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirtualPad : MonoBehaviour {

	public enum SoftKey{KEY1, KEY2}

	/// <summary>
	/// The last key sent, compared by vpadButtonEnter so that the same key is not pressed twice in
	/// a row.
	/// </summary>
	private int oldkey = -1;

	public Text[] text_soft;

	private static bool soft_change = false;
	private static bool[] soft_change_key = new bool[2];
	private static string[] soft_change_name = new string[] {string.Empty, string.Empty};

	void Start() {} 
	
	void Update() {
		setSoftKeyLoop();
	}
	
	public void vpadButtonDown(int displaykey) {
		commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN, displaykey);
		oldkey = displaykey;
	}
		
	public void vpadButtonUp(int displaykey) {
		commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP, displaykey);
		oldkey = displaykey;
	}
	
	/// <summary>
	/// Sends a down event only when MyWork.isPhone() is true and the key differs from the last one
	/// sent; no matching up is sent here.
	/// </summary>
	public void vpadButtonEnter(int displaykey) {
		if(!MyWork.isPhone()) {
			return;
		}
		if(oldkey == displaykey) {
			return;
		}	
		commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN, displaykey);
		oldkey = displaykey;
	}
	
	public static void setSoftKey(string name, SoftKey key) {
		int keynum = (int)key;
		soft_change_name[keynum] = name;
		soft_change_key[keynum] = true;
		soft_change = true;
	}

	private void setSoftKeyLoop() {
		if(!soft_change)
			return;

		// soft_change_key entries stay true once set, so each later change copies that key's
		// current name again.
		soft_change = false;

		if(soft_change_key[0]) {
			text_soft[(int)SoftKey.KEY1].text = soft_change_name[(int)SoftKey.KEY1];
			text_soft[2].text = soft_change_name[(int)SoftKey.KEY1];
		}
		if(soft_change_key[1]) {
			text_soft[(int)SoftKey.KEY2].text = soft_change_name[(int)SoftKey.KEY2];
			text_soft[3].text = soft_change_name[(int)SoftKey.KEY2];
		}
	}
	
}
