/*
 * Represents one object placed on the dungeon map: a pickup item, a staircase or an orb, chosen by
 * type. Each is drawn as a single 32x32 cell of its sprite sheet. One of the make methods fills in
 * the content and sheet, setIndex then setPos record the object in the dungeon's itemMap grid, and
 * draw renders it at screen coordinates each frame.
 */
using EvteDor;


public class MapItem{
	
	/**
		********************　宣言　********************
	*/
	
	Graphics g;
	GameData gd;
	Dangeon d;
	Library l;
	tips_Doja5_draw tDd = new tips_Doja5_draw();
	tips_Doja3_work tDw = new tips_Doja3_work();
	tips_CLDC1_work tCw = new tips_CLDC1_work();
	tips_CLDC1_240 tC2 = new tips_CLDC1_240();
	
	Image img;
	
	//種類
	public int type;
	/// <summary>
	/// T_ITEM is never assigned, so it stays 0, and neither makeItem sets type; an object built by
	/// makeItem therefore draws as an item.
	/// </summary>
	public static int T_ITEM;
	public static int T_STEPS = 1;
	public static int T_ORB = 2;
	
	int index;
	
	public int mapX;
	public int mapY;
	
	public Item item;
	int img_index;
	
	public int stepsLv;
	public int orbLv;
	public bool orbOn;
	
	/********************　宣言　終了　********************/
	
	
	public MapItem(Graphics g, GameData gd, Dangeon d){
		this.g = g;
		this.gd = gd;
		this.d = d;
		this.l = gd.l;
	}
	
	
	//描画
	public void draw(int x,int y){
		
		if(type == T_ITEM){
			tDd.drawImage(g,img,x,y,32*img_index,0,32,32);
			
		}else if(type == T_STEPS){
			tDd.drawImage(g,img,x,y,32*stepsLv,0,32,32);
			
		}else if(type == T_ORB){
			int a = 0;
			if(orbOn){
				a = 1;
			}
			// The column is orbLv-1, so orb levels start at 1; row 1 of the sheet holds the lit
			// cell that shows once setOrb has run.
			tDd.drawImage(g,img,x,y,32*(orbLv-1),a*32,32,32);
		}
		
	}
	
	
	//リストからアイテム作成
	public void makeItem(Item[] list,Image img){
		this.img = img;
		
		// Makes up to 30 random picks. A pick for which l.getItem(list[b],10) returns
		// Item.G_ALCHEMY is kept only if tCw.kakuritu(10) also passes. If no pick is kept and item
		// is still null, an item with id 1 is created instead.
		for(int a=0;a<30;a++){
			int b = tCw.random(list.Length);
			
			if(l.getItem(list[b],10) != Item.G_ALCHEMY || tCw.kakuritu(10)){
				item = list[b];
				break;
			}
		}
		
		if(item == null){
			item = new Item(gd,1,1);
		}
		
		setImgIndex();
	}
	
	
	//IDからアイテム作成
	public void makeItem(int idd,Image img){
		this.img = img;
		
		item = new Item(gd,idd,1);
		
		int f = l.getItem(item,5);
		
		// Below the current floor, the level is the gap between the two getItemLvF values; a gap
		// of exactly 0, such as two floors with equal values, is raised to 1 on the next check.
		if(f < gd.dangeonF){
			item.lv = gd.getItemLvF(gd.dangeonF) - gd.getItemLvF(f);
		}
		
		if(item.lv == 0){
			item.lv = 1;
		}
		
		setImgIndex();
	}
	
	
	//画像番号
	private void setImgIndex(){
		
		if(item.group == Item.G_EQUIP){
			img_index = item.group2;
			
		}else if(item.group == Item.G_ITEM){
			
			// Only group2 values 0, 1 and 6 map to a cell; any other value leaves img_index
			// unchanged.
			if(item.group2 == 0){
				img_index = 4;
			}else if(item.group2 == 1){
				img_index = 5;
			}else if(item.group2 == 6){
				img_index = 6;
			}
			
		}else if(item.group == Item.G_ALCHEMY){
			img_index = 7;
		}
		
	}
	
	
	//階段作成
	public void makeSteps(Image img,int lv){
		this.img = img;
		type = T_STEPS;
		stepsLv = lv;
	}
	
	//オーブ作成
	public void makeOrb(Image img,int lv,int slv){
		this.img = img;
		type = T_ORB;
		orbLv = lv;
		stepsLv = slv;
	}
	
	
	public void unLock(){
		// Steps are drawn with column stepsLv, so unlocking switches the sprite to cell 0.
		stepsLv = 0;
	}
	
	public void setOrb(){
		orbOn = true;
	}
	
	
	//位置
	public void setPos(int[] x){
		mapX = x[0];
		mapY = x[1];
		
		// The grid stores index, so setIndex must run before setPos, or the cell gets the default
		// 0.
		d.itemMap[x[0]][x[1]] = index;
	}
	
	public void setPos(int x,int y){
		int[] p = {x,y};
		setPos(p);
	}
	
	public void setIndex(int x){
		index = x;
	}
	
}
