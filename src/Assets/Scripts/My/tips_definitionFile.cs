/*
 * load1 reads a definition file through tips_txt_load and turns its text into a table of string
 * rows with tips_CLDC1_work. img1 and sound1 build resource arrays from such a table, one slot per
 * row.
 */
using System;

public class tips_definitionFile  {

	private tips_txt_load t_tl = new tips_txt_load();
	private tips_CLDC1_work tCw = new tips_CLDC1_work();
	private tips_Doja3_draw tDd = new tips_Doja3_draw();
	private tips_Doja3_sound tDs = new tips_Doja3_sound();

	public tips_definitionFile() {}

	public string[][] load1(string name) {
		string str1 = t_tl.load_txt(name);
		string[] str2 = tCw.StringLineAll(str1);   //１行づつ
		string[][] str3 = tCw.outKanmaAll(str2); //「，」で分ける
		return str3;
	}

	/// <summary>
	/// Column 0 of each row is the slot index and column 1 the image name, so row {"3", "x"} fills
	/// img[3]. Rows need not be in order, and slots that no row names stay null. Loading stops at
	/// the first null image; an exception, such as a non-numeric index or one not below the row
	/// count, is logged and also ends the loop, and the partly filled array is returned.
	/// </summary>
	public Image[] img1(string[][] str) {
		int i = 0;
		String data = string.Empty;

		Image[] img = new Image[str.Length];
		try {

			for(i=0;i<str.Length;i++) {
				data = str[i][1];
				int ii = Integer.parseInt(str[i][0]);
				img[ii] = tDd.load_image(data);
				if(img[ii] == null) {
					UnityEngine.Debug.Log("img1 イメージ読み込み終了（定義ファイル） " + data);
					break;
				}
			}

		} catch(Exception) {
			UnityEngine.Debug.Log("エラー");
		}
		return img;

	}

	/// <summary>
	/// Returns an array with one entry per row, all null; the names are not read.
	/// </summary>
	public MediaSound[] sound1(string[][] name) {

		return new MediaSound[name.Length];

	}

}
