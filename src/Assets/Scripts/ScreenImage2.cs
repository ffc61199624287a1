/*
 * Builds a random isometric wallpaper into a screen-sized Texture2D shown by a UI Image. draw
 * recreates the texture, grows a random route grid, tiles a background, draws each route cell as a
 * room or a corridor made from sprite parts, adds horizontal stripes and then uploads the pixels.
 * The pixel buffer and screen size are static and shared by the static drawing helpers, so those
 * helpers only act on the buffer made by the latest makeCanvas. Sprites are cached by name after
 * their first load, and Update redraws when the orientation changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class ScreenImage2 : MonoBehaviour {
	private MyWork w;
	public UnityEngine.UI.Image img;
	private Texture2D tex;

	private static int screen_w,screen_h;
	private static Color[] screenColors;

	private ScreenImagePartsLib lib;
	//ルート
	private bool[,] map;
	private int mapW,mapH;

	private int meroLoadPer=40;//つながる確率
	private int meroDencity=50;//めろの総数
	private static int tile_shift_x=18,tile_shift_y=11;//タイルのシフト
	/// <summary>
	/// A map cell spans 5 tile steps, giving 90 by 55 pixels per cell.
	/// </summary>
	private int parts_shift_x=tile_shift_x*5,parts_shift_y=tile_shift_y*5;

	//めろをどう繋げる？
	private int[] meroX=new int[4]{0,-2,0,2};
	private int[] meroY=new int[4]{2,0,-2,0};

	//回転チェック用
	private int old_rotate;
	private float rotateCheck_c,rotateCheck_wait;

	private class Tile{
		public string name;
		public int x,y;

		public Tile(string name,int x,int y){
			this.name=name;
			this.x=x;
			this.y=y;
		}
	}

	void Start () {
		w=new MyWork();
		lib=new ScreenImagePartsLib();

		old_rotate=getRotateID();

		draw();
	}

	void Update () {
		rotateCheck();
	}

	//壁紙
	public void draw(){
		//初期化
		makeCanvas();

		//ルート作成
		makeMap();

		//背景を描画する
		drawBack();

		//ルートを描画する
		drawMap();

		pixelDrawStripeAll(w.newColor(20,20,30),2,2);//線を付ける

		//反映
		drawEnable();
	}

	//canvasを用意する
	private void makeCanvas(){
		Destroy(tex);//前のを破棄
		tex=new Texture2D(Screen.width,Screen.height);//最後に切る用
		screen_w=tex.width;
		screen_h=tex.height;
		// screenColors is a working copy of the texture pixels; drawing writes to it and
		// drawEnable uploads it.
		screenColors=tex.GetPixels();

		//画像をデフォルトに戻す
		RectTransform rect=img.gameObject.GetComponent<RectTransform>();
		rect.sizeDelta=new Vector2(screen_w,screen_h);
		img.SetAllDirty();
		img.material.mainTexture=tex;
	}

	private void makeMap(){
		// Example: a width of 1080 gives 1080/90*2 = 24 columns, always an even count.
		mapW=screen_w/parts_shift_x*2;
		mapH=screen_h/parts_shift_y*2;
		map=new bool[mapW,mapH];
		for(int i=0;i<meroDencity;i++){
			int x=w.random(mapW);
			int y=w.random(mapH);
			// Start points are moved to odd coordinates, so they line up with the step-2 node
			// grid.
			if(x%2==0){x++;}
			if(y%2==0){y++;}
			makeMero(x,y);
		}
	}

	//めろを作成する
	private void makeMero(int x,int y){
		int xx,yy;
		for(int i=0;i<meroX.Length;i++){
			xx=x+meroX[i];//次の座標
			yy=y+meroY[i];
			if(!isInMapArea(xx,yy)){continue;}
			if(map[xx,yy]==true){continue;}
			// Each free in-map neighbour is joined with a meroLoadPer percent chance. Cells
			// already marked are skipped, which keeps the recursion from revisiting them. A start
			// with no joined neighbour stays unmarked.
			if(w.kakuritu(meroLoadPer)){
				map[x,y]=true;//今の座標と
				map[xx,yy]=true;//次の座標に
				map[x+meroX[i]/2,y+meroY[i]/2]=true;//繋げる
				makeMero(xx,yy);//再帰
			}
		}
	}

	//エリア内かチェック
	private bool isInMapArea(int xx,int yy){
		if(xx<0||xx>=mapW||yy<0||yy>=mapH){
			return false;
		}
		return true;
	}

	//背景
	private void drawBack(){
		TexColor back=getTex("back");
		int w=screen_w/back.width+2;//パーツで切る
		int h=screen_h/back.height+2;
		for(int y=0;y<h;y++){
			for(int x=0;x<w;x++){
				drawTex(back,screen_w/2-back.width/2-(back.width*w)/2+back.width*x,screen_h/2-back.height/2-(back.height*h)/2+back.height*y);
			}
		}
	}

	//マップを描画する
	private void drawMap(){
		//真ん中を描画
		int startX=screen_w/2,startY=screen_h/2-(parts_shift_y)*(mapH/2);
		ScreenImagePartsLib.LinkMap link;
		Tile[] t;
		for(int y=0;y<mapH;y++){
			for(int x=0;x<mapW;x++){
				if(!map[x,y]){continue;}//なし
				// Link cells on even coordinates are marked too, so they are drawn as rooms or
				// corridors like the nodes are.
				link=makeLinkMap(x,y);//ルートの情報を見る。つまり周りで接続している場所を見る

				if(w.kakuritu(70)){
					t=makeRoom(link);
				}else{
					t=makeLoad(link);
				}
				drawTiles(t,x,y);
			}
		}
	}

	//タイルを描画する
	private void drawTiles(Tile[] t,int mapx,int mapy){
		int startX=screen_w/2,startY=screen_h/2-(parts_shift_y)*(mapH/2);//真ん中
		// Isometric projection: moving +x goes right and down, and moving +y goes left and down.
		// For example, map (1,0) lands at startX+90 and startY+55-44.
		int xx=startX+parts_shift_x*mapx-mapy*parts_shift_x;
		int yy=startY+parts_shift_y*mapy+mapx*parts_shift_y-tile_shift_y*4;//下る

		// The first pass draws ground, walls and corridors; the second pass draws the objects over
		// them.
		drawTiles2(t,xx,yy,true);
		drawTiles2(t,xx,yy,false);
	}

	//オブジェの前後を調整して描画する
	private void drawTiles2(Tile[] t,int xx,int yy,bool objectoff){
		int x,y;
		bool ok=false;
		// The part grid is 5x5, visited row by row. A tile that is drawn is set to null through
		// ref, so it is never drawn twice.
		for(int i=0;i<25;i++){
			x=i%5;
			y=i/5;
			for(int j=0;j<t.Length;j++){
				ok=false;
				if(t[j]==null){continue;}
				if(t[j].x==x&&t[j].y==y){
					drawTile(ref t[j],x,xx,y,yy,objectoff,ok);			
				}
				if(t[j]!=null&&objectoff){
					// In the first pass, a tile at (0,3) is drawn when cell (1,2) is reached,
					// ahead of its row-by-row turn.
					if(x==1&&y==2){
						//object1の例外
						if(t[j].x==0&&t[j].y==3){//object1
							drawTile(ref t[j],0,xx,3,yy,objectoff,ok);
						}
					}
				}
			}
		}
	}

	private void drawTile(ref Tile t,int x,int xx,int y,int yy,bool objectoff,bool ok){
		TexColor tc;
		// Part offset inside a cell: px = xx+18*(x-y) and py = yy+11*(x+y). For example, part
		// (2,2) sits at (xx, yy+44).
		int px=xx+x*tile_shift_x-tile_shift_x*y;
		int py=yy+y*tile_shift_y+x*tile_shift_y;
		tc=getTex("parts/"+t.name);
		if(t.name.IndexOf("ground")>=0){
			px-=(tc.width/2);
			py-=tile_shift_y*3;
			ok=true;
		}else if(t.name.IndexOf("wall")>=0){
			px-=tc.width-tile_shift_x;
			py-=tc.height-26;
			ok=true;
		}else if(t.name.IndexOf("load")>=0){
			px-=tile_shift_x;
			py-=tile_shift_y;
			ok=true;
		}else if(objectoff==false&&t.name.IndexOf("object")>=0){
			px-=(tc.width/2);
			py=py+tile_shift_y-5-tc.height;
			ok=true;
		}
		if(ok){
			drawTex(tc,px,py);
			t=null;
		}
	}

	//部屋
	private Tile[] makeRoom(ScreenImagePartsLib.LinkMap link){
		List<Tile> ls=new List<Tile>();

		ls.Add(new Tile("wallR1",1,0));//奥wall　横
		// An edge that is linked gets a load1 opening in place of the middle wall tile.
		if(link.isEnabled(ScreenImagePartsLib.P.TOPRIGHT)==false){
			ls.Add(new Tile("wallR1",2,0));//奥wall　横
		}else{
			ls.Add(new Tile("load1",2,0));//奥wall　横
		}
		ls.Add(new Tile("wallR1",3,0));//奥wall　横

		ls.Add(new Tile("wallL1",0,1));
		if(link.isEnabled(ScreenImagePartsLib.P.TOPLEFT)==false){
			ls.Add(new Tile("wallL1",0,2));
		}else{
			ls.Add(new Tile("load1",0,2));
		}
		ls.Add(new Tile("ground1",2,2));

		//ここにつながるポイントを書く。　あと物をおく数がランダム。
		if(link.isEnabled(ScreenImagePartsLib.P.BOTTOMRIGHT)){
			ls.Add(new Tile("load1",4,2));
		}
		ls.Add(new Tile("wallL1",0,3));
		if(link.isEnabled(ScreenImagePartsLib.P.BOTTOMLEFT)){
			ls.Add(new Tile("load1",2,4));
		}

		//配置するものを決める
		int num=w.random(5);
		string[] na=new string[9];
		// Each object takes a different empty slot of a 3x3 grid. Slot i maps to part (i%3+1,
		// i/3+1), so slot 5 goes to (3,2).
		while(num>0){
			int n=w.random(na.Length);
			if(na[n]==null||na[n].Length==0){
				na[n]="object"+(w.random(5)+1);//オブジェを置く
				num--;
			}
		}
		for(int i=0;i<na.Length;i++){
			if(na[i]==null||na[i].Length==0){continue;}
			ls.Add(new Tile(na[i],i%3+1,i/3+1));
		}

		return ls.ToArray();
	}

	//廊下
	private Tile[] makeLoad(ScreenImagePartsLib.LinkMap link){
		List<Tile> ls=new List<Tile>();

		// A corridor is a centre tile plus a two-tile arm toward each linked side.
		ls.Add(new Tile("load1",2,2));
		if(link.isEnabled(ScreenImagePartsLib.P.TOPLEFT)){
			ls.Add(new Tile("load1",0,2));
			ls.Add(new Tile("load1",1,2));
		}
		if(link.isEnabled(ScreenImagePartsLib.P.TOPRIGHT)){
			ls.Add(new Tile("load1",2,0));
			ls.Add(new Tile("load1",2,1));	
		}
		if(link.isEnabled(ScreenImagePartsLib.P.BOTTOMLEFT)){
			ls.Add(new Tile("load1",2,4));
			ls.Add(new Tile("load1",2,3));	
		}
		if(link.isEnabled(ScreenImagePartsLib.P.BOTTOMRIGHT)){
			ls.Add(new Tile("load1",4,2));
			ls.Add(new Tile("load1",3,2));	
		}

		return ls.ToArray();
	}



	private ScreenImagePartsLib.LinkMap makeLinkMap(int x,int y){
		ScreenImagePartsLib.LinkMap link=new ScreenImagePartsLib.LinkMap();
		int xx,yy;
		for(int i=0;i<meroX.Length;i++){
			xx=x+meroX[i]/2;//次の座標
			yy=y+meroY[i]/2;
			//エリア内かチェック
			if(!isInMapArea(xx,yy)){continue;}
			//繋げる
			link.link[ScreenImagePartsLib.LinkD[i]]=map[xx,yy];//見つけたかどうか
		}
		return link;
	}


	private class TexColor{
		public Color[] c;
		public int width,height;
		public string name=string.Empty;
		public TexColor(Color[] c,int w,int h,string name){
			this.c=c;
			width=w;
			height=h;
			this.name=name;
		}
	}
	private List<TexColor> list_color=new List<TexColor>();

	private TexColor getTex(string name){
		TexColor c=getTexPool(name);
		if(c!=null){
			return c;
		}
		// The resource is read once per name, and later calls return the cached pixel array
		// through a linear search of list_color.
		Texture2D tex=(Texture2D)w.loadR("ScreenImage/"+name);
		Color[] colors=tex.GetPixels();

		//保存
		c=new TexColor(colors,tex.width,tex.height,name);
		list_color.Add(c);
		return c;
	}

	private TexColor getTexPool(string name){
		for(int i=0;i<list_color.Count;i++){
			if(list_color[i].name.Equals(name)){
				return list_color[i];
			}
		}
		return null;
	}

	private void drawTex(TexColor tc,int x,int y){	
		pixelDraw(tc.c,x,y,tc.width,tc.height);
	}

	private void drawEnable(){
		tex.SetPixels(screenColors);
		tex.Apply();
	}

	public static void pixelDraw(Color[] colors,int x,int y,int w_color,int h_color){
		if(colors==null||w_color<1||h_color<1){
			return;
		}
		int screen_h=ScreenImage2.screen_h;
		int screen_w=ScreenImage2.screen_w;
		Color[] screenColors=ScreenImage2.screenColors;

		int xx=x;
		// Callers pass y as top-down; texture rows count from the bottom, so the rectangle's
		// bottom row is screen_h-y-h.
		int yy=screen_h-y-h_color;
		int x2=x+w_color,y2=yy+h_color;//終点
		int k=0;//読み込み位置

		//四隅が不透明なら行ごとにまとめてコピーする
		bool copy=false;
		int copyW=0,copyX=0,srcX=0;
		// If all four corner pixels are fully opaque, whole rows are copied with Array.Copy and
		// clipped to the screen. For example, xx=-10 with width 50 copies 40 pixels, starting 10
		// pixels into the source at screen x 0.
		if(xx<screen_w&&colors[0].a==1&&colors[colors.Length-1].a==1&&colors[w_color-1].a==1&&colors[colors.Length-w_color].a==1){
			copy=true;
			if(xx<0){
				copyW=w_color+xx;
				if(copyW<=0){
					copy=false;
				}else{
					srcX=-xx;
				}
				if(copyW>screen_w){
					copyW=screen_w;
				}
			}else if(xx+w_color>=screen_w){
				copyW=screen_w-xx;
			}else{
				copyW=w_color;
			}
			copyX=xx<0?0:xx;
		}

		for(int j=yy;j<y2;j++){
			if(j<0||j>=screen_h){
				// k still moves forward one full source row when the row is off screen, so later
				// rows read the right pixels.
				k+=w_color;
				continue;
			}
			if(copy){
				Array.Copy(colors,k+srcX,screenColors,copyX+j*screen_w,copyW);
				k+=w_color;
				continue;
			}
			for(int i=xx;i<x2;i++,k++){
				if(i<0||i>=screen_w){continue;}

				Color co=colors[k];
				// Pixels with alpha 0 are skipped, partial alpha is blended over what is already
				// there, and opaque pixels overwrite.
				if(co.a==0){continue;}
				if(co.a<1){//ブレンディング
					co=getBlendColor(screenColors[i+j*screen_w],co);
				}
				screenColors[i+j*screen_w]=co;
			}
		}
	}

	//縞々を作る
	public static void pixelDrawStripe(Color c,int x,int y,int w,int h,int lineheight,int spaceheight){
		int xx=x;
		int yy=screen_h-y-h;
		int x2=x+w,y2=yy+h;//終点

		// Stripe rows start at multiples of line plus space counted from row 0, and only those
		// inside the rectangle's rows are painted.
		for(int j=0;j<screen_h;j+=spaceheight+lineheight){
			if(j<yy||j>=y2){continue;}
			for(int j2=0;j2<lineheight;j2++){
				int j3=j+j2;
				//色を付ける
				for(int i=j3*screen_w+xx;i<screen_h*screen_w&&i<j3*screen_w+x2;i++){
					screenColors[i]=c;
				}
			}
		}
	}

	//全部を縞にする
	public static void pixelDrawStripeAll(Color c,int lineheight,int spaceheight){
		for(int j=0;j<screen_h;j+=spaceheight+lineheight){
			for(int i3=j*screen_w;i3<screen_h*screen_w&&i3<j*screen_w+screen_w*lineheight;i3++){
				screenColors[i3]=c;
			}
		}
	}

	//重ねブレンディング
	public static Color getBlendColor(Color baseColor,Color addColor){
		// Source-over blend with the result made opaque. For example, red at alpha 0.25 over black
		// gives r = 0.25.
		float a=1-addColor.a;
		baseColor.r*=a;
		baseColor.g*=a;
		baseColor.b*=a;
		
		addColor.r*=addColor.a;
		addColor.g*=addColor.a;
		addColor.b*=addColor.a;
		baseColor.r+=(addColor.r);
		baseColor.g+=(addColor.g);
		baseColor.b+=(addColor.b);
		
		baseColor.a=1;
		
		return baseColor;
	}

	//回転してたらチェック
	private void rotateCheck(){
		rotateCheck_c+=Time.deltaTime;
		if(rotateCheck_c<0.2f){return;}
		rotateCheck_c=0;

		if(old_rotate==getRotateID()){return;}

		// The first time a change is detected, wait reaches 0.2 at once, so the redraw happens on
		// that same check.
		rotateCheck_wait+=0.2f;//確認の間隔
		if(rotateCheck_wait<0.2f){return;}
		rotateCheck_wait=0;

		old_rotate=getRotateID();
		draw();
	}

	//回転IDを取得
	private int getRotateID(){
		// A square screen counts as landscape (1).
		if(Screen.width<Screen.height){
			return 0;
		}
		return 1;
	}

}
