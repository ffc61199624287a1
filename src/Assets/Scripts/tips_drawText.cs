/*
 * Draws a message box with a typewriter effect. Each call to mes advances a state machine by one
 * frame and draws the text. In state 0 it copies the lines, and in state 1 it reveals one more
 * character every s+1 frames. State 2, entered when the caller sets mes_key, shows the whole text.
 * State 3 shows a blinking prompt until mes_key is set again. State 4 clears everything and
 * returns false, and every other call returns true. mesKage and mesHuti are the same call with
 * white text in the two other drawing modes.
 */
using UnityEngine;
using UnityEngine.UI;

public class tips_drawText {

	public int mes_sene = 0;
	public string[] mes_str;
	public string[] mes_strP;
	public int mes_pos = 0;
	public int mes_row = 0;
	public bool mes_key;
	public int mes_count=0;
	public int mes_status=0;
	tips_Doja35_draw tDd=new tips_Doja35_draw();

	tips_CLDC1_work tCw=new tips_CLDC1_work();

	tips_CLDC1_240 tC2=new tips_CLDC1_240();

	public tips_drawText() {}

	// メッセージ送り
	// 文字送り速度
	public bool mes(Graphics g, string[] str,int x,int y,int s,Image img,
		int mode,int r,int gg,int b) {

		bool first = false;

		// 初期設定
		if (mes_sene == 0) {

			// 文字列を取得
			this.mes_str = str;
			// 一文字ずつ
			this.mes_pos = 0;
			// 段数
			this.mes_row = 0;
			mes_strP = new string[str.Length];
			for (int i = 0; i < str.Length; i++) {
				mes_strP[i] = string.Empty;
			}

			mes_sene++;

			// キー操作
			this.mes_key = false;

		}
		// 文字を先頭から一文字ずつ追加
		if (mes_sene == 1) {

			// キー操作
			if (mes_key) {
				mes_key = false;
				// 全文表示へ
				mes_sene = 2;

			}

			// 文字を増やすテンポ設定
			if (mes_count % (s+1) == 0 ) {

				// ほんのちょっとずつ一文字ずつ追加
				mes_strP[mes_row] = mes_str[mes_row].substring(0,mes_pos);

				mes_pos++;
				// 文字数のオーバーをしたら、段落変更
				if (mes_pos > mes_str[mes_row].Length) {
					this.mes_pos = 0;
					this.mes_row++;
					if (this.mes_row >= mes_str.Length) {
						this.mes_pos = 0;
						this.mes_row = 0;
						mes_sene = 3;
					}
				}
			}
			mes_status = 0;

		// キー操作で、全文表示
		}else if (mes_sene == 2) {

			this.mes_pos = 0;
			this.mes_row = 0;
			mes_sene = 3;

			// 文字列をすべて代入
			mes_strP=mes_str;

			// キー操作
			mes_key = false;

		// 送り表示
		}else if (mes_sene == 3) {
			first = true;
			if (mes_key) {
				mes_key = false;
				mes_sene = 4;
			}

			mes_status=1;

		// 最後
		}else if (mes_sene == 4) {
			this.mes_pos = 0;
			this.mes_row = 0;
			mes_sene = 0;
			mes_count = 0;
			// mes_str holds the caller's array, so this also empties the caller's strings.
			for (int i = 0; i < mes_str.Length; i++) {
				mes_str[i] = string.Empty;
				mes_strP[i] = string.Empty;
			}
			mes_status=2;
			// キー操作
			mes_key = false;

			return false;
		}

		for (int i = 0; i < mes_strP.Length; i++) {
			if(mode==0){
				tDd.setColor(g,r,gg,b);
				tDd.drawString(g,mes_strP[i], x, y + 13 * i);
			}else if(mode==1){
				tDd.drawStringKage(g,mes_strP[i], x, y + 13 * i,r,gg,b);
			}else if(mode==2){
				tDd.drawStringHuti(g,mes_strP[i], x, y + 13 * i,r,gg,b);
			}
		}

		if (first) {
			int flag = 0;
			if (mes_count % 8 < 4) {
				flag = 1;
			}
			// The image holds two frames side by side. flag switches between them every 4 frames,
			// and the frame is centered in 240 pixels and placed below the last line.
			tDd.drawImage(g, img, (240 - (img.getWidth() / 2)) / 2, y + (str.Length - 1) * 13 + 1, (img.getWidth() / 2) * flag, 0, img.getWidth() / 2, img.getHeight());
		}

		mes_count++;
		if (mes_count > 1000) {
			mes_count = 0;
		}
		return true;
	}

	public bool mesKage(Graphics g,string[] str,int x,int y,int s,Image img){
		return mes(g,str, x, y, s, img, 1, 255,255,255);
	}

	public bool mesHuti(Graphics g,string[] str,int x,int y,int s,Image img){

		return mes(g,str, x, y, s, img, 2, 255,255,255);
	}
}
