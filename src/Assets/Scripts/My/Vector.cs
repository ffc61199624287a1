/*
 * Keeps objects in insertion order in a List; the index methods throw ArgumentOutOfRangeException
 * outside 0 to size() - 1, and removeElementAt shifts later elements down by one.
 */
using System.Collections.Generic;

public class Vector  {

	private List<object> list = new List<object>();

	public Vector() {}

	public void addElement(object o) {
		list.Add(o);
	}

	public object elementAt(int index) {
		return list[index];
	}

	public void setElementAt(object o, int index) {
		list[index] = o;
	}

	public int size() {
		return list.Count;
	}

	public void removeElementAt(int index) {
		list.RemoveAt(index);
	}

	public void removeAllElements() {
		list.Clear();
	}

}
