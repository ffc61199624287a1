/*
 * Generates a random diamond-shaped layout of connected parts over a tiled background and draws it
 * in software into a screen-sized texture. draw runs makeCanvas, makeMap, drawBack, drawMap and
 * drawEnable in that order: the canvas sets the static pixel array the others write into, the map
 * decides which cells get parts, and drawEnable pushes the array to the texture. Start draws once,
 * and Update redraws when the screen switches between portrait and landscape. Loaded textures are
 * kept by name in list_color and reused on later redraws.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

#pragma warning disable 0414

public class ScreenImage : MonoBehaviour{

	// 通路が生成済みのパーツに沿って繋がる確率（%
	private int meroLoadPer= 40;

	// 通路の大まかな生成回数
	private int meroDencity= 50;

	// パーツを並べる横方向のずらし幅
	private int parts_shift_x= 115;

	// パーツを並べる縦方向のずらし幅
	private int parts_shift_y= 66;

	// パーツ基準の大きさ（描画するときのサイズ
	private int partsW= 137;

	// パーツ基準の大きさ（描画するときのサイズ
	private int partsH= 117;

	private MyWork w;

	// 描画先
	public UnityEngine.UI.Image img;

	// 描画内容
	private Texture2D tex;

	// フレーム
	private static int screen_w;
	private static int screen_h;
	private int tex_height;
	private static Color[] screenColors;

	// パーツのデータ
	private ScreenImagePartsLib lib;

	// 通路マップ
	private bool[,] map;
	
	private int mapW;
	private int mapH;
	
	/// <summary>
	/// Steps of two cells in four directions keep room cells odd; the cell halfway between two
	/// rooms marks the link between them.
	/// </summary>
	private int[] meroX= new int[]{ 0,-2,  0, 2};
	private int[] meroY= new int[]{ 2, 0, -2, 0};


	// テクスチャ一時保管
	private List<TexColor> list_color= new List<TexColor>();

	// 起動時
	private void Start(){

		// 外部ライブラリです
		this.w= new MyWork();
		
		this.lib= new ScreenImagePartsLib();
		
		// 現在の画面の向きを保存
		this.old_rotate= this.getRotateID();

		// １回目の描画
		this.draw();
	}

	// 毎フレーム
	private void Update(){
		
		// 回転を確認する
		this.rotateCheck();
	}

	// 描画開始
	public void draw(){
		
		
		// 描画用キャンバスを作成
		this.makeCanvas();
		
		// 生成用のマップを作成
		this.makeMap();

		// 背景を作る
		this.drawBack();

		// パーツを敷き詰める
		this.drawMap();

		// 画像を貼り付ける
		this.drawEnable();
	}

	// 描画用キャンバスを作成
	private void makeCanvas(){
		
		// 前のキャンバステクスチャを破棄
		Destroy(this.tex);

		// メインキャンバステクスチャ作成
		this.tex= new Texture2D(Screen.width, Screen.height);
		
		// テクスチャのピクセル配列を作成
		ScreenImage.screenColors= this.tex.GetPixels();
		
		// テクスチャ幅を取得
		ScreenImage.screen_w= this.tex.width;
		
		// テクスチャ高さを取得
		ScreenImage.screen_h= this.tex.height;

		// 描画用キャンバスを作る
		this.img.gameObject.GetComponent<RectTransform>().sizeDelta= new Vector2(ScreenImage.screen_w, ScreenImage.screen_h);

		// 画像に貼る
		this.img.material.mainTexture= this.tex;
	}
	
	// 生成用のマップを作成
	private void makeMap(){
		
		// パーツ全てを敷き詰めた時の大きさを求める
		this.mapW= ScreenImage.screen_w/parts_shift_x*2;
		
		// パーツ全てを敷き詰めた時の大きさを求める
		this.mapH= ScreenImage.screen_h/parts_shift_y*2;
		
		// ビルドマップ
		this.map= new bool[this.mapW, this.mapH];
		
		// 新規通路を設置する
		for(int i=0;i<this.meroDencity;i++){
			// With a 1080x1920 screen, mapW is 1080/115*2 = 18 and mapH is 1920/66*2 = 58.
			// Starting cells are bumped to odd coordinates so they fit the two-cell stepping.
			int x= this.w.random(this.mapW);
			int y= this.w.random(this.mapH);
			if(x%2==0){
				x++;
			}
			if(y%2==0){
				y++;
			}
			this.makeMero(x,y);
		}
	}
	
	// マップに通路パーツを追加
	private void makeMero(int x, int y){
		// For each direction, a neighbor two cells away that lies inside the map and is still
		// empty is linked with chance meroLoadPer percent, and the walk recurses from it. Marked
		// cells are never entered again, which ends the recursion.
		for(int i=0;i<4;i++){
			
			// 隣の座標
			int x2= x+this.meroX[i];
			int y2= y+this.meroY[i];
			
			// マップはみ出し防止
			if(!this.isInMapArea(x2, y2)){
				continue;
			}
			
			// 既に通路がある場合は
			if(this.map[x2,y2]){
				continue;
			}
			
			// 確率で通路を作る
			if(this.w.kakuritu(this.meroLoadPer)){
				
				// 通路を書き込んでおこう
				map[x,y]= true;
				map[x2,y2]= true;
				
				// パーツ中間
				map[x+this.meroX[i]/2,y+this.meroY[i]/2]= true;
				
				// 広げて行ける所まで作ってみよう
				this.makeMero(x2,y2);
			}
		}
	}
	
	// マップはみ出し判定
	private bool isInMapArea(int xx, int yy){
		if(
			   xx<0       || yy<0
			|| xx>=mapW   || yy>=mapH
		){
			return false;
		}
		return true;
	}

	// 背景を作る
	private void drawBack(){
		
		// 背景データ
		ScreenImage.TexColor tc_back= getTex("back");
		
		// 背景画像を必要な数分敷き詰める
		int numw= ScreenImage.screen_w/tc_back.width+2;
		
		// 背景画像を必要な数分敷き詰める
		int numh= ScreenImage.screen_h/tc_back.height+2;
		
		// Tiles two more than the screen needs in each direction and centers the grid on the
		// screen, so edges stay covered.
		for(int i=0;i<numh;i++){
			for(int j=0;j<numw;j++){
				drawTex(tc_back,
						ScreenImage.screen_w/2-tc_back.width/2- tc_back.width*numw/2 + tc_back.width*j,
						ScreenImage.screen_h/2-tc_back.height/2- tc_back.height*numh/2 + tc_back.height*i
					);
			}
		}
	}

	// パーツを敷き詰める
	private void drawMap(){
		
		// パーツのお名前
		string name;
		
		// パーツ描画位置
		int x,y;

		// 画面中央
		int centerpos_x = ScreenImage.screen_w/2;

		// 画面中央
		int centerpos_y = ScreenImage.screen_h/2-this.parts_shift_y*(this.mapH/2);
		
		// 画像源を格納
		ScreenImage.TexColor tc;
		
		// Cells are placed on a diamond: cell (j=1, i=0) sits 115 px right and 66 px down of (0,
		// 0), and each step in i moves 115 px left and 66 px down.
		for(int i=0;i<this.mapH;i++){
			for(int j=0;j<this.mapW;j++){
				
				// このマップにはパーツがない
				if(!this.map[j,i]){
					continue;
				}
				
				// パーツ参照用の名前を調べる
				name= this.lib.getRoomsRandom(this.makeLinkMap(j, i));
				
				// 何らかの理由でデータが存在しない時
				if(name==null){
					// Cells without a matching part are left blank.
					continue;
				}

				// パーツ描画位置
				x= centerpos_x + (this.parts_shift_x*j) - (i)*this.parts_shift_x;
				
				// 画面中央
				y= centerpos_y + (this.parts_shift_y*i) + (j)*this.parts_shift_y;

				// 名前を調べて実データと色相配列を取る
				tc= getTex("parts/" + name);
				
				// 描画する
				drawTex(tc, x-tc.width/2, y-tc.height/2);
			}
		}
	}

	// 周囲との通路リンク状態を返す
	private ScreenImagePartsLib.LinkMap makeLinkMap(int x, int y){

		// Checks the in-between cell in each direction; directions outside the map keep LinkMap's
		// default value.
		ScreenImagePartsLib.LinkMap lm= new ScreenImagePartsLib.LinkMap();
		
		// 判定位置
		int xx,yy;

		for(int i=0;i<4;i++){

			// 判定位置を出す
			xx= x+this.meroX[i]/2;
			yy= y+this.meroY[i]/2;

			// 判定データの範囲外は作っても居ないことにする
			if(!this.isInMapArea(xx, yy)){
				continue;
			}

			// 左右上下のうちどこに通路があるか
			lm.link[ScreenImagePartsLib.LinkD[i]]= this.map[xx,yy];
		}
		return lm;
	}

	// 画像情報を渡す
	private ScreenImage.TexColor getTex(string name){
		
		// メモリに入っているかチェックする
		ScreenImage.TexColor tc= getTexPool(name);
		// Textures are loaded once per name and held for later redraws.
		if(tc!=null){
			return tc;
		}
			
		// 新規読込
		Texture2D tex= (Texture2D)this.w.loadR("ScreenImage/" + name);
			
		// メモリに保管する
		Color[] colors= tex.GetPixels();
		tc= new ScreenImage.TexColor(colors, tex.width, tex.height, name);
		
		// リストに入れる
		this.list_color.Add(tc);
		
		// 戻り値
		return tc;
	}
	
	// プール済みのデータを表示する
	private ScreenImage.TexColor getTexPool(string name){
		for(int i=0;i<this.list_color.Count;i++){
			
			// 見つかった時
			if(this.list_color[i].name.Equals(name)){
				return this.list_color[i];
			}
		}
		return null;
	}

	// 画像を表示
	private void drawTex(ScreenImage.TexColor tc, int x, int y){

		// Draws straight into the static screen array set by makeCanvas.
		ScreenImage.pixelDraw(tc.c, x, y, tc.width, tc.height);
	}

	// 画像を描画する
	private void drawEnable(){
		
		// テクスチャに書く
		this.tex.SetPixels(ScreenImage.screenColors);
		
		// 表示をしよう
		this.tex.Apply();
	}

	// bitmap-pixelだけを受け取って描画する
	public static void pixelDraw(/*パレットカラー*/Color[/*経数*/] colors, /*左上位置*/int x, /*左下位置*/int y, /*パレットカラー配列の横実体数*/int w_color, /*横実体数*/int h_color){

		// Same placement and clipping as PixelDraw.pixelDraw, without alpha, tint or flip.
		if(colors==null || w_color<1 || h_color<1){
			return;
		}
		
		// フレームサイズ
		int screen_hh= ScreenImage.screen_h;
		int screen_ww= ScreenImage.screen_w;

		// フレームピクセルを取得
		Color[] screenColors= ScreenImage.screenColors;

		// 引数の値
		int raw_x= x;
		int raw_y= screen_hh - y - h_color;
		int raw_x_max= x + w_color;
		int raw_y_max= raw_y + h_color;

		// ループインデックス値を作る
		int add_x= 1;
		int add_y= 1;

		// パレットインデックス
		int ci= 0;

		// バッファ高速化
		bool quick_on= false;
		int quick_copyw= 0;
		int quick_posx= 0;
		int quick_ci_add= 0;
		// Whole rows are copied when the four corner pixels are opaque; pixels in between are
		// copied without blending.
		if(
			raw_x < screen_ww
			&& colors[0].a == 1F
			&& colors[colors.Length-1].a == 1F
			&& colors[w_color-1].a == 1F
			&& colors[colors.Length-w_color].a == 1F
		){
			quick_on= true;
			if(raw_x < 0){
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

		// 画像描画
		for(int rawi=raw_y;rawi<raw_y_max;rawi+= add_y){
			if(rawi < 0 || rawi >= screen_hh){
				ci+= w_color;
				continue;
			}

			// バッファ高速化
			if(quick_on){
				Array.Copy(colors, ci+quick_ci_add, screenColors, quick_posx+rawi*ScreenImage.screen_w, quick_copyw);
				ci+= w_color;
				continue;
			}

			for(int rawj=raw_x;(add_x>0) ? (rawj < raw_x_max) : (rawj > raw_x_max);rawj+= add_x){
				if(rawj < 0 || rawj >= screen_ww){
					ci++;
					continue;
				}
				
				// 使う色を決定
				col= colors[ci];

				// 透明
				if(col.a==0F){
					ci++;
					continue;
				}
				
				// 透明ではないとき
				if(col.a < 1F){
					col= ScreenImage.getBlendColor(ScreenImage.screenColors[rawj+rawi*ScreenImage.screen_w], col);
				}

				// 描画ピクセルに追加する
				screenColors[rawj+rawi*ScreenImage.screen_w]= col;

				ci++;
			}
		}
	}

	// スキャンライン風
	public static void pixelDrawStripe(/*パレットカラー*/Color c,/*左上位置*/int x,/*右上位置*/int y,/*横実体数*/int w,/*縦実体数*/int h,/*線の高さ*/int lineheight,/*空白の高さ*/int spaceheight){
		
		// Paints lineheight rows at each stripe step whose start lies in the rectangle, between
		// columns raw_x and raw_x_max.
		int raw_x= x;
		int raw_y= screen_h - y - h;
		int raw_x_max= raw_x + w;
		int raw_y_max= raw_y + h;
		
		for(int i=0;i<ScreenImage.screen_h;i+=spaceheight+lineheight){
			if(i < raw_y || i >= raw_y_max){
				continue;
			}
			for(int j= 0;j < lineheight;j++){
				int index= i+j;
				for(int k=index*ScreenImage.screen_w + raw_x;k<ScreenImage.screen_h*ScreenImage.screen_w && k<index*ScreenImage.screen_w+raw_x_max;k++){
					screenColors[k]= c;
				}
			}
		}
	}
	
	// スキャンライン風
	public static void pixelDrawStripeAll(/*パレットカラー*/Color c, /*線の高さ*/int lineheight, /*空白の高さ*/int spaceheight){
		
		// Paints lineheight full rows every spaceheight+lineheight rows from the bottom row;
		// heights summing to zero or less never advance i.
		for(int i=0;i<ScreenImage.screen_h;i+=spaceheight+lineheight){
			for(int j=i*ScreenImage.screen_w;j<ScreenImage.screen_h*ScreenImage.screen_w && j<i*ScreenImage.screen_w+ScreenImage.screen_w*lineheight;j++){
				screenColors[j]= c;
			}
		}
	}

	// 色合成（baseの上に合成する）
	public static Color getBlendColor(Color baseColor, Color addColor){
		// Per channel base*(1-a) + add*a, with alpha forced to 1.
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

	// 回転
	private int old_rotate;
	private float rotateCheck_c= 0;

	// rotateチェック
	private void rotateCheck(){
		
		// 状態を確認する間隔
		this.rotateCheck_c+= Time.deltaTime;
		// Orientation is polled every 0.2 s rather than every frame.
		if(this.rotateCheck_c < 0.2F){
			return;
		}
		this.rotateCheck_c= 0;
		
		// 向きが変わっていなければ
		if(this.old_rotate == this.getRotateID()){
			return;
		}
		
		// オリエンテーションが変わっていたら変数を更新する
		this.old_rotate= this.getRotateID();
		
		
		// 再描画
		this.draw();
	}
	
	// 画面の向きを返す（縦:0 横:1
	private int getRotateID(){
		// A square screen counts as landscape.
		if(Screen.width < Screen.height){
			return 0;
		}
		return 1;
	}

	// texture格納用
	private class TexColor{
		public Color[] c;
		public int width;
		public int height;
		public string name= "";
		public TexColor(Color[] c, int w, int h, string name){
			this.c= c;
			this.width= w;
			this.height= h;
			this.name= name;
		}
	}
}// Screenimage
