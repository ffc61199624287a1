/*
 * Draws a sparkle effect from a set of Pika sprites placed at random around a center. Each starts
 * after a random delay and then pulses its scale between 1 and 0.2, taking 0.2 seconds for each
 * shrink or grow, timed by Time.deltaTime. The two-argument constructor uses center 120, 120,
 * range 60, noarea 15 and ten sparkles; drawOff hides them all.
 */
using System.Collections.Generic;
using UnityEngine;

internal class PikaPika
{
	private class Pika
	{
		private Image img;

		private float scaletimec;

		private float scale = 1f;

		private int dir = 1;

		private float scaletime = 0.2f;

		private float minscale = 0.2f;

		private int x;

		private int y;

		private float dilay;

		public Pika(Image img, int x, int y, float dilay)
		{
			this.img = img;
			this.x = x;
			this.y = y;
			this.dilay = dilay;
		}

		public void draw(Graphics g, tips_Doja5_draw tDd)
		{
			// The sprite stays hidden until its random start delay of up to 0.5 seconds has run
			// out.
			if (dilay > 0f)
			{
				dilay -= Time.deltaTime;
				if (dilay > 0f)
				{
					return;
				}
			}
			// Drawn with the scale from the previous frame, after which the next scale is
			// computed: it falls from 1 to 0.2 while dir is 1 and rises back while dir is -1, so
			// 0.1 seconds into a half cycle it is 0.6.
			tDd.drawScaledImageC(g, img, x, y, scale);
			if (dir == 1)
			{
				scale = (1f - minscale) * ((scaletime - scaletimec) / scaletime) + minscale;
			}
			else
			{
				scale = (1f - minscale) * (scaletimec / scaletime) + minscale;
			}
			scaletimec += Time.deltaTime;
			if (scaletimec >= scaletime)
			{
				scaletimec = 0f;
				dir *= -1;
			}
		}
	}

	private Image img;

	private Graphics g;

	private tips_Doja5_draw tDd;

	private List<Pika> list = new List<Pika>();

	private bool drawoff;

	public PikaPika(Graphics g, tips_Doja5_draw tdd)
	{
		init(g, tdd, 120, 120, 60, 15, 10);
	}

	public PikaPika(Graphics g, tips_Doja5_draw tdd, int x, int y, int rangee, int noarea, int num)
	{
		init(g, tdd, x, y, rangee, noarea, num);
	}

	private void init(Graphics g, tips_Doja5_draw tdd, int x, int y, int rangee, int noarea, int num)
	{
		this.g = g;
		tDd = tdd;
		img = tdd.load_image("img/home/pika.png");
		makePikas(x, y, rangee, noarea, num);
	}

	private void makePikas(int x, int y, int rangee, int noarea, int num)
	{
		for (int i = 0; i < num; i++)
		{
			Pika item = new Pika(img, x + range(rangee, noarea), y + range(rangee, noarea), UnityEngine.Random.Range(0f, 0.5f));
			list.Add(item);
		}
	}

	public void draw()
	{
		if (!drawoff)
		{
			foreach (Pika item in list)
			{
				item.draw(g, tDd);
			}
		}
	}

	public void drawOff(bool b)
	{
		drawoff = b;
	}

	private int range(float range, float noarea)
	{
		// The offset size runs from noarea to noarea plus 1.1 times (range - noarea), with a
		// random sign. For 60 and 15 that is 15 to about 64, so each axis stays at least 15 pixels
		// from the center.
		float num = UnityEngine.Random.Range(0f, 1.1f * (range - noarea));
		if (UnityEngine.Random.Range(0, 100) < 50)
		{
			return (int)(-(num + noarea));
		}
		return (int)(num + noarea);
	}
}
