/*
 * Shows the encyclopaedia hub with three categories: items, monsters and alchemy. Each category
 * has an icon, a completion figure and a label, and a bobbing cursor marks the one selected. exe
 * runs one frame: while a category sub-screen is open, it only forwards to that screen until it
 * reports isEnd, otherwise it handles keys and redraws. The parent calls exe until isEnd is true.
 */
using System;
using EvteDor;


public class MenuBook : HomeSubBase{
	
	/**
		********************　宣言　********************
	*/
	
	Graphics g;
	EvteDor.MySound s;
	GameData gd;
	Keys k;
	Library l;
	tips_Doja5_draw tDd = new tips_Doja5_draw();
	tips_Doja3_work tDw = new tips_Doja3_work();
	tips_CLDC1_work tCw = new tips_CLDC1_work();
	tips_CLDC1_240 tC2 = new tips_CLDC1_240();
	
	bool on = true;
	
	Image[] img;
	
	int fc;
	
	int select;
	int selectY;
	
	
	
	//サブホーム
	HomeSubBase homesub;
	bool homesub_on;
	
	/********************　宣言　終了　********************/
	
	public MenuBook(Graphics g,EvteDor.MySound s, GameData gd, Keys k){
		this.g = g;
		this.s = s;
		this.gd = gd;
		this.k = k;
		this.l = gd.l;
		
		
		// Index order matters to draw: 0 background, 1 three-cell icon strip, 2 title plate, 3
		// percent mark, 4 cursor, 5 digit sheet.
		string[] img_t = {
			"dangeon/menu/menu_window",
			"dangeon/menu/dic/menu_dic_icon",
			"dangeon/menu/dic/menu_dic_title",
			"dangeon/menu/dic/menu_dic_parcent",
			"select",
			"dangeon/num6x7"
		};
		img = new Image[img_t.Length];
		
		for(int a=0;a<img_t.Length;a++){
			img[a] = tDd.load_image("img/"+img_t[a]+".gif");
		}
		
		
		// Sets the back label while open; end switches it to the close label for the parent menu.
		tDw.setSoftLabel(commonCanvas.frame,"戻る","");
		
	}
	
	public void exe(){
		
		if(!on){
			return;
		}
		
		
		if(homesub_on){
			
			//アイテム
			if(select == 0){
				((MenuBookItem)homesub).exe();
				
				if(((MenuBookItem)homesub).isEnd()){
					homesub_on = false;
				}
				
			}
			
			
			//魔物図鑑
			if(select == 1){
				((MenuBookEnemy)homesub).exe();
				if(((MenuBookEnemy)homesub).isEnd()){
					homesub_on = false;
				}
			}
			
			//錬金
			if(select == 2){
				((MenuBookAlchemy)homesub).exe();
				if(((MenuBookAlchemy)homesub).isEnd()){
					homesub_on = false;
				}
			}
			
			return;
		}
		
		
		key();
		task();
		
		
		draw();
		
		
		fc++;
		
		tCw.sleepWait(0);
	}
	
	
	private void end(){
		tDw.setSoftLabel(commonCanvas.frame,"閉じる","");
		on = false;
		
	}
	
	//終了ならば
	public bool isEnd(){
		return !on;
	}
	
	
	
	/********************　キー　********************/
	private void key(){
		
		//戻る
		if(k.SOFT1() || k.num1()){
			end();
		}
		
		
		//選択
		if(k.Select()){
			s.se(0);
			
			
			//アイテム
			if(select == 0){
				// select is kept within 0..2 by the wrap below, so one of these three always
				// assigns homesub before homesub_on is set.
				homesub = new MenuBookItem(g,s,gd,k);
			}
			
			//魔物図鑑
			if(select == 1){
				homesub = new MenuBookEnemy(g,s,gd,k);
			}
			
			//錬金
			if(select == 2){
				homesub = new MenuBookAlchemy(g,s,gd,k);
			}
			
			
			
			homesub_on = true;
			
			
		
			
			
		//右
			
		}else if(k.Right()){
			s.se(2);
			
			
			select++;
			if(select >= 3){
				select = 0;
			}
		
		//左
		}else if(k.Left()){
			s.se(2);
			
			
			select--;
			if(select < 0){
				select = 2;
			}
			
		
		}
		
		
	}
	
	
	
