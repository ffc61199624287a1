/// <summary>
/// commonMain only stores the shared graphics, keys, scene holder, volume overlay, game data, sound
/// and frame for each scene. tempMain is a title screen that runs a single exe() pass from its
/// constructor. tempQVGA3_Canvas drives the game: exe() loads the sound effects and requests TITLE,
/// and gamesene() builds a new scene object whenever the requested scene changes, then runs that
/// scene's exe(). stop() pauses gamesene() for every instance through a static flag.
/// </summary>
public class commonMain {
	// g:グラフィックス、k:キー、t:テキスト、scenes:各シーン、scene:シーン変更
	public Graphics g;
	public Frame    f;
	public Sene     sn;
	public Keys keys;
	public commonVolumeDraw cVD;
	public GameData gd;
    public EvteDor.MySound so;

	public tips_Doja5_draw tDd = new tips_Doja5_draw();
	public tips_Doja3_work   tDw=new tips_Doja3_work();
	public tips_CLDC1_work tCw=new tips_CLDC1_work();
	public tips_CLDC1_240 tC2=new tips_CLDC1_240();

	//========================

	public commonMain(Sene s,Graphics gr,Keys k,commonVolumeDraw cv,GameData gd,EvteDor.MySound so, Frame f)
	{//----
		sn=s;
		g=gr;
		keys=k;
		cVD=cv;
		this.gd=gd;
        this.so = so;
		this.f=f;
	}
}
public class tempMain:commonMain
{
	// g:グラフィックス、k:キー、t:テキスト、scenes:各シーン、scene:シーン変更
	//======================
	public tempMain(Sene s,Graphics gr,Keys k,commonVolumeDraw cv,GameData gd,EvteDor.MySound so, Frame f)
		:base(s, gr, k, cv, gd,so, f)
	{//----
		exe();
	}
	//======================

	public void exe()
	{
		// After the labels are set, SOFT1 requests END and SOFT2 requests EXPLAIN, resetting the
		// keys first. The scene changes only when gamesene() next reads nextSene.
		tDw.setSoftLabel(f,"終了", "説明");

		//---
		if(keys.SOFT1())
		{
			keys.reset();
            sn.nextSene=sn.END;
		}
        else if(keys.SOFT2())
		{
			keys.reset();
			sn.nextSene=sn.EXPLAIN;
		}
        tDd.setColor(g,50,50,50);
        tDd.fillRect(g,0,0,240,240);
        tDd.drawStringHuti(g,"ﾀｲﾄﾙ画面",50,50);

        tCw.sleepWait(0);
        cVD.draw();
        tDd.unlock(g);
	}
}
//------------------------------------------------------
public class tempQVGA3_Canvas : commonCanvas {
    int sys_display_W=240;
	int sys_display_H=240;

    commonMain cm;

	public void exe()
	{
		tDd.gSet(g,new Frame());

		string[] se_paths={	//	配列分の要素を用意
                "select.mld",
                "cancel.mld",
                "carsol.mld",
                "sell.mld",
                "damage.mld",
                "equip.mld",
                "get.mld",
                "lvup.mld",
                "recover.mld",
                "skillchange.mld",
                "steps.mld",
                "ab_icon1.mld",
                "ab_icon2.mld",
                "ab_icon3.mld",
                "ab_icon4.mld",
                "ab_result1.mld",
                "ab_result2.mld",
                "ab_special.mld",
                "ab_start.mld",
                "ag.mld"
                    };
        
        so.loadSe(se_paths);

		sn.nextSene=sn.TITLE;
		gamesene();
	}

	public void gamesene()
	{
        if (stop_on) {
            return;
        }

	  if(sn.isChange()){	//	シーン変更があったかどうか

          // sn.scene is read before it is overwritten below, so the data reset runs when leaving
          // TITLE, not when entering it. On the first call scene is -1, so nothing is reset.
          if (sn.scene == sn.TITLE) {
            // New game: a fresh GameData, an item option set built on the Unity GameData component
            // found by name, fresh ranking data, and a medal count clamped to at least 0.
            if (gd.hajimekara) {
                gd = new GameData(so);
                My.GameData gameData =
                UnityEngine.GameObject.Find("GameData").GetComponent<My.GameData>();
                ItemOptionData.makeDataSet(gd, gameData.sd);
                gameData.sd.rankSendData = new RankingSendData();
                gameData.sd.rankSendData.afterNew();
                gd.medal = new MyMedal().getNum();
                if (gd.medal < 0) {
                    gd.medal = 0;
                }
            }
            // Checked independently of hajimekara: if both flags are set, this loaded GameData
            // replaces the one just built. Item options are rebuilt only when the first saved slot
            // is null.
            if (gd.tudukikara) {
                gd = new GameData(so);
                gd.load();
                My.GameData gameData =
                UnityEngine.GameObject.Find("GameData").GetComponent<My.GameData>();
                if (gameData.sd.itemoption[0] == null) {
                    ItemOptionData.makeDataSet(gd, gameData.sd);
                }

                gameData.sd.rankSendData.afterLoad();

            }
          }

		// EXPLAIN creates no object, so cm keeps the previous scene. END saves and quits without
		// running any scene.
		sn.scene=sn.nextSene;
		if(sn.nextSene==sn.TITLE){
			cm=new Title(sn,g,keys,cVD,gd,so,f);
		}else if(sn.nextSene==sn.EXPLAIN){
		}else if(sn.nextSene==Sene.HOME){
			cm=new EvteDor.Home(sn,g,keys,cVD,gd,so,f);
		}else if(sn.nextSene==Sene.DANGEON){
			cm=new Dangeon(sn,g,keys,cVD,gd,so,f);
		}else if(sn.nextSene==Sene.STORY){
			cm=new Story(sn,g,keys,cVD,gd,so,f);
		}else if(sn.nextSene==sn.END){
			gd.saveSysData();
			UnityEngine.Application.Quit();
		    return;
		}
	  }

	// Dispatch uses the same nextSene as above and casts cm to that scene's type, so cm must have
	// been built for the current scene.
	if(cm==null){return;}
	if(sn.nextSene==sn.TITLE){

	    ((Title)cm).exe();
	}else if(sn.nextSene==sn.EXPLAIN){
	}else if(sn.nextSene==Sene.HOME){
        ((EvteDor.Home)cm).exe();
	}else if(sn.nextSene==Sene.DANGEON){
        ((Dangeon)cm).exe();
	}else if(sn.nextSene==Sene.STORY){
        ((Story)cm).exe();
	}else if(sn.nextSene==sn.END){
	gd.saveSysData();
	UnityEngine.Application.Quit();
	}


        tCw.sleepWait(0);
	}
    /// <summary>
    /// Static, so stop(true) halts gamesene() for all canvases until stop(false) is called.
    /// </summary>
    private static bool stop_on = false;
    public static void stop(bool b)
    {
        stop_on = b;
    }
}
