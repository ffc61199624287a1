/*
 * Supplies general game helpers: zero and space padding of numbers, line and separator splitting,
 * two-letter codes for numbers, random values, sorts that return index permutations, a
 * center-distance hit test and a counting animation that moves one digit at a time. Several
 * methods keep state in fields between calls. StringLine walks a string line by line, outKanma
 * walks separator fields, and numAdd advances a counter by one step per call. Each of these
 * returns its cursor to the start once its input is used up. One Random instance serves every
 * random method.
 */
using UnityEngine;
using UnityEngine.UI;


// CLDC1.1ライブラリサポートクラス
public class tips_CLDC1_work {
	/// <summary>
	/// Cursor for StringLine: the start of the next line and the index of the newline that ended
	/// the last one. The newline index is -1 after the final line.
	/// </summary>
	int StringLine_start;
	int StringLine_owari;
	/// <summary>
	/// Read position for outKanma. Zero means no walk is in progress, and outKanmaAll relies on
	/// that value.
	/// </summary>
	public int outKanma_pos = 0;
	/// <summary>
	/// State for numAdd: the call count, the current value, the phase and the digit index now being
	/// adjusted.
	/// </summary>
	int numAdd_c;
	int numAdd_num;
	int numAdd_sene;
	int numAdd_keta;
	Random rand = new Random();

	/// <summary>
	/// Creation time in milliseconds, because DateTime ticks are 100 ns each.
	/// </summary>
	long sT=System.DateTime.Now.Ticks/10000;

	// 整数に直す
	public int parseInt(string str) {
		return Integer.parseInt(str);
	}

	/// <summary>
	/// Left-pads with zeros to keta characters and keeps the leading digits of longer numbers, so
	/// (12345,3) gives "123". A negative sign goes in front and takes up one place, so (-5,3) gives
	/// "-05".
	/// </summary>
	public string String_zero(int x,int keta) {
		string rs = string.Empty;
		string rs2 = string.Empty;
		string rs3 = string.Empty;
		int k = 0;
		rs2 = string.Empty+x;
		if (rs2.Length > keta) {
			rs2 = rs2.Substring(0,keta);
		}
		if (x < 0) {
			rs2 = rs2.substring(1);
			keta--;
		}
		for (k = 0;k < keta - rs2.Length;k++) {
			rs3 += "0";
		}
		rs = rs3+rs2;
		if (x < 0) {
			rs = "-"+rs;
		}
		return rs;
	}

	/// <summary>
	/// Pads with zeros but never truncates, so (12345,3) stays "12345".
	/// </summary>
	public string zero(int x,int keta) {
		string rs = string.Empty;
		string rs2 = string.Empty;
		string rs3 = string.Empty;
		int k = 0;
		rs2 = string.Empty+x;
		for (k = 0;k < keta - rs2.Length;k++) {
			rs3 += "0";
		}
		rs = rs3+rs2;
		return rs;
	}

	/// <summary>
	/// Right-aligns the number in keta columns using ASCII spaces.
	/// </summary>
	public string space(int x,int keta) {
		string rs = string.Empty;
		string rs2 = string.Empty;
		string rs3 = string.Empty;
		int k = 0;
		rs2 = string.Empty+x;
		for (k = 0;k < keta - rs2.Length;k++) {
			rs3 += " ";
		}
		rs = rs3+rs2;
		return rs;
	}

	public string space(string str,int keta) {
		return space(Integer.parseInt(str),keta);
	}

	public string String_zero(string x,int keta) {
		return String_zero(parseInt(x), keta);
	}

	public string String_space(int x,int keta) {
		string rs = string.Empty;
		string rs2 = string.Empty;
		string rs3 = string.Empty;
		int k = 0;
		rs2 = string.Empty+x;
		for (k = 0;k < keta - rs2.Length;k++) {
			rs3 += " ";
		}
		rs = rs3+rs2;
		return rs;
	}

	/// <summary>
	/// Left-aligns the text and fills the remaining width with full-width spaces, counting
	/// characters rather than display width.
	/// </summary>
	public string String_space(string x,int keta) {
		string rs = string.Empty;
		string rs2 = string.Empty;
		string rs3 = string.Empty;
		int k = 0;
		rs2 = string.Empty+x;
		for (k = 0;k < keta - rs2.Length;k++) {
			rs3 += "　";
		}
		rs = rs2+rs3;
		return rs;
	}

