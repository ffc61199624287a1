/// <summary>
/// Holds the current and requested scene numbers, plus two bottom-right volume overlays. isChange()
/// reports whether nextSene differs from scene; the caller copies nextSene into scene once it has
/// switched. commonVolumeDraw shows a frame, a gauge and a blinking icon for 51 draw() calls after
/// on(), triggering a fade-in at count 0 and a fade-out at 45. commonVolumeDraw2 does the same
/// without fades.
/// </summary>
public class commonSene {
	// scene:現在のシーン、nextSene:次のシーン

	public int TITLE     = 0;
	public int EXPLAIN   = 1;
	public int MAIN      = 2;
	public int END       = 999;

	public int NONE      =-1;
	public int scene     =-1;		// 現在のシーン　
	/// <summary>
	/// Defaults to 0, which equals TITLE, so a new instance reports a change until scene is
	/// updated.
	/// </summary>
	public int nextSene;		// 次のシーン

	public commonSene(){//----
	}

	public bool isChange(){
		// シーンが変わったかどうか

		if(scene != nextSene){return true;}

		return false;
	}
}

//------------------------------------------------------
public class commonVolumeDraw {
	private Image img;
	private Graphics g;
	private EvteDor.MySound so;
	public bool action;
	public int draw_count;
	public int draw_a;
	public static int displayW = 240;
	public static int displayH = 240;
	// 画面の右下に表示
	public int posX = displayW - 45 - 3;
	/// <summary>
	/// With a 240-pixel display these come to (192, 223).
	/// </summary>
	public int posY = displayH - 14 - 3;
	private tips_Doja5_draw tDd = new tips_Doja5_draw();

	public commonVolumeDraw(Graphics gr, EvteDor.MySound so){
		g=gr;
		this.so=so;
		img=tDd.load_image("sys_volume.gif");
	}

	public void draw(){
		if(action){
			if(draw_count==0){
				tDd.feedIn_run=true;
			}
			if(draw_count==45){
				tDd.feedOut_run=true;
			}
			tDd.feedIn(img);
			tDd.feedOut(img);
			// 枠
			tDd.drawImage(g, img, posX, posY, 0, 0, 45, 14);
			// 音量ゲージ
			int level=so.volumeAll/(100/so.volumeStep);
			tDd.drawImage(g, img, posX, posY, 0, 14, 14+6*level, 14);
			// 点滅アイコン
			int blink=0;
			if(draw_count%6<3 && draw_count<20){
				blink=1;
			}
			tDd.drawImage(g, img, posX, posY, 12*blink, 28, 12, 14);
			draw_count++;
			if(draw_count>50){
				draw_count=0;
				action=false;
				draw_a=0;
			}
		}
	}

	public void on(){
		action=true;
		// Re-triggering while the overlay is showing restarts at 1, which skips the fade-in
		// trigger that only fires at count 0.
		if(draw_count>0){
			draw_count=1;
		}else{
			draw_count=0;
		}
	}
}

//------------------------------------------------------
public class commonVolumeDraw2 {
	private Image img;
	private Graphics g;
	private EvteDor.MySound so;
	public bool action;
	public int draw_count;
	public static int displayW = 240;
	public static int displayH = 240;
	// 画面の右下に表示
	public int posX = displayW - 45 - 3;
	public int posY = displayH - 14 - 3;
	private tips_Doja3_draw tDd = new tips_Doja3_draw();

	public commonVolumeDraw2(Graphics gr, EvteDor.MySound so){
		g=gr;
		this.so=so;
		img=tDd.load_image("sys_volume.gif");
	}

	public void draw(){
		if(action){
			// 枠
			tDd.drawImage(g, img, posX, posY, 0, 0, 45, 14);
			// 音量ゲージ
			int level=so.volumeAll/(100/so.volumeStep);
			tDd.drawImage(g, img, posX, posY, 0, 14, 14+6*level, 14);
			// 点滅アイコン
			int blink=0;
			if(draw_count%6<3 && draw_count<20){
				blink=1;
			}
			tDd.drawImage(g, img, posX, posY, 12*blink, 28, 12, 14);
			draw_count++;
			if(draw_count>50){
				draw_count=0;
				action=false;
			}
		}
	}

	public void on(){
		action=true;
		draw_count=0;
	}
}
