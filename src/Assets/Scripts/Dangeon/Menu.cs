/*
 * Runs the in-dungeon ring menu as a per-frame scene state machine driven by draw. Opening fades
 * the battle layer in, slides five icons in, and waits for keys. Left and right keys rotate the
 * ring over scroll_frame frames, Select opens a sub-screen that then receives draw calls until it
 * ends, and closing slides the icons out and fades back. The escape entry instead darkens the
 * screen and hands the next scene to HOME. start and end toggle d.stop so the dungeon pauses while
 * the menu is open.
 */
using EvteDor;


public class Menu : HomeSubBase{
	
	/**
		********************　宣言　********************
	*/
	
	Graphics g;
	EvteDor.MySound s;
	GameData gd;
	Dangeon d;
	Keys k;
	tips_Doja5_draw tDd = new tips_Doja5_draw();
	tips_Doja3_work tDw = new tips_Doja3_work();
	tips_CLDC1_work tCw = new tips_CLDC1_work();
	tips_CLDC1_240 tC2 = new tips_CLDC1_240();
	tips_txt_load ttl = new tips_txt_load();
	
	bool on;
	
	Image[] img;
	
	
	/// <summary>
	/// Five slots, one row each: [0] is the menu id shown, [1] and [2] are x and y pixel offsets,
	/// and [3] and [4] are x and y scale offsets in hundredths.
	/// </summary>
	int[][] icons = Etc.newInt(5,5);
	
	int scene;
	int select;
	int fc;
	bool keyOff;
	
	bool on_escape;
	float escape_a;
	
	HomeSubBase homesub;
	bool homesub_on;
	
	int scroll_c;
	bool on_left;
	bool on_right;
	int scroll_frame = Etc.getFrameIncrement(4);
	
	int[] menuID = {0,1,2,3,4};//メュー
	string[] menuName = {"道具","ステータス","図鑑","調達","脱出"};
	
	float bai = 0.6f;
	
	bool inout_end;
	int inout_c;
	
	
	/********************　宣言　終了　********************/
	
	
	public Menu(Graphics g,EvteDor.MySound s, GameData gd, Dangeon d, Keys k){
		this.g = g;
		this.s = s;
		this.gd = gd;
		this.d = d;
		this.k = k;
		
		string[] img_t = {"icon","icon_win","icon_c"};
		img = new Image[img_t.Length];
		
		for(int a=0;a<img_t.Length;a++){
			img[a] = tDd.load_image("img/dangeon/menu_"+img_t[a]+".gif");
		}
		
		
		// Slot b=(a+2)%5 gets menuID[a], so the centre slot 2 shows entry 0, matching select=0.
		// This is the same mapping the scroll refill uses: slot a shows menuID[select+a-2] wrapped
		// into 0..4.
		for(int a=0;a<icons.Length;a++){
			
			int b = 2+a;
			
			if(b>=icons.Length){
				b -= icons.Length;
			}
			
			icons[b][0] = menuID[a];
		}
		
		
	}
	
	
	//ホームサブあるかどうか
	public bool isHomeSubNow(){
		
		return homesub_on;
		
	}
	
	
	