	// 行区切り
	public string StringLine(string data) {
		string rs = string.Empty;
		if (StringLine_owari == -1) {
			StringLine_reset();
			return rs;
		}
		StringLine_owari = data.IndexOf('\n', StringLine_start);
		if (StringLine_owari == -1) {
			rs = data.substring(StringLine_start).Trim();
		}else {
			rs = data.substring(StringLine_start,StringLine_owari).Trim();
		}
		StringLine_start = StringLine_owari+1;
		return rs;
	}

	// 行区切りリセット
	public void StringLine_reset() {
		StringLine_start = 0;
		StringLine_owari = 0;
	}

	// 行区切りすべて格納
	public string[] StringLineAll(string data) {
		Vector str=new Vector();
		int i = 0;
		int start=0;
		int owari=0;
		while (true) {
			owari=data.IndexOf('\n',start);
			if (owari == -1) {
				if (data.substring(start).Trim().Length == 0) {
					break;
				}
				str.addElement(data.substring(start).Trim());
				i++;
				break;
			}else {
				str.addElement(data.substring(start,owari).Trim());
				start=owari+1;
				i++;
			}
		}
		string[] Ks=new string[str.size()];
		for (int j = 0; j < Ks.Length; j++) {
			Ks[j]=(string)str.elementAt(j);
		}
		return Ks;
	}

