/*
 * Computes top-left positions that center boxes and 12-pixel text inside a 240 by 240 area,
 * measuring text width with ImageFont.
 */
using UnityEngine;
using UnityEngine.UI;


// 240*240 作業クラス
public class tips_CLDC1_240 {

	tips_CLDC1_work tCw=new tips_CLDC1_work();

	public tips_CLDC1_240() {}

	public int center240_x(int w) {
		int s = 240;
		int x = (s - w) / 2;
		return x;
	}

	public int center240_y(int h) {
		int s = 240;
		int y = (s - h) / 2;
		return y;
	}

	public int center240_xS(string str){
		int x=center240_x(string12_w(str));
		return x;
	}

	public int center240_yS(string str){
		// Adds one text height to the centered top, so the result is (240-12)/2+12 = 126 rather
		// than 114.
		int y=center240_y(12)+12;
		return y;
	}

	// 文字列の長さを返す
	public int string12_w(string str) {
		int w=ImageFont.getStrWidth(str,ImageFont.font_size);
		return w;
	}

	public int center_sX12(string str,int x,int w) {
		int x2 = x + w / 2 - string12_w(str) /2;
		return x2;
	}

	public int center_sY12(string str,int y,int h) {
		int y2 = y + h/2 - 12/2+12;
		return y2;
	}
}