	public void draw(){
		
		if(!on){
			return;
		}
		
		
		if(homesub_on){
			
			//アイテム
			if(select == 0){
				((MenuItem)homesub).exe();
				
				if(((MenuItem)homesub).isEnd()){
					homesub_on = false;
				}
				
			}
			
			//ステータス
			if(select == 1){
				((MenuStatus)homesub).exe();
				
				if(((MenuStatus)homesub).isEnd()){
					homesub_on = false;
				}
			}
			
			
			//魔物図鑑
			if(select == 2){
				((MenuBook)homesub).exe();
				if(((MenuBook)homesub).isEnd()){
					homesub_on = false;
				}
			}
			
			//調達
			if(select == 3){
				((MenuSupply)homesub).exe();
				if(((MenuSupply)homesub).isEnd()){
					homesub_on = false;
				}
			}
			
			
			
			// Once a sub-screen closes with gd.useItem set, the menu jumps straight to the
			// slide-out so control returns to the dungeon.
			if(!homesub_on) {
				if(gd.useItem != null){
					scene = 5;
				}
			}
			
			return;
		}
		
		
		
		
		
		//シーン始め
		if(scene == 0){
			// Flow: 0 starts the fade-in, 1 waits for it, 2 slides icons in, 4 is interactive, 5
			// slides them out, and 99 fades out and ends. 100 and 101 are the escape path; 3 and 6
			// do nothing.
			scene++;
			d.buttle_fadein();
			
		}else if(scene == 1){
			if(d.is_buttle_fadeEnd()){
				scene++;
			}
		
			
		//中身表示スタート
		}else if(scene == 2){
			// The end flag is set by drawInOut further down in the same frame, so it is consumed
			// on the following frame.
			if(drawInOutEnd()){
				scene = 4;
			}
			
		//シーン終わり
		}else if(scene == 3){
		
		}else if(scene == 4){
			
			
			//キー
			if(!keyOff){
				
				//ボタン
				////ソフトキー　||特定のキー
				if(k.SOFT1() 		||k.num1()	){
					s.se(1);
					scene = 5;
					
					
				}else if(k.Select()){
					
					s.se(0);
					
					
					//アイテム
					if(select == 0){
						homesub = new MenuItem(g,s,gd,k);
						homesub_on = true;
					}
					
					//ステータス
					if(select == 1){
						homesub = new MenuStatus(g,s,gd,k);
						homesub_on = true;
					}
					
					//魔物図鑑
					if(select == 2){
						homesub = new MenuBook(g,s,gd,k);
						homesub_on = true;
					}
					
					//調達
					if(select == 3){
						homesub = new MenuSupply(g,s,gd,k);
						homesub_on = true;
					}
					
					
					// Returning here skips the drawing and the fc increment for the frame in which
					// a sub-screen opens.
					if(homesub_on) {
						return;
					}
					
					
					//脱出
					if(select == 4){
						scene = 100;
					}
					
				
			
				
				
				//左
				}else if(k.Left()){
					s.se(2);
					left();
				
				
				//右
				
				}else if(k.Right()){
					s.se(2);
					right();
				}
				
				
			}
			
			
			
			//左ボタン
			if(on_left){
				scroll(0);
				
			//右ボタン
			}else if(on_right){
				scroll(1);
			}
			
			
			
			
			
		//シーン中身表示終わり
		}else if(scene == 5){
			if(drawInOutEnd()){
				scene = 99;
			}
			
		//シーン終わり
		}else if(scene == 6){
			
		//終了
		}else if(scene == 99){
			d.buttle_fadeout();
			end();
			
		
		//脱出	
			
		//終了	
		}else if(scene == 100){
			on_escape = true;
			scene++;
			
			
		//暗転
		}else if(scene == 101){
			
			// escape_a rises by 0.1 each frame below, so the black overlay becomes opaque after
			// about ten frames before the scene changes.
			if(escape_a >= 1f){
				//ホームへ
				d.sn.nextSene = Sene.HOME;
				end();
			}
			
		}
		
			
		
		//描画
		if(scene == 2){
			drawInOut(0);
			
		}else if(scene == 4){
			drawNormal();
			
		}else if(scene == 5){
			drawInOut(1);

		}
		

		
		
		
		//暗転中
		if(on_escape){
			tDd.setColor(g,0,0,0,escape_a);
			tDd.fillRect(g,0,0,240,240);
			
			escape_a += 0.1f;
		}
		
		
		fc++;//フレーム
		
	}
	
	
	
	//開始
	public void start(){
		on = true;
		
		d.stop = true;
	}
	
	//終了ならtrue
	public bool isEnd(){
		return !on;
	}
	
	//終了
	private void end(){
		on = false;
		scene = 0;
		
		d.stop = false;
		
		d.setSoftLabel();
	}
	
	
	
	
	//左
	private void left(){
		keyOff = true;
		
		
	
		on_left = true;
		
	}
	
