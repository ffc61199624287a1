/// <summary>
/// Base canvas that owns the shared key state, sound, graphics and volume overlay, and routes key
/// events. A press records the key, a release clears it, and the AST key raises the volume and
/// shows the overlay.
/// </summary>
public class commonCanvas {

	public static Keys keys=new Keys();
	public static int EVENT_TYPE_DOWN=1;
	public static int EVENT_TYPE_UP=2;
    public static Frame frame;


    //---------------------------------------------
	//------------------------------------
	public        GameData    gd;
	public static commonVolumeDraw  cVD;
	// 音源＆ソフトウェア
	public static EvteDor.MySound so=new EvteDor.MySound();
	// もろもろ
	public  Graphics g=new Graphics();

	public tips_Doja5_draw tDd=new tips_Doja5_draw();
	public tips_CLDC1_work tCw=new tips_CLDC1_work();
    public Sene              sn=new Sene();
    public Frame f=new Frame();


	// キー関連
	private int key=-222;


	//----------------------------

	public commonCanvas(){
        frame=f;
		gd=new GameData(so);
		// cVD is static and assigned here, so key_AST() needs a commonCanvas to have been
		// constructed first.
		cVD=new commonVolumeDraw(g,so);
	}

	//-------  key処理  ---------

	public static void processEvent(int type,int param_display)
	{
		if(type==EVENT_TYPE_DOWN){
			keys.input(param_display);
			keys.input2(param_display);
		}else if(type==EVENT_TYPE_UP){
			keys.reset();
			keys.reset2();
		}

		if(keys.AST()){
			key_AST();

		}else if(keys.POU()){
			key_POUND();
		}
	}

	public static void key_AST(){
		so.volumeUp();
		cVD.on();
	}
	public static void key_POUND()
	{
	}


	public void paint(Graphics g){


	}


}
