/*
 * Reads a comma-separated resource into data[row, column]; the header only sets the column count.
 */
using UnityEngine;
using System;

//表データ（Resourcesのテキスト）を読むライブラリの親
//1行目は項目名（各ライブラリのParaの順）、2行目からがデータ。カンマ区切り
public class MyDataLib {

	protected string[,] data;

	//表を読み込んでdata[行,列]にする
	protected void loadT(string path){
		string[] lines = new MyWork().loadRText(path).Replace("\r", "").Trim('\n').Split('\n');
		int cols = lines[0].Split(',').Length;
		data = new string[lines.Length - 1, cols];
		for(int i = 1; i < lines.Length; i++){
			string[] cells = lines[i].Split(',');
			for(int j = 0; j < cols; j++){
				// Short rows are padded: with a three-name header, "1,2" gives "1", "2" and "".
				// Extra cells are dropped.
				data[i - 1, j] = j < cells.Length ? cells[j] : string.Empty;
			}
		}
	}

	//行と列から文字列を取得
	protected string getS(int row, int col){
		return data[row, col];
	}
}
