// 描画クラスです（アルファ付きの色と塗りつぶし）
public class tips_Doja4_draw:tips_Doja35_draw {
	public tips_Doja4_draw() {}

	// 色指定（アルファ値は0～255）
	public void setColor(Graphics g, int r, int gg, int b, int a) {
		// This overload takes an int alpha; tips_Doja5_draw adds one that takes a float alpha from
		// 0 to 1.
		g.setColor(r, gg, b, a);
	}

	public void fillRect(Graphics g, int x, int y, int w, int h) {
		g.fillRect(x, y, w, h);
	}
}
