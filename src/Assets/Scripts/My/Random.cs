/*
 * nextInt returns a Unity random int from 0 up to but not including int.MaxValue, so it is never
 * negative; UnityEngine.Random is written out in full because this class has the same name.
 */
using UnityEngine;

public class Random  {

	public Random() {}

	public int nextInt() {
		return UnityEngine.Random.Range(0, int.MaxValue);
	}

}
