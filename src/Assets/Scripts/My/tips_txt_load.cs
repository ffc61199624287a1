/*
 * load_txt passes the file name to a tips_Doja_load and returns its text unchanged.
 */
using UnityEngine;

public class tips_txt_load  {

	private tips_Doja_load tDl = new tips_Doja_load();

	public tips_txt_load() {}

	public string load_txt(string fileName) {

		return tDl.load_txt(fileName);

	}

}