	/********************　タスク　********************/
	private void task(){
		
		
		
	}
	
	
	
	//描画
	public void draw(){
		
		//背景
		
		tDd.drawImage(g,img[0],0,0);
		
		
		//タイトル
		tDd.setColor(g,255,255,255);
		tDd.drawString(g,"図鑑",(240-12*2)/2,5+12);
		
		
		//中身
		int x;
		for(x=0;x<3; x++){
			
			
			int xx = 70;
			
			// Spreads three 70-pixel columns across the 240-pixel width, so the centres are 50,
			// 120 and 190.
			int tx = (240-xx*3)/2 + xx/2 + x*xx;
			int ty = 60;
			
			//アイコン
			tDd.drawImage(g,img[1],tx-(img[1].getWidth()/3/2),ty,(img[1].getWidth()/3)*x,0,(img[1].getWidth()/3),img[1].getHeight());
			
			
			//率
			int rate = 0;
			
			
			//アイテム
			if(x == 0){
				
				// The rate is the sum of two percentages, each skipped when its denominator is 0
				// to avoid dividing by zero. For example, 5 of 20 and 3 of 10 give 25 + 30 = 55.
				if(gd.bookItemC[1] > 0){
					rate += gd.bookItemC[0] * 100 / gd.bookItemC[1];
				}
				
				if(gd.bookItemC[3] > 0){
					rate += gd.bookItemC[2] * 100 / gd.bookItemC[3];
				}
				
				
			}
			
			
			//魔物
			if(x == 1){
				
				if(gd.bookEnemyC[1] > 0){
					rate += gd.bookEnemyC[0] * 100 / gd.bookEnemyC[1];
				}
				
				if(gd.bookEnemyC[3] > 0){
					rate += gd.bookEnemyC[2] * 100 / gd.bookEnemyC[3];
				}
				
			}
			
			
			
			//錬金
			if(x == 2){
				
				if(gd.bookAlchemyC[1] > 0){
					rate += gd.bookAlchemyC[0] * 100 / gd.bookAlchemyC[1];
				}
				
				if(gd.bookAlchemyC[3] > 0){
					rate += gd.bookAlchemyC[2] * 100 / gd.bookAlchemyC[3];
				}
			}
			
			
			// The rate is drawn with three digit places, and the percent mark is placed 18 pixels
			// to the right.
			tDd.drawImageNumSpace(g,img[5],rate,tx-(12),ty+img[1].getHeight()+2,3);
			tDd.drawImage(g,img[3],tx-(12)+18,ty+img[1].getHeight()+2);
			
			
			
			//タイトル
			tDd.drawImage(g,img[2],tx-(img[2].getWidth()/2),ty+img[1].getHeight()+2+7+2);
			
			String[] title = {"道具","魔物","錬金"};
			
			tDd.setColor(g,255,255,255);
			tDd.drawString(g,title[x],tx-(title[x].Length*12/2),ty+img[1].getHeight()+2+7+2+12+2);
			
			
			
			//選択
			
			if(select == x){
				
				// The cursor offset steps once every 4 frames through 0, 1, 2, so it bobs over a
				// 12-frame cycle.
				if(fc%4 == 0){
					selectY++;
				}
				
				if(selectY >= 3){
					selectY = 0;
				}
				
				tDd.drawImage(g,img[4],tx-(img[4].getWidth()/2),ty-img[4].getHeight()-1+selectY);
				
			}
			
		}
		
		
		
		
		tDd.unlock(g);
	}
}
