/*
 * Software renderer that draws images, parts of images, scaled images and filled rectangles into a
 * static Color array, then copies that array into a 240x240 texture shown by a UI Image. Each
 * frame drawStart builds the texture and array, the draw methods write into the array, and end
 * pushes it to the texture, so calls must come in that order. Callers give positions from the
 * top-left, and each draw method flips y because Texture2D pixel arrays start at the bottom row.
 * While buffer drawing is on, pixelDraw, pixelScaleDraw and pixelFillRect write into a caller's
 * array instead. Loaded ImageSets are kept by path in a 100-slot ring, and each ImageSet caches up
 * to 200 cut-out blocks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PixelDraw{
	// 描画スクリーンのピクセル配列
	private static Color[] screenColors= null;
	// ピクセル配列の幅
	private static int screen_w= 0;
	// ピクセル配列の高さ
	private static int screen_h= 0;
	// 描画に使うメインキャンバス
	public static Texture2D tex= null;
	// 描画に使うImageオブジェクト（なくても描画はできるが、画像として表示できない
	public static UnityEngine.UI.Image img_canvas= null;
	// ドット絵で写すか
	public static bool mode_point= false;
	// ズレ防止動作間隔（秒）
	private static float draw_skip= 0.025F;
	// ズレ防止動作用のカウント
	private static float draw_skip_c= 0;
	// 描画を止めるか
	private static bool off_draw= false;
	// バッファに描画するか
	private static bool buffer_draw_on= false;
	// 描画バッファ
	private static Color[] buffer_draw_buf= null;
	// バッファ幅
	private static int buffer_w= 0;
	// バッファ高さ
	private static int buffer_h= 0;

	// 画像読込用
	private static MyWork w;
	// 反転モード
	private PixelDraw.FlipMode flipmode;
	// 描画アルファ値
	private float alpha= 1F;
	// 加算しない色
	private Color c_white= new Color(1F, 1F, 1F);
	// 読込画像パス
	private string loadImg_path= "";

	// 画像セットを格納するリストの長さ
	private static ImageSet[] list_imgset= new ImageSet[100];
	// リスト内の格納位置
	private static int list_imgset_index= 0;

	// 反転モード
	public enum FlipMode{
		NONE,
		HORIZONTAL,
		VERTICAL
	}

	// 画像設定クラス
	public class ImageSet {
		// 画像（使わなくなったらdisposeすること
		public Texture2D tex;
		// ピクセル配列
		public Color[] colors;
		// 幅
		public int width;
		// 高さ
		public int height;
		// 名前
		public string name= "";
		// 部分ピクセル配列キャッシュの最大数
		private static int cache_nummax= 200;
		// 部分ピクセル配列キャッシュ
		public Color[][] list_colors= new Color[cache_nummax][];
		// 部分ピクセル配列キャッシュ名
		public string[] list_colors_name= new string[cache_nummax];
		// 部分ピクセル配列キャッシュ名用テーブル
		public int[][] list_colors_name2= new int[cache_nummax][];
		// 部分ピクセル配列キャッシュの使用回数チェック用キャッシュ
		private int[] list_colors_usenum= new int[cache_nummax];
		// キャッシュ挿入位置
		private int cache_index;

		// コンストラクタ
		public ImageSet(string name, Texture2D tex){
			// colors comes from GetPixels, bottom row first, so its length is width*height and the
			// drawing loops read it in that order.
			this.name= name;
			this.tex= tex;
			this.colors= tex.GetPixels();
			this.width= tex.width;
			this.height= tex.height;
		}

		// 連続ピクセルのキャッシュを取得
		public Color[] getCache(int x, int y, int w, int h){
			// Linear scan that compares the four ints x, y, w, h; a hit raises that slot's use
			// count, which addCache reads to choose what to evict.
			int[] name2= this.makeName2(x, y, w, h);
			for(int i=0;i<this.list_colors.Length;i++){
				// Empty slots have a null key and are skipped.
				if(this.list_colors_name2[i]==null){
					continue;
				}
				if(this.list_colors_name2[i][0]==name2[0] &&
						this.list_colors_name2[i][1]==name2[1] &&
						this.list_colors_name2[i][2]==name2[2] &&
						this.list_colors_name2[i][3]==name2[3]){
					this.list_colors_usenum[i]++;
					return this.list_colors[i];
				}
			}
			return null;
		}

		// 連続ピクセルのキャッシュを格納
		public void addCache(Color[] c, int x, int y, int w, int h){
			// 利用回数が一番少ないキャッシュにぶち込む
			int oldi= -1;
			// The first empty slot is filled at once. Only when all 200 slots are full is the slot
			// with the lowest use count overwritten (the first such slot on a tie), and its count
			// restarts at 0.
			int oldestnum= int.MaxValue;
			for(int i=0;i<this.list_colors.Length;i++){
				if(this.list_colors_name2[i]==null){
					this.list_colors[i]= c;
					this.list_colors_name2[i]= this.makeName2(x, y, w, h);
					return;
				}
				if(this.list_colors_usenum[i]<oldestnum){
					oldi= i;
					oldestnum= this.list_colors_usenum[i];
				}
			}
			this.list_colors[oldi]= c;
			this.list_colors_name2[oldi]= this.makeName2(x, y, w, h);
			this.list_colors_usenum[oldi]= 0;
		}

		// キャッシュの名前を生成
		private string makeName(int x, int y, int w, int h){
			return ""+x+","+y+","+w+","+h;
		}

		// キャッシュの名前を生成
		private int[] makeName2(int x, int y, int w, int h){
			// The key is the rectangle itself, compared element by element in getCache.
			return new int[]{x, y, w, h};
		}

		// 画像を解放
		public void dispose(){
			// Only drops references and the cache; the Texture2D object is not destroyed here.
			this.clearCache();
			this.tex= null;
			this.colors= null;
		}

		// キャッシュを消す
		public void clearCache(){
			// Use counts are reset too, so eviction after a clear starts from equal counts.
			for(int i=0;i<this.list_colors.Length;i++){
				this.list_colors[i]= null;
				this.list_colors_name[i]= null;
				this.list_colors_name2[i]= null;
				this.list_colors_usenum[i]= 0;
			}
		}
	}// ImageSet

	// 新規作成
	public PixelDraw(){
		// work保持
		w= new MyWork();
	}

	// （1フレーム描画開始前に書くメソッド
	public static void drawStart(UnityEngine.UI.Image canvas){
		// Each call replaces the previous texture with a new 240x240 one, so screenColors starts
		// from the new texture's pixels every frame. setPointMode needs tex to exist, which is why
		// it runs after the texture is created.
		img_canvas= canvas;

		// 前のメインキャンバステクスチャを破棄
		UnityEngine.Object.Destroy(tex);

		// メインキャンバステクスチャ作成
		tex= new Texture2D(240, 240);

		// デフォルトモードを設定
		setPointMode(mode_point);

		// メインキャンバスに適用
		img_canvas.material.mainTexture= tex;

		// テクスチャのピクセル配列を作成
		screenColors= tex.GetPixels();

		// テクスチャ幅を取得
		screen_w= tex.width;

		// テクスチャ高さを取得
		screen_h= tex.height;
	}

	// ドット絵モードをセットする
	// （必ずtexを扱う様になった後で呼ぶこと
	public static void setPointMode(bool b){

		// tex must already be set, or the filterMode assignment fails.
		mode_point= b;
		if(mode_point){
			// ポイント補完にする
			tex.filterMode= FilterMode.Point;
		}
		else{
			// リニア補完にする
			tex.filterMode= FilterMode.Bilinear;
		}
	}
	// 現在ドット絵モードであるかどうか
	public static bool isPointMode(){
		return mode_point;
	}

	// 描画スキップのカウント（drawの後に実行すること）
	public static bool drawSkip(){
		// Adds frame time and returns true until draw_skip (0.025 s) has passed, then resets and
		// returns false once. At 60 fps (about 0.0167 s a frame) the first call returns true and
		// the second reaches 0.033 and returns false.
		draw_skip_c+= Time.deltaTime;
		if(draw_skip_c < draw_skip){
			// 描画スキップ
			return true;
		}
		draw_skip_c= 0;
		return false;
	}

	// （1フレーム描画終了後に呼ぶメソッド
	public static void end(){

		// テクスチャに描く
		tex.SetPixels(screenColors, 0);

		// 適用
		tex.Apply();

	}

	// 描画を止める
	public static void offDraw(bool b){
		// While true, the draw, fill and brightness methods return at once and getColorBlock
		// returns null.
		off_draw= b;
	}

	// 描画を止めているか
	private static bool isOffDraw(){
		return off_draw;
	}

	// 描画するバッファをセットする
	public void onBufferDraw(Color[] buffer, int w, int h){
		// State is static, so this redirects drawing for every instance until offBufferDraw. The
		// buffer is indexed like the screen, column + row*w with row 0 at the bottom, so it needs
		// at least w*h entries.
		buffer_draw_buf= buffer;
		buffer_h= h;
		buffer_w= w;
		buffer_draw_on= true;
	}

	// バッファ描画を止める
	public void offBufferDraw(){
		buffer_draw_on= false;
	}

	// 描画アルファ値を指定する
	public void setAlpha(float alpha){
		// Read only by this instance's drawImg calls. pixelDraw replaces the alpha of each
		// non-transparent pixel with this value rather than multiplying it.
		this.alpha= alpha;
	}

	// 反転モードを指定する
	public void setFlipMode(PixelDraw.FlipMode mode){
		flipmode= mode;
	}

	// 画像を貼り付ける
	public void drawImg(ImageSet imgset, int x, int y){

		// 描画を停止しているか
		if(isOffDraw()){
			return;
		}

		// 画像描画
		PixelDraw.pixelDraw(imgset.colors, x, y, imgset.width, imgset.height, this.alpha, this.c_white, flipmode);
	}
	
	// 画像の一部を貼り付ける
	public void drawImg(ImageSet imgset, int x, int y, int ox, int oy, int ow, int oh){

		// 描画を停止しているか
		if(isOffDraw()){
			return;
		}
		
		// —部だけのピクセルハコを作る
		Color[] colors= PixelDraw.getColorBlock(imgset, imgset.colors, imgset.width, imgset.height, ox, oy, ow, oh);

		// 画像描画
		PixelDraw.pixelDraw(colors, x, y, ow, oh, this.alpha, this.c_white, flipmode);
	}

	// 画像の一部を拡大して貼り付ける
	public void drawImgScale(ImageSet imgset, int x, int y, int w, int h, int ox, int oy, int ow, int oh){

		// 描画を停止しているか
		if(isOffDraw()){
			return;
		}
		
		// —部だけのピクセルハコを作る
		Color[] colors= PixelDraw.getColorBlock(imgset, imgset.colors, imgset.width, imgset.height, ox, oy, ow, oh);

		// 画像描画
		PixelDraw.pixelScaleDraw(colors, x, y, ow, oh, this.alpha, w, h, flipmode);
	}

	// 画像の一部のピクセル配列を応急で作って持ってくる
	public static Color[] getColorBlock(ImageSet imgset, Color[] sc, int sc_w, int sc_h, int x, int y, int w, int h){

		// 描画を停止しているか
		if(isOffDraw()){
			return null;
		}
		
		// キャッシュを確認
		Color[] colors= imgset.getCache(x, y, w, h);
		// The cached array itself is returned, so any change to it shows in later draws of the
		// same rectangle.
		if(colors!=null){
			return colors;
		}
		
		// キャッシュになかったので作る
		colors= new Color[w*h];
		
		// 左上を（0,0）とした座標を作成する（反転
		MyWork.TilePos pos= posToOnPixels(x, y, sc_w, sc_h);
		
		// 画像開始位置
		int sx= pos.x;
		if(sx < 0){
			sx= 0;
		}
		if(sx >= sc_w){
			return null;
		}
		
		// 画像開始位置
		int sy= pos.y-h;
		// Converts the top-based y to a bottom-based row. For a 64-high image with y=0 and h=16,
		// sy is 64-0-16 = 48, covering rows 48 to 63, the top 16 rows.
		if(sy < 0){
			sy= 0;
		}
		
		// 画像終了位置
		int ex= sx+w;
		if(ex >= sc_w){
			ex= sc_w;
		}
		
		// 画像終了位置
		int ey= sy+h;
		if(ey >= sc_h){
			ey= sc_h;
		}
		
		// Counts destination rows. Each copied row lands at index*w, so clipped parts of the block
		// keep the default Color (0,0,0,0) and draw as transparent.
		int index= 0;
		
		// 描画開始位置を計算
		for(int ty=sy;ty<ey;ty++){
			if(ty < 0 || ty >= sc_h){
				index++;
				continue;
			}
			int file_pos= ty*sc_w+sx;
			// A copy that would run past either array throws, and the catch leaves that row as it
			// was.
			try{
				Array.Copy(sc, file_pos, colors, index*w, ex-sx);
			}
			catch(Exception){}
			index++;
		}

		// キャッシュ追加
		imgset.addCache(colors, x, y, w, h);
		
		// The block is cached under the requested rectangle, not the clamped one, so identical
		// later requests skip the copy.
		return colors;
	}
	
	// 画像の一部のピクセル配列キャッシュを消す
	public static void clearColorBlock(ImageSet imgset){
		imgset.clearCache();
	}

	// 塗りつぶし
	public void fillRect(Color c, int x, int y, int w, int h){
		// 描画を停止しているか
		if(isOffDraw()){
			return;
		}
		
		// 矩形を塗る
		PixelDraw.pixelFillRect(c, x, y, w, h);
	}
	
	// ピクセル配列上の座標を作成する
	public static MyWork.TilePos posToOnPixels(int x, int y, int pixels_w, int pixels_h){
		// 下だけ反転
		return new MyWork.TilePos(x, pixels_h-y);
	}

	// bitmap-pixelだけを受け取って描画する
	public static void pixelDraw(/*パレットカラー*/Color[/*経数*/] colors, /*左上位置*/int x, /*左下位置*/int y, /*パレットカラー配列の横実体数*/int w_color, /*横実体数*/int h_color, /*合成値*/float alpha){

		// Opaque white as addcolor is the value the main overload treats as no tint.
		PixelDraw.pixelDraw(
			colors,
			x, y,
			w_color, h_color,
			alpha,
			new Color(1,1,1,1)
		);
	}

	public static void pixelDraw(/*パレットカラー*/Color[/*経数*/] colors, /*左上位置*/int x, /*左下位置*/int y, /*パレットカラー配列の横実体数*/int w_color, /*横実体数*/int h_color, /*合成値*/float alpha, /*追加カラー*/Color addcolor){

		PixelDraw.pixelDraw(
			colors,
			x, y,
			w_color, h_color,
			alpha,
			addcolor,
			PixelDraw.FlipMode.NONE
		);
	}

	/// <summary>
	/// Draws a w_color by h_color block, bottom row first, with its top-left at (x, y) from the
	/// screen's top-left. Off-target rows and columns are skipped but still advance ci, so the
	/// source index stays aligned with the target position.
	/// </summary>
	public static void pixelDraw(/*パレットカラー*/Color[/*経数*/] colors, /*左上位置*/int x, /*左下位置*/int y, /*パレットカラー配列の横実体数*/int w_color, /*横実体数*/int h_color, /*合成値*/float alpha, /*追加カラー*/Color addcolor, PixelDraw.FlipMode mode){

		// 描画を停止しているか
		if(isOffDraw()){
			return;
		}

		// Checked before the fast path reads colors[0] and the other corners.
		if(colors==null || w_color<1 || h_color<1){
			return;
		}

		// フレームサイズ
		int screen_hh= screen_h;
		int screen_ww= screen_w;

		// フレームピクセルを取得
		Color[] screenColors2= screenColors;

		// バッファ描画時は
		if(buffer_draw_on){
			// バッファサイズを挿入
			screen_hh= buffer_h;
			screen_ww= buffer_w;
			screenColors2= buffer_draw_buf;
		}
		
		// 引数の値
		int raw_x= x;
		// With a 240-high target, y=10 and h_color=20 give raw_y 210, so rows 210 to 229 are drawn
		// and the top row is 229 = 240-10-1.
		int raw_y= screen_hh - y - h_color;
		int raw_x_max= x + w_color;
		int raw_y_max= raw_y + h_color;

		// ループインデックス値を作る
		int add_x= 1;
		int add_y= 1;

		// パレットインデックス
		int ci= 0;

		// フリップする設定値を挿入する
		PixelDraw.makeStartEndPosWhenFlip(mode, ref raw_x, ref raw_y, ref raw_x_max, ref raw_y_max, ref add_x, ref add_y);

		// バッファ高速化
		bool quick_on= false;
		int quick_copyw= 0;
		int quick_posx= 0;
		int quick_ci_add= 0;
		// The row-copy path needs no flip, no alpha, no tint and four opaque corner pixels;
		// interior pixels are not checked, and copied pixels are not blended.
		if(
			raw_x < screen_ww
			&& add_x > 0
			&& alpha == 1F
			&& addcolor.r == 1F && addcolor.g == 1F && addcolor.b == 1F
			&& colors[0].a == 1F
			&& colors[colors.Length-1].a == 1F
			&& colors[w_color-1].a == 1F
			&& colors[colors.Length-w_color].a == 1F
		){
			quick_on= true;
			if(raw_x < 0){
				// Left clip: raw_x=-5 with w_color=20 copies 15 pixels per row, starting 5 into
				// the source row and at target column 0.
				quick_copyw= w_color + raw_x;
				if(quick_copyw <= 0){
					quick_on= false;
				}
				else{
					quick_ci_add= -raw_x;
				}
				if(quick_copyw > screen_ww){
					quick_copyw= screen_ww;
				}
			}
			else if(raw_x + w_color >= screen_ww){
				// Right clip: raw_x=230, w_color=20 on a 240-wide target copies 10 pixels.
				quick_copyw= screen_ww - raw_x;
			}
			else{
				quick_copyw= w_color;
			}
			if(raw_x < 0){
				quick_posx= 0;
			}
			else{
				quick_posx= raw_x;
			}
		}

		Color col;
		float alpha2;
		int screenColorIndex;

		// 画像描画
		for(int rawi=raw_y;rawi<raw_y_max;rawi+= add_y){
			// Skipping a whole row moves ci past one full source row.
			if(rawi < 0 || rawi >= screen_hh){
				ci+= w_color;
				continue;
			}

			// バッファ高速化
			if(quick_on){
				Array.Copy(colors, ci+quick_ci_add, screenColors2, quick_posx+rawi*screen_ww, quick_copyw);
				ci+= w_color;
				continue;
			}

			// The test follows the step sign, so a horizontal flip walks the target right to left
			// while ci still reads the source left to right.
			for(int rawj=raw_x;(add_x>0) ? (rawj < raw_x_max) : (rawj > raw_x_max);rawj+= add_x){
				if(rawj < 0 || rawj >= screen_ww){
					ci++;
					continue;
				}
				
				// 使う色を決定
				col= colors[ci];

				// アルファ値をセット
				// （パレット値
				if(alpha!=1F && col.a > 0F){
					col.a= alpha;
				}
				
				// 透明
				if(col.a==0F){
					ci++;
					continue;
				}

				// カラー計算
				if(addcolor.r==1F && addcolor.g==1F && addcolor.b==1F){
					// 加算しない
				}
				else{
					// パレットのalpha値
					alpha2= col.a;

					// パレットの場合、colにaddcolorを設定
					col= addcolor;
					
					// アルファ値の補正
					if(addcolor.a > alpha2){
						// With a tint, the whole pixel color becomes addcolor, and its alpha is
						// capped at the pixel's alpha: a pixel with alpha 0.6 under an addcolor
						// with alpha 1 draws addcolor at 0.6.
						col.a= alpha2;
					}
				}
				
				// 透明ではないとき
				if(col.a < 1F){
					// Only partly transparent pixels read the target; opaque ones overwrite it.
					col= getBlendColor(screenColors2[rawj+rawi*screen_ww], col);
				}
				
				// スクリーンピクセル配列
				screenColorIndex= screen_w;

				// バッファ描画時は
				if(buffer_draw_on){
					// バッファサイズを挿入
					screenColorIndex= buffer_w;
				}

				// 描画ピクセルに追加する
				screenColors2[rawj+rawi*screenColorIndex]= col;

				ci++;
			}
		}
	}

	// bitmap-pixelだけを受け取って描画する

	public static void pixelScaleDraw(Color[] colors, int x, int y, int w_color, int h_color, float alpha, int toW, int toH){

		// 描画を停止しているか
		if(isOffDraw()){
			return;
		}

		PixelDraw.pixelScaleDraw(colors, x, y, w_color, h_color, alpha, toW, toH, PixelDraw.FlipMode.NONE);
	}

	/// <summary>
	/// Nearest-pixel scaling of a w_color by h_color block to toW by toH, placed like pixelDraw
	/// with toH used for the y flip.
	/// </summary>
	public static void pixelScaleDraw(/*パレットカラー*/Color[/*経数*/] colors, /*左上位置*/int x, /*左下位置*/int y, /*パレットカラー配列の横実体数*/int w_color, /*横実体数*/int h_color, /*合成値*/float alpha, /*変更後の横値*/int toW, /*変更後の縦値*/int toH, PixelDraw.FlipMode mode){

		// 描画を停止しているか
		if(isOffDraw()){
			return;
		}

		// フレームサイズ
		int screen_hh= screen_h;
		int screen_ww= screen_w;

		// フレームピクセルを取得
		Color[] screenColors2= screenColors;

		// バッファ描画時は
		if(buffer_draw_on){
			// バッファサイズを挿入
			screen_hh= buffer_h;
			screen_ww= buffer_w;
			screenColors2= buffer_draw_buf;
		}
		
		// 引数の値
		int raw_x= x;
		int raw_y= screen_hh - y - toH;
		int raw_x_max= x + toW;
		int raw_y_max= raw_y + toH;

		// ループインデックス値を作る
		int add_x= 1;
		int add_y= 1;

		// パレットインデックス
		int ci= 0;

		// フリップする設定値を挿入する
		PixelDraw.makeStartEndPosWhenFlip(mode, ref raw_x, ref raw_y, ref raw_x_max, ref raw_y_max, ref add_x, ref add_y);

		// スケール後の元ピクセル
		int[] scalePos;

		// パレットカラー（int版
		int cp;

		// パレットカラー
		Color col;

		// 実描画回数（水平方向）
		int scaleCount;

		// 元画像拡大描画
		for(int rawi=raw_y;rawi<raw_y_max;rawi+= add_y){

			// 描画可能範囲を超えたかチェック
			if(rawi < 0 || rawi >= screen_hh){
				// ci is only read when the source and target sizes match, where one row of source
				// equals one row of target.
				ci+= w_color;
				continue;
			}

			// 実描画回数
			scaleCount= 0;

			for(int rawj=raw_x;(add_x>0) ? (rawj < raw_x_max) : (rawj > raw_x_max);rawj+= add_x){

				// 描画可能範囲を超えたかチェック
				if(rawj < 0 || rawj >= screen_ww){

					// 画像ピクセルを描画ピクセルに合わせてスキップ
					ci++;
					// Counts target columns walked, including clipped ones, so flipped drawing can
					// still map each column to its source.
					scaleCount++;
					continue;
				}

				// スケール前の画像ピクセル位置
				if(mode==PixelDraw.FlipMode.NONE){
					// Unflipped, the source column comes from the offset from raw_x: scaling 16 to
					// 32 wide, target column 5 maps to 5*16/32 = 2. Flipped, rawj counts down, so
					// the walk count is used and the first column drawn reads source column 0.
					scalePos= PixelDraw.getScaleOriginalPixelPos(rawj-raw_x, rawi-raw_y, toW, toH, w_color, h_color);
				}
				else{
					// 描画ピクセル位置から取得
					scalePos= PixelDraw.getScaleOriginalPixelPos(scaleCount, rawi-raw_y, toW, toH, w_color, h_color);
				}
				scaleCount++;

				// 配列をintに直す
				cp= scalePos[0] + scalePos[1]*w_color;

				// スケールしないとき
				if(w_color==toW && h_color==toH){
					// At 1:1 the running index is used directly.
					cp= ci;
				}

				// はみ出し
				if(cp < 0){
					// Clamping keeps any computed index inside the array.
					cp= 0;
				}
				if(cp >= colors.Length){
					cp= colors.Length-1;
				}

				// パレットを取得
				col= colors[cp];

				// パレットのアルファ値をセット
				if(col.a > 0F){
					// Unlike pixelDraw, any non-transparent pixel takes the alpha, even when alpha
					// is 1.
					col.a= alpha;
				}

				// 画像ピクセルを描画ピクセルに合わせて検索を１つ進める
				ci++;
				
				// 透明
				if(col.a==0F){
					// ci is already advanced above, so this skip keeps alignment.
					continue;
				}
				
				// 透明ではないとき
				if(col.a < 1F){
					col= getBlendColor(screenColors2[rawj+rawi*screen_ww], col);
				}
				
				// スクリーンピクセル配列
				int screenColorIndex= screen_w;

				// バッファ描画時は
				if(buffer_draw_on){
					// バッファサイズを挿入
					screenColorIndex= buffer_w;
				}

				// 描画ピクセルに追加する
				screenColors2[rawj+rawi*screenColorIndex]= col;
			}
		}
	}

	// FlipMode用のスクリーンピクセル座標を作成
	public static void makeStartEndPosWhenFlip(PixelDraw.FlipMode mode, ref int start_x, ref int start_y, ref int end_x, ref int end_y, ref int add_x, ref int add_y){
		// For HORIZONTAL, x runs from the last column down to the first with step -1: x=10 and
		// width 4 give columns 13, 12, 11, 10 and stop at 9. Other modes leave all values as they
		// were.
		if(mode==PixelDraw.FlipMode.HORIZONTAL){
			int temp= start_x;
			start_x= end_x-1;
			end_x= temp-1;
			add_x= -1;
		}
	}

	// 拡大方法を考える
	// scale_w/scale_hをbitmap_w/bitmap_hとするために、scale_x/scale_yで考えられる実際のbitmap_x/bitmap_yを返す
	public static int[] getScaleOriginalPixelPos(int dx, int dy, int dw, int dh, int ow, int oh){
		
		// とりあえず最も近いデジタルな処理のみの実装
		return new int[]{dx * ow / dw, dy * oh / dh};
	}

	/// <summary>
	/// Fills with one color using the same y flip and clipping as pixelDraw; alpha 0 draws nothing
	/// and alpha below 1 blends.
	/// </summary>
	public static void pixelFillRect(Color color, int x, int y, int w, int h){

		// 描画を停止しているか
		if(isOffDraw()){
			return;
		}
		
		// フレームサイズ
		int screen_hh= screen_h;
		int screen_ww= screen_w;

		// フレームピクセルを取得
		Color[] screenColors2= screenColors;

		// バッファ描画時は
		if(buffer_draw_on){
			// バッファサイズを挿入
			screen_hh= buffer_h;
			screen_ww= buffer_w;
			screenColors2= buffer_draw_buf;
		}
		
		// 引数の値
		int raw_x= x;
		int raw_y= screen_hh - y - h;
		int raw_x_max= raw_x + w;
		int raw_y_max= raw_y + h;

		// パレットインデックス
		int ci= 0;

		// 画像描画
		Color destcolor;
		for(int rawi=raw_y;rawi<raw_y_max;rawi++){
			if(rawi < 0 || rawi >= screen_hh){
				ci+= w;
				continue;
			}

			for(int rawj=raw_x;rawj < raw_x_max;rawj++){
				if(rawj < 0 || rawj >= screen_ww){
					ci++;
					continue;
				}

				// 画像ピクセルを描画ピクセルに合わせて検索を１つ進める
				ci++;
				
				// 使う色を決定
				destcolor= color;

				// 透明
				if(destcolor.a==0F){
					continue;
				}
				
				// 透明ではないとき
				if(destcolor.a < 1F){
					destcolor= getBlendColor(screenColors2[rawj+rawi*screen_ww], destcolor);
				}
				
				// スクリーンピクセル配列
				int screenColorIndex= screen_w;

				// バッファ描画時は
				if(buffer_draw_on){
					// バッファサイズを挿入
					screenColorIndex= buffer_w;
				}

				// 描画ピクセルに追加する
				screenColors2[rawj+rawi*screenColorIndex]= destcolor;
			}
		}
	}
	
	// ピクセル値を暗くする
	public static void canvasBrightness(int x, int y, int w, int h, float a){

		// 描画を停止しているか
		if(isOffDraw()){
			return;
		}
		
		// Each channel becomes c*(1-a): a=0.25 turns 0.8 into 0.6. Alpha is left alone, a negative
		// a brightens with no clamp to 1, and only the screen array is changed, never a buffer.
		float m= -a;
		
		int ci = 0;

		int indx= x;
		// Same top-left to bottom-row flip as the draw methods.
		int indy= screen_h - y - h;

		int indxmax = indx+w;
		int indymax = indy+h;
		
		// 範囲内の明るさを変える
		for(int i = indy;i < indymax;i ++){
			if(i < 0 || i >= screen_h){
				continue;
			}
			for(int j = indx;j < indxmax;j ++){
				if(j < 0 || j >= screen_w){
					continue;
				}
				
				ci= j+i*screen_w;
				screenColors[ci].r+= screenColors[ci].r*m;
				screenColors[ci].g+= screenColors[ci].g*m;
				screenColors[ci].b+= screenColors[ci].b*m;
			}
		}
	}
	
	// ピクセル値を暗くする
	public static void canvasBrightnessAll(float a){

		// 描画を停止しているか
		if(isOffDraw()){
			return;
		}
		
		// Same c*(1-a) change as canvasBrightness, applied to every screen pixel.
		float m= -a;
		
		int size = screenColors.Length;

		// 全ピクセルの明るさを変える
		for(int i = 0;i < size;i ++){
			screenColors[i].r+= screenColors[i].r*m;
			screenColors[i].g+= screenColors[i].g*m;
			screenColors[i].b+= screenColors[i].b*m;
		}
	}
	
	// スキャンライン
	public static void pixelDrawStripeAll(/*パレットカラー*/Color c, /*線の高さ*/int lineheight, /*空白の高さ*/int spaceheight){
		
		// From row 0 (the bottom row) it paints lineheight full rows and then skips spaceheight,
		// so 1 and 2 paint rows 0, 3, 6 and so on. Heights summing to zero or less would never
		// advance i. It ignores off_draw and buffer drawing.
		for(int i=0;i<screen_h;i+=spaceheight+lineheight){
			for(int j=i*screen_w;j<screen_h*screen_w && j<i*screen_w+screen_w*lineheight;j++){
				screenColors[j]= c;
			}
		}
	}

	// 画像セットをパスから取得する
	public static ImageSet loadImgSet(string path){
		// A path already in the list returns the same ImageSet, so its cache is shared by all
		// callers.
		PixelDraw.ImageSet img= getImgSetFromList(path);
		if(img != null){
			return img;
		}
		// w is set only in the PixelDraw constructor, so an instance must exist before the first
		// load.
		img= new PixelDraw.ImageSet(path, (Texture2D)w.loadR(path));
		// After 100 loads the index wraps and the oldest slot is replaced without dispose.
		list_imgset[list_imgset_index]= img;
		list_imgset_index++;
		if(list_imgset_index>=list_imgset.Length){
			list_imgset_index= 0;
		}
		return img;
	}

	// 画像セットをパスから取得する
	private static ImageSet getImgSetFromList(string path){
		for(int i=0;i<list_imgset.Length;i++){
			if(list_imgset[i]==null){
				continue;
			}
			if(path.Equals(list_imgset[i].name)){
				return list_imgset[i];
			}
		}
		return null;
	}

	// 画像セットを破棄する
	public static void imgDispose(string path){
		// Only the first set with this name is disposed and removed.
		for(int i=0;i<list_imgset.Length;i++){
			if(list_imgset[i]==null){
				continue;
			}
			if(list_imgset[i].name.Equals(path)){
				list_imgset[i].dispose();
				list_imgset[i]= null;
				break;
			}
		}
	}

	// 画像セットを破棄する
	public static void imgDisposeAll(){

		// リスト内すべてを破棄する
		for(int i=0;i<list_imgset.Length;i++){
			if(list_imgset[i]==null){
				continue;
			}
			list_imgset[i].dispose();
			list_imgset[i]= null;
		}

		// 画像セットを解放した後ガベージコレクトを実行する
		MyWork.gcAll();
	}

	// 色合成（baseの上に合成する
	public static Color getBlendColor(Color baseColor, Color addColor){
		// Per channel the result is base*(1-a) + add*a with alpha forced to 1: base r=1 under add
		// r=0 at a=0.25 gives 0.75.
		float a= 1F - addColor.a;
		baseColor.r*= a;
		baseColor.g*= a;
		baseColor.b*= a;
		addColor.r*= addColor.a;
		addColor.g*= addColor.a;
		addColor.b*= addColor.a;
		baseColor.r+= addColor.r;
		baseColor.g+= addColor.g;
		baseColor.b+= addColor.b;
		baseColor.a= 1F;
		return baseColor;
	}

	// 値を0～1に収める
	private static void clamp(ref float x){
		// Limits x to 0 through 1 in place.
		if(x < 0){
			x= 0;
		}
		if(x > 1){
			x= 1;
		}
	}

	// 色合成（アルファ値を含めて合成する
	public static Color getBlendColorA(Color baseColor, Color addColor){
		 // Alpha compositing: output alpha is add + (1-add)*base, so 0.5 over 0.5 gives 0.75.
		 // Color channels are weighted by their alphas and divided by that output alpha.
		 float baseAlpha = baseColor.a;
		 float mixAlpha = addColor.a;
		 
		// 合成アルファ値を算出
		float newAlpha = mixAlpha + (1 - mixAlpha) * baseAlpha;
		newAlpha= Mathf.Clamp(newAlpha, 0F, 1F);

		// 両方とも透明
		if(newAlpha == 0F){
			// Returning here avoids dividing by a zero alpha.
			return new Color(0F, 0F, 0F, 0F);
		}

		// 合成色を算出
		Color newColor = (addColor * mixAlpha + baseColor * (1 - mixAlpha) * baseAlpha) / newAlpha;
		newColor.a= newAlpha;
		newColor.r= Mathf.Clamp(newColor.r, 0F, 1F);
		newColor.g= Mathf.Clamp(newColor.g, 0F, 1F);
		newColor.b= Mathf.Clamp(newColor.b, 0F, 1F);

		 // 最終的にreturnする色情報
		return newColor;
	}

}// PixelDraw
