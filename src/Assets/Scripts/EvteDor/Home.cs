/*
 * Runs the home screen. Each exe call does one of three things. If a submenu is open, only that
 * submenu runs. Otherwise the call runs one-shot checks that queue messages or switch scene, then
 * reads keys to move a wrapping cursor over twelve entries. Finally it draws the backdrop, the
 * menu, the status bars, a speech bubble for a randomly chosen recorded enemy, and a banner that
 * shows queued messages one at a time. Messages travel through the static queue info_v, which any
 * code can fill through info(). HomeBack draws the layered backdrop using sprite-strip animations
 * and time-driven cloud and smoke lists.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using My;
using UnityEngine.EventSystems;

namespace EvteDor{
public class Home : commonMain{
	/// <summary>
	/// Set by every constructor through debug_init. The static debug helpers dereference it, so
	/// they need a Home to have been constructed first.
	/// </summary>
	private static GameData debug_gd;
	private My.GameData mgd;
	private MyWork w;

	private Library	l;
	private Keys k;
	private int fc;
	private Image[] img;
	private Image[] img_num;

	private HomeBack hback;

	private RokuBox rokubox;

	/// <summary>
	/// Static and shared. While true, exe skips all key handling: opening submenus, leaving to the
	/// title and closing messages. Drawing still happens.
	/// </summary>
	private static bool homekeyoff;

	/// <summary>
	/// The index of an entry is the select value that exe's if-chains use to build and cast the
	/// submenu, so this order must stay in step with those chains and with menuh.
	/// </summary>
	private string[] menu = {"錬金",				// 0
			"調達",
			"ダンジョン",
			"道具",
			"ガチャペンゾ",
			"図鑑",
			"メダル屋",
			"交換屋",
			"暗号屋",
			"ネットランキング",
			"コンフィグ",
			"説明"};						// 11
	/// <summary>
	/// The help line drawn in the bottom bar for the current select; it uses the same indexes as
	/// menu. On phones the constructor replaces entry 8.
	/// </summary>
	private string[] menuh = {"道具を使って錬金する",	// 0
			"錬金に必要な道具を集めるのに便利",
			"いざダンジョンへ！",
			"鞄と倉庫の道具を確認する",
			"貴重な道具が出てくるガチャガチャ",
			"コンプリートを目指そう",
			"有料！注意！",
			"メダルとレアなものを交換できる",
			"暗号とレアなものを交換できる",
			"毎日一回順位報酬をもらえる",
			"各種設定",
			"ゲームのマニュアル"};

	/// <summary>
	/// Stays false until the first exe frame that is not a gameover frame; auto-selling then runs
	/// once per Home instance.
	/// </summary>
	private bool autosell_ok;
	private int select;

	/// <summary>
	/// Enemy speech bubble state. tubu holds its text lines, mesP is the page shown (three lines
	/// per page), mesC counts frames on that page, and mesA indexes the sprite frame table.
	/// </summary>
	private bool on_tubu;
	private int  mesP;
	private int  mesC;
	private int  mesA;
	private Vector  tubu;
	private Image   enemy;

	/// <summary>
	/// Holds the open submenu. Its concrete type must match select, because exe casts it according
	/// to select.
	/// </summary>
	private HomeSubBase homesub;
	private bool homesub_on;

	/// <summary>
	/// Message banner state. info_c counts frames since the banner opened and drives its opening
	/// height. info_key marks a confirm press that should advance to the next message. info_y is
	/// the bobbing offset of the icon.
	/// </summary>
	private bool on_info;
	private int  info_c;
	private bool info_key;
	private string info_mes = string.Empty;
	private int info_y;

	/// <summary>
	/// Besides loading assets and building the backdrop, this calls recover and recoverSp with
	/// 9999, raises ac to 99 when it is below 100 (ac 5 becomes 99, ac 100 is left alone), saves,
	/// and starts the home BGM.
	/// </summary>
	public Home(Sene s,Graphics gr,Keys k,commonVolumeDraw cv,GameData gd,MySound so,Frame f) : base(s, gr, k, cv, gd, so, f){
		this.l=gd.l;
		this.k=k;
		mgd = GameObject.Find("GameData").GetComponent<My.GameData>();
		w=new MyWork();
		int n=0;
		tDw.setSoftLabel(f, "","ﾀｲﾄﾙ");

		// Index 0 is empty, so img[0] stays null. exe uses the other indexes directly: 1 and 6 are
		// the bar icons, 2 the bubble, 3 the menu panel, 4 the cursor, 5 the money panel, 7 the
		// score icon and 8 the message icon.
		String[] nm={"",
					 "home/home_f",
					 "home/home_hukidashi",
					 "home/home_menu",
					 "home/home_menu_select",
					 "home/home_money",
					 "home/home_q",
			"dangeon/in_scoreP",
			"dangeon/mes_icon"};
		img=new Image[nm.Length];
		for(n=0;n<img.Length;n++){
			if(nm[n].Length>0){
				img[n]=tDd.load_image("img/"+ (nm[n])+".gif");
			}
		}
		String[] nm_num={"dangeon/num6x10"};
		img_num=new Image[nm_num.Length];
		for(n=0;n<img_num.Length;n++){
			if(nm_num[n].Length>0){
				img_num[n]=tDd.load_image("img/"+ (nm_num[n])+".gif");
			}
		}

		int ct=0;
		on_tubu=false;
		enemy=null;
		String item_s="";
		mesP=0;
		mesC=0;
		mesA=0;
		tubu=new Vector();
		// The bubble is enabled only when bookEnemyC[0] or bookEnemyC[2] is positive. One id is
		// then picked at random among bookEnemy rows whose flag [1] is positive.
		if(gd.bookEnemyC[0]>0 || gd.bookEnemyC[2]>0){
			Vector ved= new Vector();
			for(n=0;n<gd.bookEnemy.Length;n++){
				if(gd.bookEnemy[n][1]>0){
					ved.addElement(new Integer(gd.bookEnemy[n][0]));
				}
			}
			Integer g3=(Integer)ved.elementAt(tCw.random(ved.size()));
			ct=g3.intValue();
			on_tubu=true;
		}
		if(on_tubu){
			enemy=tDd.load_image("img/dangeon/c"+l.getEnemy(ct,24)+".gif");
			item_s=l.getEnemyS(ct,28).Trim();
			// The enemy's text field 28 is split with width argument 8 and then adjusted; each
			// resulting piece becomes one bubble line.
			String[] s2=MyWork.splitNum(item_s,8);
			s2=MyWork.splitNumAdjustment(s2);
			foreach (String st in s2) {
				tubu.addElement(st);
			}
		}

		hback = new HomeBack(new MyWork(), g, tDd, gd);

		// Created only on phone or editor with rokudata_on set. exe can also create it later,
		// while the config submenu is running.
		if(MyWork.isPhoneOrEditor() && mgd.sd.rokudata_on){
			rokubox = new RokuBox(w, mgd, gd, tDd, g, keys, so);
		}

		// Only the help text changes here; selecting entry 8 still opens the shop when the
		// language is Japanese.
		if(MyWork.isPhone()){
			menuh[8] = "スマホ版では使えません(>_<;)";
		}

		select=0;
		gd.p.recover(9999);
		gd.p.recoverSp(9999);
		if(gd.p.ac < 100){
			gd.p.ac = 99;
		}

		gd.save();

		so.bgm("home.mld");

		debug_init();
	}

	private void debug_init() {
		debug_gd = gd;
	}

	public static void debug_addMedal(int x) {
		debug_gd.addMedal(x);
	}
	/// <summary>
	/// Adds fixed item ids: three with count 99, then seven separate 153 items and nine separate
	/// 164 items with count 1.
	/// </summary>
	public static void debug_addMaxEquipItem(){
		GameData gd = debug_gd;
		gd.addItem(new Item(gd, 862, 99));
		gd.addItem(new Item(gd, 962, 99));
		gd.addItem(new Item(gd, 1027, 99));
		gd.addItem(new Item(gd, 153, 1));
		gd.addItem(new Item(gd, 153, 1));
		gd.addItem(new Item(gd, 153, 1));
		gd.addItem(new Item(gd, 153, 1));
		gd.addItem(new Item(gd, 153, 1));
		gd.addItem(new Item(gd, 153, 1));
		gd.addItem(new Item(gd, 153, 1));
		gd.addItem(new Item(gd, 164, 1));
		gd.addItem(new Item(gd, 164, 1));
		gd.addItem(new Item(gd, 164, 1));
		gd.addItem(new Item(gd, 164, 1));
		gd.addItem(new Item(gd, 164, 1));
		gd.addItem(new Item(gd, 164, 1));
		gd.addItem(new Item(gd, 164, 1));
		gd.addItem(new Item(gd, 164, 1));
		gd.addItem(new Item(gd, 164, 1));
	}
	public static void debug_unlockAllF(){
		GameData gd = debug_gd;
		gd.fMax = 200;
		gd.fMax2 = 300;
	}
	/// <summary>
	/// Sets flag [1] to 1 on every enemy, item and alchemy book entry.
	/// </summary>
	public static void debug_unlockAllBooks(){
		GameData gd = debug_gd;
		for(int i=0;i<gd.bookEnemy.GetLength(0);i++){
			gd.bookEnemy[i][1]=1;
		}
		foreach (int[] b in gd.bookItem) {
			b [1] = 1;
		}
		foreach (int[] b in gd.bookAlchemy) {
			b [1] = 1;
		}
	}

	public static void setHomeKeyOff(bool b){
		homekeyoff = b;
	}

	/// <summary>
	/// Called once per frame. Steps run in this order: the open submenu, the first-visit story,
	/// gameover or auto-sell, notifications, the dungeon transition, keys, then drawing. Every
	/// early return skips drawing and the fc increment for that frame.
	/// </summary>
	public void exe(){
		int n,n2;
		String s="";
		// While a submenu is open, nothing else on the home screen runs. select cannot change
		// during this, so each cast matches the object created when the menu opened.
		if(homesub_on){
			if(select==0){
				HomeAl hom1=(HomeAl)homesub;
				hom1.exe();
				if(hom1.isEnd()){
					homesub_on=false;
				}
			}else if(select == 1){
				MenuSupply hom2=(MenuSupply)homesub;
				hom2.exe();
				if(hom2.isEnd()){
					homesub_on=false;
				}
			}else if(select==2){
				HomeDan hom3=(HomeDan)homesub;
				hom3.exe();
				if(hom3.isEnd()){
					homesub_on=false;
				}
			}else if(select==3){
				MenuItem hom4=(MenuItem)homesub;
				hom4.exe();
				if(hom4.isEnd()){
						gd.save();
						homesub_on=false;
				}
			}else if(select==4){
				HomeGatya hom5=(HomeGatya)homesub;
				hom5.exe();
				if(hom5.isEnd()){
					homesub_on=false;
				}
			}else if(select==5){
				MenuBook hom6=(MenuBook)homesub;
				hom6.exe();
				if(hom6.isEnd()){
					homesub_on=false;
				}
			}else if(select==6){
				// Entries 6 and 9 have no homesub; they wait on ob_outob. Unity's null comparison
				// becomes true once that UI object is destroyed, and key input is then turned back
				// on. If no UI was opened, the entry closes on the next frame.
				if(isOutObEnd()){
						homesub_on=false;
						InputKey.allOff(false);
				}
			}else if(select==7){
				HomeSwap hom8=(HomeSwap)homesub;
				hom8.exe();
				if(hom8.isEnd()){
					homesub_on=false;
					gd.save();
				}
			}else if(select==8){
				Angoya hom9=(Angoya)homesub;
				hom9.exe();
				if(hom9.isEnd()){
					homesub_on=false;
					gd.save();
				}
			}else if(select==9){
				if(isOutObEnd()){
						homesub_on=false;
						InputKey.allOff(false);
				}
			}else if(select==10){
				HomeConf hom11=(HomeConf)homesub;
				hom11.exe();
				if(hom11.isEnd()){
					homesub_on=false;
				}
					// This sits outside the isEnd check, so it runs on every frame of the config
					// menu. A RokuBox is created as soon as the setting turns on.
					if(MyWork.isPhoneOrEditor() && mgd.sd.rokudata_on && rokubox == null){
						rokubox = new RokuBox(w, mgd, gd, tDd, g, keys, so);
					}
			}else if(select==11){
				HomeHelp hom12=(HomeHelp)homesub;
				hom12.exe();
				if(hom12.isEnd()){
					homesub_on=false;
				}
			}
			if(!homesub_on){
				tDw.setSoftLabel(f, "","ﾀｲﾄﾙ");
			}
			return;
		}
		// The first time through, the story scene plays once before the home screen is usable.
		if(gd.storyComp_op==0){
			gd.storyComp_op=1;
			sn.nextSene = Sene.STORY;
			return;
		}

		// On a gameover frame the bag is emptied and auto-sell is skipped. Auto-sell then runs on
		// the next frame, because autosell_ok is still false.
		if(gd.gameover){
			gd.gameover=false;
			info("鞄の中身がすっからかんだ…。");
			gd.removeAllBag();
		}else if(!autosell_ok){
			autosell_ok=true;
			int sellgold=0;
			// Null bag slots are skipped. The sale values of items marked for auto-sell are summed
			// into one message.
			for(n=0;n<gd.item.Length;n++){
				if(gd.item[n]==null){
					continue;
				}
				if(ItemOptionData.isAutoSell(mgd.sd, gd.item[n].id)){
					sellgold+=MenuItem.sellBag(gd,l,gd.item[n]);
				}
			}
			if(sellgold>0){
				so.se(3);
				info(Localize.GetLocalize("自動売却！")+sellgold+Localize.GetLocalize("ゴールド入手！"));
			}
		}

		if(gd.alchemyUp>0){
			info(Localize.GetLocalize("錬金に使えるアイテム数が")+gd.alchemyUp+Localize.GetLocalize("になった！"));
			gd.alchemyUp=0;
		}
		// Only the first raised flag is handled per frame, because of the break; any others follow
		// on later frames. For n = 1 the message reports floor 200. be has three entries, matched
		// to n.
		for(n=0;n<gd.clearInfo.Length;n++){
			if(gd.clearInfo[n]){
				gd.clearInfo[n]=false;
				n2=((n+1)*100);
				info(""+n2+Localize.GetLocalize("層を攻略した！"));
				gd.addMedal(1);
				info("メダルを１枚入手！");
				String[] be={
					"シロセイハ",
					"シロキワマル",
					"シロアンノウン"
				};
					if(LanguageData.IsJapanese()){
						info("暗号を入手！「"+be[n]+"」");
					}
				break;
			}
		}

		if(gd.addDangeon200==1){
			gd.addDangeon200=2;
			info("101Fが出現した！！");
		}

		// A book counts as complete when counts [0]+[2] equal [1]+[3]. The Comp flag makes each
		// bonus one-shot. All-complete is checked after the three books, so it can fire on the
		// same frame as the last of them.
		if(gd.bookItemComp==0 && gd.bookItemC[0]+gd.bookItemC[2]==gd.bookItemC[1]+gd.bookItemC[3]){
			gd.bookItemComp=1;
			gd.saveSub2();
			n=500000;
			gd.addScore(n);
			info("道具図鑑をコンプリート！！");
			info(Localize.GetLocalize("スコア+")+n);
		}
		if(gd.bookEnemyComp==0 && gd.bookEnemyC[0]+gd.bookEnemyC[2]==gd.bookEnemyC[1]+gd.bookEnemyC[3]){
			gd.bookEnemyComp=1;
			gd.saveSub2();
			n=30000;
			gd.addScore(n);
			info("魔物図鑑をコンプリート！！");
			info(Localize.GetLocalize("スコア+")+n);
		}
		if(gd.bookAlchemyComp==0 && gd.bookAlchemyC[0]+gd.bookAlchemyC[2]==gd.bookAlchemyC[1]+gd.bookAlchemyC[3]){
			gd.bookAlchemyComp=1;
			gd.saveSub2();
			n=1000000;
			gd.addScore(n);
			info("錬金図鑑をコンプリート！！");
			info(Localize.GetLocalize("スコア+")+n);
		}
		if(gd.bookAllComp==0 && gd.bookItemComp==1 && gd.bookEnemyComp==1 && gd.bookAlchemyComp==1){
			gd.bookAllComp=1;
			gd.saveSub2();
			n=2000000;
			gd.addScore(n);
			info("全図鑑をコンプリート！！！");
			info(Localize.GetLocalize("スコア+")+n);
			if(LanguageData.IsJapanese()){
				info("暗号を入手！「シロノカミ」");
			}
		}

		// If the dungeon floor is 1, 101 or 201 and that floor's story has not been played, the
		// story runs first. For example, dangeonF 101 sets storyID 101 and marks storyComp_ops[1].
		// Otherwise the dungeon starts directly.
		if(gd.homeToDangeon){
			gd.homeToDangeon=false;
			bool b=false;
			int[]	dan={1,101,201};
			for(n=0;n<3;n++){
				if(gd.dangeonF==dan[n] && gd.storyComp_ops[n]==0){
					gd.storyID=100+n;
					gd.storyComp_ops[n]=1;
					gd.storyToDangeon=true;
					sn.nextSene = Sene.STORY;
					b=true;
					break;
				}
			}
			if(b){
				return;
			}
			sn.nextSene = Sene.DANGEON;
			return;
		}

		// Evaluated every frame: once fMax2 reaches 202 with addDangeon set, alchemyNum is kept at
		// 5 or more.
		if(gd.addDangeon==1){
			if(gd.fMax2>=202){
				if(gd.alchemyNum<5){
					gd.alchemyNum=5;
				}
			}
		}

		// RokuBox only gets key input while no message banner is shown.
		if(!on_info && isRokuOn()){
			rokubox.key();
		}

		if(!homekeyoff){
			if(!on_info){
				if(keys.SOFT2()){
					gd.save();
					keys.reset();
					sn.nextSene = sn.TITLE;
					return;
				}else if(keys.Select()){
					// homeメニュー
					so.se(0);
					homesub_on=true;
					if(select==0){
						homesub=new HomeAl(g,so,gd,k,cVD);
					}else if(select==1){
						homesub=new MenuSupply(g, so, gd, k);
					}else if(select==2){
						homesub=new HomeDan(g,so,gd,k,cVD);
					}else if(select==3){
						homesub=new MenuItem(g, so, gd, k,MenuItem.HOME);
					}else if(select==4){
						homesub=new HomeGatya(g,so,gd,k,cVD);
					}else if(select==5){
						homesub=new MenuBook(g,so,gd,k);
					}else if(select==6){
						// Outside phone or Windows editor, only a message is queued. homesub_on is
						// still true, so the select 6 branch closes on the next frame.
						if(MyWork.isPhone() || Application.platform == RuntimePlatform.WindowsEditor){
							InputKey.allOff(true);
							medalShop();
						}else{
							info("PCではメダル屋は利用できません。");
						}
					}else if(select==7){
						homesub=new HomeSwap(g,so,gd,k,cVD);
					}else if(select==8){
						if(LanguageData.IsJapanese()){
							homesub=new Angoya(g,so,gd,k,cVD);
						}else{
							homesub_on = false;
							info(Localize.GetLocalize("日本語以外では暗号屋を利用できません"));
						}
					}else if(select==9){
						InputKey.allOff(true);
						ranking();
					}else if(select==10){
						homesub=new HomeConf(g,so,gd,k,cVD);
					}else if(select==11){
						homesub=new HomeHelp(g,so,gd,k,cVD);
					}
					return;
				}
				// The cursor wraps: Up from 0 goes to 11, Down from 11 goes to 0.
				if(keys.Up()){
					so.se(2);
					select--;
					if(select<0){
						select=menu.Length-1;
					}
				}else if(keys.Down()){
					so.se(2);
					select++;
					if(select>=menu.Length){
						select=0;
					}
				}
			}else{
				// Confirming either advances to the next queued message or, when the queue is
				// empty, closes the banner.
				if(k.Select()){
					// homeメニュー
					so.se(0);
					info_key=true;
					if(info_v.size()==0){
						on_info=false;
					}
				}
			}
		}

		// The first-item and supply checks run every tenth frame, not every frame.
		if(fc%10==0){
			this.checkFirstItem();
			this.checkSupplyComp();
		}

		hback.draw();

		// The panel image holds two stacked halves drawn at the same spot: the lower half at 0.6
		// alpha as the backing, and the upper half opaque over it. Rows are 12 pixels apart,
		// matching the cursor offset.
		tDd.setAlpha(img[3],0.6f);
		tDd.drawImage(g,img[3],3,18,0,img[3].getHeight()/2,
					img[3].getWidth(),img[3].getHeight()/2);
		tDd.resetAlpha(img[3]);
		tDd.drawImage(g,img[3],3,18,0,0,
					img[3].getWidth(),img[3].getHeight()/2);
		tDd.drawImage(g,img[4],6,26+select*12);
		tDd.setColor(g,255,255,255);
		for(n=0;n<menu.Length;n++){
			tDd.drawString(g,menu[n],8,37+12*n);
		}

		tDd.setAlpha(img[5],0.6f);
		tDd.drawImage(g,img[5],167,192,0,img[5].getHeight()/2,
					img[5].getWidth(),img[5].getHeight()/2);
		tDd.resetAlpha(img[5]);
		tDd.drawImage(g,img[5],167,192,0,0,
					img[5].getWidth(),img[5].getHeight()/2);
		tDd.drawImageNumSpace(g,img_num[0],gd.gold,184,196,8);
		tDd.drawImageNumSpace(g,img_num[0],gd.medal,184,208,8);

		if(on_tubu){
			tDd.setAlpha(img[2],0.6f);
			tDd.drawImage(g,img[2],120,25);
			tDd.resetAlpha(img[2]);
			tDd.setColor(g,255,255,255);
			// Three lines are shown per page. After more than 160 frames the page advances and
			// wraps; for example, seven lines cycle through pages 0, 1 and 2.
			for(n=mesP*3;n<mesP*3+3;n++){
				if(n<tubu.size()){
					tDd.drawString(g,(String)tubu.elementAt(n),128,39+12*(n-mesP*3));
				}
			}
			mesC++;
			if(mesC>160){
				mesC=0;
				mesP++;
				if(mesP*3>=tubu.size()){
					mesP=0;
				}
			}

			n=0;
			// The table plays frames 0,1,2,1 as a ping-pong, advancing every 5 frames. The source
			// x is 32 times the frame number.
			int[] atb={0,1,2,1};
			if(fc%5==0){
				mesA++;
			}
			if(mesA==4){
				mesA=0;
			}
			if(enemy.alpha<1){
				tDd.resetAlpha(enemy);
			}
			tDd.drawImage(g,enemy,120+img[2].getWidth()/2-16,
						75,32*atb[mesA],0,32,32);
		}

		tDd.setColor(g,0,0,0,0.6f);
		tDd.fillRect(g,0,0,240,16);
		tDd.drawImage(g,img[1],2,4);
		tDd.setColor(g,255,255,255);
		// After 200 floors with addDangeon set, the depth shown comes from fMax2 instead.
		n=gd.fMax;
		if(gd.addDangeon==1 && gd.fMax==200){
			n=gd.fMax2;
		}
		tDd.drawString(g,Localize.GetLocalize("到達深度")+((n))+"F",12,13);
		tDd.drawImage(g,img[7],120,3);
		tDd.drawImageNumSpace(g,img_num[0],gd.score,132,3,8);

		tDd.setColor(g,0,0,0,0.6f);
		tDd.fillRect(g,0,224,240,16);
		tDd.drawImage(g,img[6],2,227);
		tDd.setColor(g,255,255,255);
		tDd.drawString(g,menuh[select],15,237);

		// When no banner is shown, the first queued message opens one. While a banner is shown, a
		// confirm press with messages pending swaps in the next one.
		if(!on_info){
			if(info_v.size()>0){
				on_info=true;
				info_c=0;
				info_mes=(String)info_v.elementAt(0);
				info_key=false;
				info_v.removeElementAt(0);
			}
		}else{
			if(info_key && info_v.size()>0){
				info_mes=(String)info_v.elementAt(0);
				info_key=false;
				info_v.removeElementAt(0);
			}
		}
		if(on_info){
			n=0;
			s="";
			// The banner opens over three frames at heights 0, 3 and 6, then shows the text at
			// height 13. The text is centred at 6 pixels per unit of tCw.length2; a length of 10
			// gives x = 90.
			if(info_c<3){
				n=3*info_c;
			}else{
				n=13;
				s=info_mes;
			}
			tDd.setColor(g,0,0,0,0.6f);
			tDd.fillRect(g,0,120-n/2,240,n+1);
			tDd.setColor(g,255,255,255);
			tDd.drawString(g,s,(240-6*tCw.length2(s))/2,126);

			// The icon bobs through offsets 0 to 3, stepping every 4 frames.
			if(fc%4==0){
				info_y++;
			}
			if(info_y>=4){
				info_y=0;
			}
			tDd.drawImage(g,img[8],240-img[8].getWidth()-2,126-img[8].getHeight()+info_y);

			info_c++;
		}

		if(isRokuOn()){
			rokubox.draw();
		}

		// These end-of-frame steps and the fc increment only run on frames that reach drawing.
		tCw.sleepWait(0);
		cVD.draw();
		tDd.unlock(g);
		fc++;
	}
	/// <summary>
	/// Static and shared, so any code can queue a message; it appears the next time a Home frame
	/// draws its banner.
	/// </summary>
	public static void info(String str){
		info_v.addElement(str);
	}

	/// <summary>
	/// For each item gd reports as newly obtained, this queues three messages and adds the item's
	/// field 7 to the score.
	/// </summary>
	public void checkFirstItem(){
		Item[] item2=gd.checkFirstItem();
		if(item2!=null){
			for(int n=0;n<item2.Length;n++){
				int point=l.getItem(item2[n],7);
				info(Localize.GetLocalize("初めて")+
					 l.getItemS(item2[n],1)+
					 Localize.GetLocalize("を入手！"));
				info("図鑑に記述した！");
				info(Localize.GetLocalize("スコア+")+point);
				gd.addScore(point);
			}
		}
	}
	/// <summary>
	/// Queues one message per item that gd reports as finished supplying; the score is not changed.
	/// </summary>
	public void checkSupplyComp(){
		Item[] item2=gd.checkSupplyComp();
		if(item2!=null){
			for(int n=0;n<item2.Length;n++){
				int point=l.getItem(item2[n],7);
				info(""+l.getItemS(item2[n],1)+Localize.GetLocalize("が調達完了！"));
			}
		}
	}

	GameObject ob_outob = null;
	private bool isRokuOn(){
		return rokubox != null && mgd.sd.rokudata_on;
	}
	bool isOutObEnd(){
		return ob_outob == null;
	}
	// アウトゲーム：メダル
	void medalShop(){
		// Instantiates the purchase prefab under Canvas and passes it the game data. The object is
		// kept in ob_outob so exe waits until it is destroyed.
		GameObject ob = MyWork.loadInstantiateUIStatic("Prefabs/MyPurchaseUI",
			GameObject.Find("Canvas").transform);
		MyPurchaseUI comp = ob.GetComponent<MyPurchaseUI>();
		comp.setGameData(gd);
		ob_outob = ob;
	}
	// アウトゲーム：ランキング
	void ranking(){
		// Works the same way as medalShop, with the ranking window placed 70 units lower.
		GameObject ob = MyWork.loadInstantiateUIStatic("Prefabs/Ranking",
			GameObject.Find("Canvas").transform, new Vector3(0, -70, 0));
		RankingWindow comp = ob.GetComponent<RankingWindow>();
		comp.setGameData(gd);
		ob_outob = ob;
	}

	private static Vector info_v = new Vector();
}
}
/// <summary>
/// Draws the home backdrop. The constructor loads images and places the animations; draw is called
/// once per frame and advances every animation by Time.deltaTime.
/// </summary>
class HomeBack {
	private MyWork w;
	private Graphics g;
	private tips_Doja5_draw tDd;
	private GameData gd;

	private Image img_base;
	private Image img_sky;
	private Image img_star;
	private Image img_bird;
	private Image img_glass;
	private Image img_smoke;
	private Image img_stripe;
	private Image[] img_cloud = new Image[3];
	private Color stripe = new Color(20/255f, 20/255f, 30/255f);

	private Anime[] anime_bird = new Anime[8];
	private Anime[] anime_glass = new Anime[3];

	private CloudSys clouds;
	private SmokeSys smokes;

	public HomeBack(MyWork w, Graphics g, tips_Doja5_draw tdd, GameData gd) {
		this.w = w;
		this.g = g;
		this.tDd = tdd;
		this.gd = gd;

		loadImage();

		// Values are x,y pairs, one pair per animation; bird 3, for example, sits at (160,70).
		int[] data_anime_bird = {115,115, 125,125, 105,125, 160,70, 170,80, 150,80, 225,98, 212,51};
		for (int i = 0; i < anime_bird.Length; i++) {
			anime_bird[i] = new Anime(img_bird, data_anime_bird[i*2], data_anime_bird[i*2+1]);
		}
		int[] data_anime_gralss = {125,204, 43,208, 104,210};
		for (int i = 0; i < anime_glass.Length; i++) {
			anime_glass[i] = new Anime(img_glass, data_anime_gralss[i*2], data_anime_gralss[i*2+1]);
		}

		clouds = new CloudSys(w, img_cloud);
		smokes = new SmokeSys(w, img_smoke);
	}
	/// <summary>
	/// The variant 2 sky, star and base images are used only when fMax is at least 50 and
	/// w.kakuritu(35) returns true; otherwise variant 1.
	/// </summary>
	private void loadImage(){
		int type = 1;
		if (gd.fMax >= 50 && w.kakuritu(35)) { type = 2; }
		this.img_base = tDd.load_image("img/home/home_base"+type+".png");
		this.img_sky = tDd.load_image("img/home/home_sky"+type+".png");
		this.img_star = tDd.load_image("img/home/home_star"+type+".png");
		this.img_bird = tDd.load_image("img/home/home_bird.png");
		this.img_glass = tDd.load_image("img/home/home_glass.png");
		this.img_smoke = tDd.load_image("img/home/home_smoke.png");
		for(int i = 0; i < img_cloud.Length; i++) {
			this.img_cloud[i] = tDd.load_image("img/home/home_cloud"+(i+1)+".png");
		}
	}
	/// <summary>
	/// Layers are drawn back to front, so clouds, birds and smoke appear behind the base image,
	/// with the glass sprites and the stripe overlay on top.
	/// </summary>
	public void draw(){
		tDd.drawImage(g, img_sky, 0, 0);
		tDd.drawImage(g, img_star, 0, 0);
		clouds.draw(g, tDd);
		for(int i = 0; i < anime_bird.Length; i++) {
			anime_bird[i].draw(g, tDd);
		}
		smokes.draw(g, tDd);
		tDd.drawImage(g, img_base, 0, 0);
		for(int i = 0; i < anime_glass.Length; i++) {
			anime_glass[i].draw(g, tDd);
		}

		PixelDraw.pixelDrawStripeAll(stripe, 1, 1);
	}

	/// <summary>
	/// The image is three equal frames side by side. The table cycles 1,0,1,2, advancing once 0.15
	/// s has accumulated; frame_c is reset to 0, so any leftover time is dropped.
	/// </summary>
	private class Anime {
		private Image img;
		private int[] table = {1,0,1,2};
		private int index = 0;
		private float framewait = 0.15f;
		private float frame_c;
		private int x;
		private int y;
		private int width, height;

		public Anime(Image img, int x, int y) {
			this.img = img;
			this.x = x;
			this.y = y;
			this.width = img.getWidth()/3;
			this.height = img.getHeight();
		}

		public void draw(Graphics g, tips_Doja5_draw tDd) {
			tDd.drawImage(g, img, x, y, width*table[index], 0, width, height);
			frame_c += Time.deltaTime;
			if (frame_c >= framewait) {
				frame_c = 0;
				index += 1;
				if (index >= table.Length) {
					index = 0;
				}
			}
		}
	}

	/// <summary>
	/// Runs three cloud lanes. Arrays indexed by lane give the image, base y, y spread, size, speed
	/// and their random ranges.
	/// </summary>
	private class CloudSys {
		private MyWork w;
		private Image[] imgs;

		private List<Cloud> list_cloud = new List<Cloud>();

		private int[] imgindex = {0,1,2};
		private int[] posY     = {125,92,40};
		private int[] range    = {15,40,60};
		private float[] size    = {1.0f,1.0f,1.0f};
		private float[] size_range 	= {0.3f,0.3f,0.3f};
		private float[] speed       = {7.0f,12.0f,20.0f};
		private float[] speed_range = {5.0f,5.0f,8.0f};

		/// <summary>
		/// time_y starts at 0, so every lane spawns on the first draw. The next spawn comes after a
		/// random range times 3; lane 0 waits 9 to 15 s.
		/// </summary>
		private float[] time_y       = new float[3];
		private float[] time_y_range = {3.0f,5.0f,2.0f,4.0f,1.0f,3.0f};

		public CloudSys(MyWork w, Image[] imgs) {
			this.w = w;
			this.imgs = imgs;
		}

		public void draw(Graphics g, tips_Doja5_draw tDd) {
			// After RemoveAt, i-- keeps the loop from skipping the element that shifted into slot
			// i.
			for(int i = 0; i < list_cloud.Count; i++) {
				list_cloud[i].draw(g, tDd);

				if (list_cloud[i].isDead() == true) {
					list_cloud.RemoveAt(i); i--;
				}
			}
			makeClouds();
		}
		private void makeClouds(){
			for (int y = 0; y < time_y.Length; y++) {
				time_y[y] -= Time.deltaTime;
				if (time_y[y] <= 0f) {
					time_y[y] = UnityEngine.Random.Range(time_y_range[y*2], time_y_range[y*2+1]) * 3f;
					makeCloud(y);
				}
			}
		}
		/// <summary>
		/// Randomises each value around the lane's base. For lane 1: y is 92 plus or minus 20,
		/// speed is 12 plus or minus 2.5, and size is 1.0 minus up to 0.3.
		/// </summary>
		private void makeCloud(int y) {
			Cloud cloud = new Cloud(imgs[imgindex[y]],
				(int)(posY[y] + addRange(range[y])),
				size[y] + addRangeMinus(size_range[y]),
				speed[y] + addRange(speed_range[y])
			);
			// zソート的
			for (int i = 0; i < list_cloud.Count; i++) {
				if (list_cloud[i].y < cloud.y) {
					list_cloud.Insert(i, cloud);
					break;
				} else {
					if (i == list_cloud.Count-1) {
						list_cloud.Add(cloud);
						break;
					}
				}
			}
			if (list_cloud.Count < 1) {
				list_cloud.Add(cloud);
			}
		}
		/// <summary>
		/// addRange spreads symmetrically by half the range each way; addRangeMinus only subtracts,
		/// by up to the full range.
		/// </summary>
		private float addRange(float range) {
			return UnityEngine.Random.Range(-range/2f, range/2f);
		}
		private float addRangeMinus(float range) {
			return UnityEngine.Random.Range(-range, 0);
		}

		private class Cloud {
			private Image img;
			private float x;
			public int y;
			private float size;
			private float speed;
			private bool dead;

			private int width, height;

			/// <summary>
			/// Starts at x 240, moves left by speed pixels per second, and is marked dead once x
			/// drops below -150.
			/// </summary>
			public Cloud(Image img, int y, float size, float speed) {
				this.img = img;
				this.x = 240;
				this.y = y;
				this.size = size;
				this.speed = speed;
				this.width = (int)(img.getWidth() * size);
				this.height = (int)(img.getHeight() * size);
			}

			public void draw(Graphics g, tips_Doja5_draw tDd) {
				tDd.drawImage(g, img, (int)x, y);
				x -= speed * Time.deltaTime;
				if (x < -150) {
					dead = true;
				}
			}
			public bool isDead() {
				return this.dead;
			}
		}
	}

	/// <summary>
	/// On every draw, a new smoke puff is added whenever w.kakuritu(5) returns true.
	/// </summary>
	private class SmokeSys {
		private MyWork w;
		private Image img;
		private List<Smoke> list_smoke = new List<Smoke>();

		public SmokeSys(MyWork w, Image img) {
			this.w = w;
			this.img = img;
		}

		public void draw(Graphics g, tips_Doja5_draw tDd) {
			for(int i = 0; i < list_smoke.Count; i++) {
				list_smoke[i].draw(g, tDd);

				if (list_smoke[i].isDead() == true) {
					list_smoke.RemoveAt(i); i--;
				}
			}
			makeSmoke();
		}
		private void makeSmoke(){
			if (!w.kakuritu(5)) { return; }
			Smoke smoke = new Smoke(img);
			list_smoke.Add(smoke);
		}

		private class Smoke {
			private Image img;
			private float x, y;
			private float speed;
			private float lifetime;
			private float width, height;
			private float scale = 1.0f;
			private float scale_time = 0.3f;
			private float scale_c;
			private float scale_range = 0.1f;
			private int dir = 1;
			private bool dead;

			/// <summary>
			/// Unity's int overload of Random.Range excludes the max. So x is 207 to 216, lifetime
			/// is 3, 4 or 5 seconds, and speed is 5 to 14.
			/// </summary>
			public Smoke(Image img) {
				this.img = img;

				float size = UnityEngine.Random.Range(0.3f, 1.25f);
				this.width = img.getWidth() * size;
				this.height = img.getHeight() * size;
				this.x = 212 + UnityEngine.Random.Range(-5, 5);
				this.y = 116;
				this.lifetime = UnityEngine.Random.Range(3, 6);
				this.speed = UnityEngine.Random.Range(5, 15);
			}

			/// <summary>
			/// In the last 0.5 s the puff fades with alpha lifetime/0.5; 0.25 s left gives 0.5. It
			/// dies when its time runs out or y goes above 70. Its scale swings between 0.7 and 0.9
			/// every 0.3 s; midway, at scale_c 0.15, it is 0.8.
			/// </summary>
			public void draw(Graphics g, tips_Doja5_draw tDd) {
				if (lifetime < 0.5f) {
					tDd.setAlpha(img, lifetime/0.5f);
				}
				tDd.drawScaledImageC(g, img, (int)x, (int)y, (int)(width*scale), (int)(height*scale));
				if (lifetime < 0.5f) {
					tDd.resetAlpha(img);
				}

				lifetime -= Time.deltaTime;
				if (lifetime <= 0f) {
					setDead();
				}

				y -= speed * Time.deltaTime;
				if (y < 70) {
					setDead();
				}

				if (this.dir == 1) {
					this.scale = scale_range*2*(scale_c/scale_time)+0.7f;
				} else {
					this.scale = scale_range*2*((scale_time-scale_c)/scale_time)+0.7f;
				}
				scale_c += Time.deltaTime;
				if (scale_c >= scale_time) {
					scale_c = 0;
					dir *= -1;
				}
			}

			private void setDead() {
				this.dead = true;
			}
			public bool isDead() {
				return this.dead;
			}
		}
	}
}
