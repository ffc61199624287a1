/// <summary>
/// Computes a falling-and-bouncing y coordinate one step per call, either for one shared object via
/// bound() or for up to boundsMax objects by id via bounds(). Each call advances a state machine (0
/// start, 1 falling at speed 2 per elapsed call, 2 rising, 3 stopped) and returns the new y. The
/// reset methods set state 0, so the next call starts again from y - w.
/// </summary>
public class tips_Effect_bound{
	public int bound_y;
	// y座標
	public int bound_sene;
	// シーン
	public int bound_speed;
	// スピード
	public int bound_time;
	// タイム (直接操作NG！)

	public int[] bounds_y = new int[boundsMax];
	public int[] bounds_sene = new int[boundsMax];
	public int[] bounds_speed = new int[boundsMax];
	// y軸方向に上下させる。
	// boundsにも対応
	public int[] bounds_time = new int[boundsMax];
	public static int boundsMax = 50;

	//=========================================================
    tips_Doja35_draw tDd=new tips_Doja35_draw();
    tips_CLDC1_work tCw=new tips_CLDC1_work();
//----------------------------------------------

    public int bounds (int y, int w, int id)
	// y:初期座標(ゴール)、w:移動量、id:識別番号
	{
		int fall=2;

		// begi 初期化
		if (bounds_sene [id] == 0) {
			bounds_time [id] = 0;
			bounds_speed [id] = 0;
			bounds_y [id] = y - w;
			bounds_sene [id] = 1;
		}
			// 下降中
		else if (bounds_sene [id] == 1) {
			// Example with y 100 and w 10: calls return 90, 92 and 96, then 100 on landing at
			// speed 6, after which the object rises back to 96 before falling again.
			bounds_speed [id] = fall * bounds_time [id];
			bounds_y [id] += bounds_speed [id];
			if (bounds_y [id] >= y) {
				bounds_time [id] = 0;
				bounds_y [id] = y;
				bounds_sene [id] = 2;
				if (bounds_speed [id] <= 0)
					bounds_sene [id] = 3;
			}
		}
			// 上昇中
		else if (bounds_sene [id] == 2) {
			bounds_speed [id] -= fall * bounds_time [id];
			bounds_y [id] -= bounds_speed [id];
			if (bounds_speed [id] <= 0) {
				bounds_speed [id] = 0;
				bounds_time [id] = 0;
				bounds_sene [id] = 1;
			}
		}
			// 終了後
		else if (bounds_sene [id] == 3) {
		}


		if (bounds_sene [id] != 3)
			bounds_time [id]++;

		return bounds_y [id];
	}
    // boundsを最初からやり直す
    public void boundsReset(int id)
    {
        // id must be below boundsMax (50).
        bounds_sene[id] = 0;
    }
		// y:初期座標(ゴール)、w:移動量
		public int bound (int y, int w)
		{
			int fall=2;

		// begi 初期化
		if (bound_sene == 0) {
			bound_time = 0;
			bound_speed = 0;
			bound_y = y - w;
			bound_sene = 1;
		}
			// 下降中
		else if (bound_sene == 1) {
			bound_speed = fall * bound_time;
			bound_y += bound_speed;
			if (bound_y >= y) {
				bound_time = 0;
				bound_y = y;
				bound_sene = 2;
				if (bound_speed <= 0)
					bound_sene = 3;
			}
		}
			// 上昇中
		else if (bound_sene == 2) {
			bound_speed -= fall * bound_time;
			bound_y -= bound_speed;
			if (bound_speed <= 0) {
				bound_speed = 0;
				bound_time = 0;
				bound_sene = 1;
			}
		}
			// 終了後
		else if (bound_sene == 3) {
		}

		// end カクカク解消
		if (bound_sene != 3)
			bound_time++;

		return bound_y;
	}

    // boundを最初からやり直す
    public void boundReset(int id)
    {
        bound_sene = 0;
    }

}
