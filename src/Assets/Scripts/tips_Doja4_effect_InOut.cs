/// <summary>
/// Draws a fade one step per call by filling a rectangle whose alpha moves by speed: feedIn lowers
/// it from 255 and feedOut raises it from 0. Each returns true while running and false when
/// finished, after resetting its alpha so the next fade starts fresh. The one-argument forms fill
/// 240 by 240 in black at 30 times the frame increment; with increment 1, alpha goes 255, 225 … 15,
/// -15, so the ninth call returns false.
/// </summary>
public class tips_Doja4_effect_InOut : tips_Doja3_effect_InOut {

	public int feedOut_a;
	private tips_Doja4_draw tDd = new tips_Doja4_draw();
	public int feedIn_a = 255;

	public tips_Doja4_effect_InOut() {}

	public bool feedIn(Graphics g, int r, int gg, int b, int w, int h, int speed) {
		tDd.setColor(g,r,gg,b,feedIn_a);
		tDd.fillRect(g, 0, 0, w, h);
		feedIn_a -= speed;
		if(feedIn_a < 0) {
			feedIn_a = 255;
			return false;
		}
		return true;
	}

	public bool feedIn(Graphics g) {
		return feedIn(g,0,0,0,240,240,30*Etc.getFrameIncrement());
	}

	public bool feedOut(Graphics g, int r, int gg, int b, int w, int h, int speed) {
		tDd.setColor(g,r,gg,b,feedOut_a);
		tDd.fillRect(g, 0, 0, w, h);
		feedOut_a += speed;
		if(feedOut_a > 255) {
			feedOut_a = 0;
			return false;
		}
		return true;
	}

	public bool feedOut(Graphics g) {
		return feedOut(g,0,0,0,240,240,30*Etc.getFrameIncrement());
	}

}