	//右
	private void right(){
		keyOff = true;
		
		
		on_right = true;
		
	}
	
	
	//スクロール
	private void scroll(int muki){
		// muki 0, from left(), moves the slots by the mk[0]=+1 sign and advances select by +1;
		// muki 1 uses -1. Each per-frame step is a total distance divided by scroll_frame, so the
		// move completes in scroll_frame frames.
		int[] mk = {1,-1};
		
		
		for(int a=0;a<icons.Length;a++){
			
			if(	muki == 0 && a == 0 ||
				muki == 1 && a == icons.Length-1
				){
				
				// The slot wrapping from one end of the ring to the other travels the whole row.
				// With bai 0.6, (int)(32*0.6)=19, so the distance is 108-(19-12)=101 pixels.
				icons[a][1] += (108 - (((int)(32f*bai))-12) )/scroll_frame * mk[muki];
				
			}else if(
				muki == 0 && a == 1 ||
				muki == 1 && a == icons.Length-2
				){
				
				int m = 0;
				
				if(muki == 0){
					m = 12/scroll_frame * mk[muki];
					
					// Integer division can give 0 when scroll_frame is large; forcing ±1 keeps the
					// slot moving.
					if(m == 0){
						m = mk[muki];
					}
					
				}else{
					m = ((int)( 32f - ((32f*bai)-19f) ))/scroll_frame * mk[muki];
					if(m == 0){
						m = mk[muki];
					}
				}
				
				icons[a][1] -= m;
				
				m = (32-(int)(32f*bai))/2/scroll_frame;
				if(m == 0){
					m = 1;
				}
				
				icons[a][2] += m;
				// The slot entering an end position shrinks toward scale bai and moves down by
				// half the size difference. The slot leaving an end below does the reverse.
				icons[a][3] -= (int)((1f-bai)*100)/scroll_frame;
				icons[a][4] -= (int)((1f-bai)*100)/scroll_frame;
			
				
			}else if(	
				muki == 0 && a == icons.Length-1 ||
				muki == 1 && a == 0 
				){
				
				int m = 12/scroll_frame * mk[muki];
				
				if(m == 0){
					m = mk[muki];
				}
				
				icons[a][1] -= m;
				
				
				
				m = (32-(int)(32f*bai))/2/scroll_frame;
				if(m == 0){
					m = 1;
				}
				
				icons[a][2] -= m;
				icons[a][3] += (int)((1f-bai)*100)/scroll_frame;
				icons[a][4] += (int)((1f-bai)*100)/scroll_frame;
				
			}else{
				
				icons[a][1] -= 32/scroll_frame * mk[muki];
				
			}
		}
		
		scroll_c++;
		
		// On the last frame, all offsets are zeroed and the ids are reassigned from the new
		// select. Rounding drift from the integer steps therefore never carries over to the next
		// scroll.
		if(scroll_c == scroll_frame){
			scroll_c = 0;
			on_left = false;
			on_right = false;
			
			select += mk[muki];
			
			if(select < 0){
				select = icons.Length-1;
			}else if(select >= icons.Length){
				select = 0;
			}
			
			for(int a=0;a<icons.Length;a++){
				for(int b=1;b<icons[0].Length;b++){
					icons[a][b] = 0;
				}
			}
			
			for(int a=0;a<icons.Length;a++){
				int n = select+a-2;
				
				if(n >= icons.Length){
					n -= icons.Length;
				}else if(n < 0){
					n = icons.Length + n;
				}
				
				icons[a][0] = menuID[n];
			}
			
			keyOff = false;
		}
		
	}
	
	
	//描画
	private void drawNormal(){
		
		int x;
		
		
		int ox = 40;
		int oy = 79;
		
		
		// Only slots 0 to 3 are iterated. The x==0 pass also draws slot 4, so both end slots are
		// drawn at scale bai and the middle three at full size.
		for(x=0;x<icons.Length-1;x++){
			
			if(x == 0){
				
				// Centres the shrunk icon vertically: (32-19.2)/2 truncates to 6.
				int dsx = (int)((32f-32f*bai)/2f);
				
				tDd.drawScaledImage(g,img[0],ox+32-12+icons[x][1],oy+dsx+icons[x][2],	0.6f+(icons[x][3]/100f),0.6f+(icons[x][4]/100f),32*icons[0][0],0,32,32);
				
				dsx = (int)((32f-32f*bai)/2f);
				
				tDd.drawScaledImage(g,img[0],ox+128-(((int)(32f*bai))-12)+icons[icons.Length-1][1],oy+dsx+icons[icons.Length-1][2],	0.6f+(icons[icons.Length-1][3]/100f),0.6f+(icons[icons.Length-1][4]/100f),32*icons[icons.Length-1][0],0,32,32);
				
			}else{
				tDd.drawScaledImage(g,img[0],ox+32*x+icons[x][1],oy+icons[x][2],	1+(icons[x][3]/100f),1+(icons[x][4]/100f),32*icons[x][0],0,32,32);
				
			}
			
		}
		
		
		
		//四角
		if(fc%10 < 5){
			x = 0;
		}else{
			x = 1;
		}
		tDd.drawImage(g,img[2],ox+64,oy,32*x,0,32,32);
		
		
		//ウインドウ
		tDd.drawImage(g,img[1],(240-img[1].getWidth())/2,64);
		
		
		//名前
		tDd.setColor(g,255,255,255);
		// Centres the name assuming 12 pixels per character; for example, 5 characters give
		// (240-60)/2 = 90.
		tDd.drawString(g,menuName[select],(240-(12*menuName[select].Length))/2,64+12);
		
	}
	
	
	//描画中身
	private void drawInOut(int mode){
		
		if(mode == 0){
			
			for(int a=0;a<icons.Length;a++){
				
				// Slide-in staggers slots by 3 counts each. Every slot moves 2 pixels per frame
				// from 0 to -6, and drawing uses ox 46, so it comes to rest at 40, the drawNormal
				// origin.
				if(inout_c >= a*3){
					
					if(icons[a][1] > -6){
						icons[a][1] -= 2;
					}else{
						if(a==icons.Length-1){
							inout_end = true;
						}
					}
					
				}
			}
			
			
			
		}else if(mode == 1){
			
			for(int a=0;a<icons.Length;a++){
				
				// Slide-out runs in reverse order from slot 4. Each slot moves right until its
				// offset reaches 6 and is no longer drawn, and the flag is raised when slot 0
				// finishes.
				if(inout_c >= (icons.Length-1-a)*3){
					
					if(icons[a][1] < 6){
						icons[a][1] += 2;
					}else{
						if(a==0){
							inout_end = true;
						}
					}
					
				}
			}
			
		}
		
		
		
		
		int x;
		
		
		int ox = 0;
		if(mode == 0){
			ox = 46;
		}else if(mode == 1){
			ox = 40;
		}
		
		
		int oy = 79;
		
		
		for(x=0;x<icons.Length;x++){
			
			
			if(mode == 0 && inout_c >= x*3){
				tDd.drawImage(g,img[0],ox+32*x+icons[x][1],oy,32*icons[x][0],0,32,32);
				
			}else if(mode == 1 && icons[x][1] < 6){
				tDd.drawImage(g,img[0],ox+32*x+icons[x][1],oy,32*icons[x][0],0,32,32);
				
			}
		}
		
		
		
		inout_c += Etc.getFrameIncrement();
	}
	
	//終わり?
	private bool drawInOutEnd(){
		
		if(inout_end){
			inout_end = false;
			
			// Clears the x offsets and the counter so the next slide or the normal layout starts
			// from zero.
			for(int a=0;a<icons.Length;a++){
				icons[a][1] = 0;
			}
			
			inout_c = 0;
			
			
			return true;
		}
		
		return false;
	}
	
	
	
}