	// 数字からアルファベットに変換
	public string toAo(int x) {
		string rs = string.Empty;
		string[] str = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j",
			"k", "l", "m", "n", "o", "p", "q", "r", "s", "t",
			"u", "v", "w", "x", "y", "z" };
		x %= 25;
		rs = str[x];
		return rs;
	}

	// 数字からアルファベットに変換
	public string toA2o(int x) {
		string rs = string.Empty;
		rs = toAo(x / 25) + toAo(x);
		return rs;
	}

	// 数字から数字5938を(aaaa)に変換
	public string toA2(int x) {
		string rs = string.Empty;
		x -= 100;
		rs = toAo(x / 25) + toAo(x);
		return rs;
	}

	// (aaaa)から数字5938へ
	public int outA(string x) {
		int rs = 100;
		string x1 = x.substring(0,1);
		string x2 = x.substring(1);
		string[] str = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j",
			"k", "l", "m", "n", "o", "p", "q", "r", "s", "t",
			"u", "v", "w", "x", "y", "z" };
		for (int i = 0; i < str.Length;i++) {
			if (x1.Equals(str[i])) {
				rs += i * 25;
				break;
			}
		}
		for (int j = 0; j < str.Length;j++) {
			if (x2.Equals(str[j])) {
				rs += j;
				break;
			}
		}
		return rs;
	}


	// 文字列を区切る
	public string[] split(string str,string x) {
		Vector k = new Vector();
		int start =0;
		int owari = 0;
		while (true) {
			owari=str.IndexOf(x,start);
			if (owari == -1) {
				k.addElement(str.substring(start));
				break;
			}
			k.addElement(str.substring(start, owari));
			start = owari+x.Length;
		}
		string[] s; s=new string[k.size()];
			for (int i=0;i<s.Length;i++) {
				s[i]=(string) k.elementAt(i);
		}
		return s;
	}

	// , 
	public string outKanma(string s,string x) {
		int owari = s.IndexOf(x,outKanma_pos);
		if (owari == -1) {
			string s2 = s.substring(outKanma_pos);
			outKanma_pos = 0;
			return s2;
		}
		string str = s.substring(outKanma_pos, owari);
		outKanma_pos = owari + x.Length;
		return str;
	}

	public string outKanma(string s){
		return outKanma(s,",");
	}

	/// <summary>
	/// Clears the shared position first, then collects fields until outKanma reports the end by
	/// returning the position to 0.
	/// </summary>
	public string[] outKanmaAll(string s) {
		Vector k = new Vector();
		outKanma_pos = 0;
		while(true){
			k.addElement(outKanma(s));
			if (outKanma_pos == 0) {
				break;
			}
		}
		string[] s2=new string[k.size()];
		for (int i=0;i<s2.Length;i++) {
			s2[i]=(string) k.elementAt(i);
		}
		return s2;
	}

	public string[][] outKanmaAll(string[] s) {
		string[][] rs = new string[s.Length][];
		for (int i = 0; i < rs.Length; i++) {
			rs[i] = outKanmaAll(s[i]);
		}
		return rs;
	}

	/// <summary>
	/// Returns 0 to x-1 and needs x to be nonzero. random2 and randNum2 skip the Abs call, so they
	/// can return negative values.
	/// </summary>
	public int random(int x) {
		return Mathf.Abs(rand.nextInt() % x);
	}

	public int random2(int x) {
		return (rand.nextInt() % x);
	}

	/// <summary>
	/// Returns a value from the smaller bound up to the larger bound, excluding the larger one. For
	/// example, (5,2) gives 2 to 4. Equal bounds return that value.
	/// </summary>
	public int randomRange(int x,int x2) {
		int x3 = Mathf.Abs(x - x2);
		x3 = x3 == 0 ? 0 : random(x3);
		return (x < x2 ? x : x2)+x3;
	}

	public int abs(int x) {
		return Mathf.Abs(x);
	}

	public int parse(string str) {
		return Integer.parseInt(str);
	}

	/// <summary>
	/// Blank entries become 0 instead of being parsed.
	/// </summary>
	public int[] parse(string[] str) {
		int[] rs = new int[str.Length];
		for (int i = 0; i < rs.Length;i++) {
			if (str[i].Trim().Length == 0) {
				rs[i] = 0;
			}else {
				rs[i] = parse(str[i].Trim());
			}
		}
		return rs;
	}

	// 累乗
	public int math_square(int x,int s) {
		int ss=x;
		if(s==0){return 1;}
		else if (s==1){return x;}
		else{
			for (int i=2;i<=s;i++) {
				ss*=x;
			}
			return ss;
		}
	}

	// 当たり判定
	public int atari(int x,int y,int w,int h,int x2,int y2,int w2,int h2,int range) {
		int p1x=x+w/2;
		int p1y=y+h/2;
		int p2x=x2+w2/2;
		int p2y=y2+h2/2;
		int r1=Mathf.Abs(p1x - p2x);
		int r2=Mathf.Abs(p1y - p2y);
		if (r1 <= range && r2<= range) {
			return 1;
		}
		return 0;
	}

	// 確率
	public bool kakuritu(int x) {
		if (Mathf.Abs(rand.nextInt() % 100) < x) {
			return true;
		}
		return false;
	}

	// (byte数/2)を返す
	public int length2(string str) {
		return MyWork.lengthBStatic(str);
	}

	// バイト数を返す
	public int lengthByte(string str) {
		return System.Text.Encoding.UTF8.GetByteCount(str);
	}

	public int randNum(int x) {
		return Mathf.Abs(rand.nextInt() % x);
	}

	public int randNum2(int x) {
		return (rand.nextInt() % x);
	}

	// 優先順位を決める
	public int[] set_priority(int[] p) {
		int i = 0;
		int i_max=0;
		for (i = 0; i < p.Length - 1; i++) {
			if (p[i_max] < p[i+1]) {
			 i_max = i+1;
			}
		}
		p[i_max] = 0;
		for (i = 0; i < p.Length;i++) {
			if (i == i_max) {
				continue;
			}
			p[i]++;
		}
		return p;
	}

	public int priority(int[] p) {
		for (int j = 0; j < p.Length; j++) {
			if (p[j] == 0) {
				return j;
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns the original indices ordered by descending value and leaves x unchanged, so [3,9,5]
	/// gives [1,2,0].
	/// </summary>
	public int[] sortIndex(int[] x) {
		int[] b = new int[x.Length];
		int[] c = new int[x.Length];
		for(int i = 0;i < x.Length;i++) {
			b[i] = x[i];
			c[i] = i;
		}
		// インデックス c から  並べ替え b
		for(int i = 0;i < x.Length; i++) {
			for (int j = i+1 ; j < x.Length;j++) {
				if (b[i] < b[j]) {
					int t = b[i];
					b[i] = b[j];
					b[j] = t;
					t = c[i];
					c[i] = c[j];
					c[j] = t;
				}
			}
		}
		return c;
	}

	// mode 0:bigsortBubble 1:smallsortBubble
	// 降順:大きい順
	// 昇順:小さい順
	public int[] bubbleSort(int[] x,int mode) {
		int i = 0;
		int j = 0;
		int[] chg = new int[x.Length];
		for(i = 0;i < chg.Length;i++) {
			chg[i] = i;
		}
		for(i = 0;i < x.Length-1;i++) {
			for(j = x.Length-1;j > i;j--){
				bool flag = false;
				if (mode == 0 && x[j] > x[j-1]) {
					flag = true;
				}else if (mode == 1 && x[j] < x[j-1]) {
					flag = true;
				}
				if (flag) {
					int hensu = x[j];
					int hensu2 = chg[j];
					x[j] = x[j-1];
					x[j-1] = hensu;
					chg[j] = chg[j-1];
					chg[j-1] = hensu2;
				}
			}
		}
		return chg;
	}

	// 降順:大きい順
	public int[] bubbleSortBig(int[] x) {
		return bubbleSort(x,0);
	}

	// 昇順:小さい順
	public int[] bubbleSortSmall(int[] x) {
		return bubbleSort(x,1);
	}

	/// <summary>
	/// Rearranges d so that d[i] takes the old d[o[i]], for example using a permutation from
	/// bubbleSort. The copy is needed because writing into d directly would overwrite sources that
	/// later steps still read.
	/// </summary>
	public void setOrder(int[] d,int[] o) {
		int[] rd=new int[d.Length];
		for (int i = 0; i < rd.Length; i++) {
			rd[i] = d[o[i]];
		}
		for (int i =0; i < rd.Length; i++) {
			d[i] = rd[i];
		}
	}

	public void setOrder(object[] d,int[] o) {
		object[] rd=new object[d.Length];
		for (int i = 0; i < rd.Length; i++) {
			rd[i] = d[o[i]];
		}
		for (int i =0; i < rd.Length; i++) {
			d[i] = rd[i];
		}
	}

	// 配列ｘからｙにｚの長さぶんコピー
	public void arraycopy(System.Array ob,int pos,System.Array ob2,int pos2,int length) {
		System.Array.Copy(ob,pos,ob2,pos2,length);
	}

	/// <summary>
	/// ob2 must be at least as long as ob.
	/// </summary>
	public void arraycopy(int[] ob,int[] ob2) {
		for (int i = 0; i < ob.Length; i++) {
			ob2[i] = ob[i];
		}
	}

	// 配列をクリア
	public void clear(int[] x) {
		for (int i = 0; i < x.Length; i++) {
			x[i] = 0;
		}
	}

	// 中央
	public int center_x(int x,int w,int w2) {
		int x2 = x + w / 2 - w2 / 2;
		return x2;
	}

	public int center_y(int y,int h,int h2) {
		int y2 = y + h/2 - h2/2;
		return y2;
	}

	/// <summary>
	/// Builds a ping-pong frame table of length 2x-2 that counts up and then back down without
	/// repeating the ends. For x=4 it gives [0,1,2,3,2,1].
	/// </summary>
	public int[] table_anime(int x) {
		int[] t = new int[x+x-2];
		int x2 = 1;
		for (int i = 0; i < t.Length; i++) {
			t[i] = i;
			if (i >= x) {
				t[i] -= x2*2;
				x2++;
			}
		}
		return t;
	}

	/// <summary>
	/// Direction steps for directions 0 to 3: (0,1), (-1,0), (0,-1) and (1,0). Other values throw.
	/// </summary>
	public int tableMukiX(int muki) {
		int[] muki_x = {0, -1, 0, 1};
		return muki_x[muki];
	}

	// 上下
	public int tableMukiY(int muki) {
		int[] muki_y = {1, 0, -1, 0};
		return muki_y[muki];
	}

	public void sleepWait(int xx) {
	}

	// コンソール
	public void Out(string str) {
		Debug.Log(str);
	}

	public void Out(System.Exception e,string str) {
		Debug.Log(e + " "+str);
	}

	/// <summary>
	/// Moves numAdd_num from x toward x2 by one step per call and compares digits through
	/// zero-padded strings. Phase 0 walks from the lowest digit upward, adding the place value
	/// until each digit matches; it also moves up one digit on every fifth call. Phase 1 then
	/// adjusts the top digit. Phase 2 works back down the digits, and phase 3 fixes the units
	/// digit. Adding a place value can carry into higher digits. On reaching x2, or phase 4, the
	/// method returns the value and clears all state. Passing onCount 1 restarts the process.
	/// </summary>
	public int numAdd(int x,int x2,int onCount) {
		string s = string.Empty;
		string s2 = string.Empty;
		if (onCount == 1) {
			numAdd_c = 0;
		}
		if (numAdd_c == 0) {
			numAdd_sene = 0;
			numAdd_keta = 0;
			numAdd_c = 0;
			numAdd_num = 0;
			if (x2 == 0) {
				return 0;
			}
			numAdd_keta = 0;
			numAdd_num = x;
		}
		numAdd_c++;
		if (numAdd_sene == 0) {
			s = string.Empty+numAdd_num;
			s2 = string.Empty+x2;
			int num = Character.digit(String_zero(numAdd_num,s2.Length).charAt(s2.Length - 1 - numAdd_keta),10);
			int num2 = Character.digit(s2.charAt(s2.Length - 1 - numAdd_keta),10);
			if (num == num2) {
				numAdd_keta++;
				if (numAdd_num == x2) {
					numAdd_sene = 4;
				}
			}else{
				if(numAdd_c % 5==0){
					numAdd_keta++;
				}else {
					numAdd_num += math_square(10,numAdd_keta);
					num = Character.digit(String_zero(numAdd_num,s2.Length).charAt(s2.Length - 1 - numAdd_keta),10);
					num2 = Character.digit(s2.charAt(s2.Length - 1 - numAdd_keta),10);
					if (num == num2) {

						if (numAdd_num == x2) {
							numAdd_sene = 4;
						}
					}
				}
			}
			s = string.Empty+x2;
			if (s.Length == 1) {
				numAdd_keta = 0;
			}else if (numAdd_keta != 0) {
				if (numAdd_keta == s.Length-1) {
					numAdd_sene++;
				}
			}
		}else if (numAdd_sene == 1) {
			numAdd_num += math_square(10,numAdd_keta);
			s = string.Empty+numAdd_num;
			s2 = string.Empty+x2;
			int num = Character.digit(String_zero(numAdd_num,s2.Length).charAt(s2.Length - 1 - numAdd_keta),10);
			int num2 = Character.digit(s2.charAt(s2.Length - 1 - numAdd_keta),10);
			if (num == num2) {
				numAdd_sene = 2;
				numAdd_keta--;

				if (numAdd_num == x2) {
					numAdd_sene = 4;
				}
			}
		}else if (numAdd_sene == 2) {
			s = string.Empty+numAdd_num;
			s2 = string.Empty+x2;
			int num = Character.digit(String_zero(numAdd_num,s2.Length).charAt(s2.Length - 1 - numAdd_keta),10);
			int num2 = Character.digit(s2.charAt(s2.Length - 1 - numAdd_keta),10);
			if (num == num2) {
				numAdd_keta--;
			}else {
				numAdd_num+=math_square(10,numAdd_keta);
			}
			s = string.Empty+x2;
			if (numAdd_keta == 0) {
				numAdd_sene++;
			}
		}else if (numAdd_sene == 3) {
			s = string.Empty+numAdd_num;
			s2 = string.Empty+x2;
			int num = Character.digit(String_zero(numAdd_num,s2.Length).charAt(s2.Length - 1 - numAdd_keta),10);
			int num2 = Character.digit(s2.charAt(s2.Length - 1 - numAdd_keta),10);
			if (num == num2) {
				numAdd_sene = 4;
			}else {
				numAdd_num += math_square(10,numAdd_keta);
				num = Character.digit(String_zero(numAdd_num,s2.Length).charAt(s2.Length - 1 - numAdd_keta),10);
				num2 = Character.digit(s2.charAt(s2.Length - 1 - numAdd_keta),10);
				if (num == num2) {
					numAdd_sene = 4;
				}
			}
		}
		if (numAdd_num == x2 || numAdd_sene == 4) {
			int n=numAdd_num;
			numAdd_sene = 0;
			numAdd_keta = 0;
			numAdd_c = 0;
			numAdd_num = 0;
			return n;
		}
		return numAdd_num;
	}

}
