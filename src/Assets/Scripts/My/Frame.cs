/*
 * setSoftLabel localizes the label and hands it to VirtualPad, turning key ID 1 or 2 into SoftKey
 * KEY1 or KEY2 by subtracting one.
 */
using UnityEngine;

public class Frame  {

	public static int SOFT_KEY_1 = 1;
	public static int SOFT_KEY_2 = 2;

	public Frame() {}

	public void setSoftLabel(int keyID, string str) {
		VirtualPad.setSoftKey(Localize.GetLocalize(str), (VirtualPad.SoftKey)(keyID -1));
	}

}
