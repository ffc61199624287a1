/*
 * Draws a scrolling parallax landscape for the title screen: a fixed sky, eleven layers of images
 * drifting right at their own speeds, and a small animated character sprite. Each layer is a
 * ScrollObjects that spawns images off the left edge and moves them by its own speed times one
 * shared static multiplier. It drops them once they pass x 240. randomSpeed() changes that
 * multiplier for all layers at once, every 1 to 4 seconds after an initial 3. fadeLoop() applies a
 * screen-wide brightness value that starts falling once fadein() has been called.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using EvteDor;

class ScrollMap
{
    /// <summary>
    /// One parallax layer: a list of placed images that all share the same speed, spawn chance and
    /// vertical anchor.
    /// </summary>
    private class ScrollObjects
    {
        public enum BasePos
        {
            NONE,
            BASELINE,
            TOP
        }
        /// <summary>
        /// Static, so this single value scales the speed of every layer; ScrollMap.randomSpeed()
        /// sets it.
        /// </summary>
        static float speed_add = 1;
        class ScrollObject
        {
            public float x;
            public int y;
            public int imgindex;
        }
        MyWork w;
        Image[] imgs;
        float speed = 1;
        /// <summary>
        /// A value of 100 means a continuous strip with no gaps; lower values are spawn chances
        /// passed to w.kakuritu.
        /// </summary>
        int per = 100;
        int baseY;
        BasePos basepos = BasePos.BASELINE;
        int nextXpos;
        List<ScrollObject> list_obs = new List<ScrollObject>();
        /// <summary>
        /// Number of objects this layer has spawned so far; draw() and nextObject() use it to fill
        /// the screen quickly at first.
        /// </summary>
        int count;
        ScrollObject ob;
        public ScrollObjects(MyWork w, Image[] imgs,
                             float speed, int per, int baseY, BasePos basepos)
        {
            this.w = w;
            this.imgs = imgs;
            this.speed = speed;
            this.per = per;
            // Spawn chances below 100 are halved: 30 becomes 15 and 5 becomes 2. A result of 0
            // (from 1) is raised to 1.
            if (per < 100)
            {
                this.per = per / 2;
            }
            if (this.per == 0) this.per = 1;
            this.baseY = baseY;
            this.basepos = basepos;
            nextXpos = 0;
        }
        public static void setSpeedEveryone(float x) {
            speed_add = x;
        }
        public void draw(Graphics g, tips_Doja3_draw tDd)
        {
            for (int i = 0; i < list_obs.Count; i++)
            {
                ob = list_obs[i];
                tDd.drawImage(g, imgs[ob.imgindex], (int)ob.x, ob.y);
                // Until the layer has spawned more than 10 objects, all of its objects sweep in at
                // 500 px/s; after that, the layer speed times the shared multiplier applies.
                // Time.deltaTime makes both rates pixels per second.
                if (count > 10)
                {
                    ob.x += speed * Time.deltaTime * speed_add;   // 実機は int
                }
                else
                {
                    ob.x += 500 * Time.deltaTime;   // 実機は int
                }
                // Objects leave at the right edge. Stepping i back keeps the loop from skipping
                // the element that slid into slot i. An object is still drawn on the frame it
                // leaves.
                if (ob.x > 240)
                {
                    list_obs.RemoveAt(i);
                    i--;
                }
            }
            nextObject();
        }
        void nextObject()
        {
            // nextXpos stays 0, so a new object spawns only when the layer is empty or its newest
            // object has moved to x of -4 or beyond.
            if (list_obs.Count == 0
                    || list_obs[list_obs.Count - 1].x >= nextXpos - 4)
            {
                if (per < 100)
                {
                    // During the first 10 spawns a sparse layer uses a flat chance of 20. After
                    // that it must pass both its own per and a further check of 30.
                    if (count < 10)
                    {
                        if (!w.kakuritu(20)) return;
                    }
                    else
                    {
                        if (!w.kakuritu(per)) return;
                        if (!w.kakuritu(30)) return;
                    }
                }
            }
            else
            {
                return;
            }
            ScrollObject ob = new ScrollObject();
            ob.imgindex = w.random(imgs.Length);
            // A full layer butts each new image against the left edge of the previous one, so the
            // strip has no seam even after that image has moved past -4. Sparse layers start each
            // image just off-screen, at minus its width.
            if (per == 100 && list_obs.Count > 0)
            {
                ob.x = list_obs[list_obs.Count - 1].x - imgs[ob.imgindex].getWidth();
            }
            else
            {
                ob.x = -imgs[ob.imgindex].getWidth();
            }
            ob.y = baseY;
            // BASELINE puts the image's bottom edge on baseY; TOP puts its top edge there.
            if (basepos == BasePos.BASELINE)
            {
                ob.y = ob.y - imgs[ob.imgindex].getHeight();
            }
            list_obs.Add(ob);
            count++;
        }
    }
    MyWork w;
    Graphics g;
    tips_Doja5_draw tDd;
    Image[] img_sky;
    Image[] img_ground;
    Image[] img_object;
    Image[] img_front_tree;
    Image[] img_middle_tree;
    Image[] img_back_tree;
    Image[] img_back_tree2;
    Image[] img_back_object;
    Image[] img_front_mountain;
    Image[] img_back_mountain;
    Image[] img_back_cloud;
    Image[] img_middle_cloud;
    ScrollObjects so_back_cloud;
    ScrollObjects so_back_mountain;
    ScrollObjects so_middle_mountain;
    ScrollObjects so_middle_cloud;
    ScrollObjects so_back_tree;
    ScrollObjects so_back_tree2;
    ScrollObjects so_back_glass;
    ScrollObjects so_middle_tree;
    ScrollObjects so_front_tree;
    ScrollObjects so_ground;
    ScrollObjects so_object;
    Image img_shiro;
    int anime;
    int fc;
    float randomspeed_wait = 3;
    float randomspeed_wait_c;
    public ScrollMap(Graphics g, tips_Doja5_draw tdd)
    {
        w = new MyWork();
        this.g = g;
        tDd = tdd;
        img_sky = loadImages(new string[] {
            "sky1.gif",
        });
        img_ground = loadImages(new string[] {
            "ground1.gif",
        });
        img_object = loadImages(new string[] {
            "rock1.gif",
            "board1.gif",
            "glass1.gif",
        });
        img_front_tree = loadImages(new string[] {
            "tree1.gif",
        });
        img_middle_tree = loadImages(new string[] {
            "tree2.gif",
        });
        img_back_tree = loadImages(new string[] {
            "backtree1.gif",
        });
        img_back_tree2 = loadImages(new string[] {
            "backtree2.gif",
            "backtree3.gif",
        });
        img_back_object = loadImages(new string[] {
            "backglass1.gif",
        });
        img_front_mountain = loadImages(new string[] {
            "mountain1.gif",
        });
        img_back_mountain = loadImages(new string[] {
            "backmountain1.gif",
        });
        img_back_cloud = loadImages(new string[] {
            "cloud1.gif",
            "cloud2.gif",
        });
        img_middle_cloud = loadImages(new string[] {
            "cloud3.gif",
            "cloud4.gif",
        });
        img_shiro = tDd.load_image("img/dangeon/c1.gif");
        so_back_mountain = new ScrollObjects(w, img_back_mountain, 10, 100, 120, ScrollObjects.BasePos.TOP);
        so_middle_mountain = new ScrollObjects(w, img_front_mountain, 20, 100, 206, ScrollObjects.BasePos.BASELINE);
        so_back_cloud = new ScrollObjects(w, img_back_cloud, 8, 5, 110, ScrollObjects.BasePos.TOP);
        so_middle_cloud = new ScrollObjects(w, img_middle_cloud, 15, 5, 95, ScrollObjects.BasePos.TOP);
        so_back_tree2 = new ScrollObjects(w, img_back_tree2, 30, 30, 181, ScrollObjects.BasePos.BASELINE);
        so_back_tree = new ScrollObjects(w, img_back_tree, 40, 30, 181, ScrollObjects.BasePos.BASELINE);
        so_back_glass = new ScrollObjects(w, img_back_object, 50, 30, 181, ScrollObjects.BasePos.BASELINE);
        so_middle_tree = new ScrollObjects(w, img_middle_tree, 80, 15, 181, ScrollObjects.BasePos.BASELINE);
        so_front_tree = new ScrollObjects(w, img_front_tree, 100, 5, 181, ScrollObjects.BasePos.BASELINE);
        so_ground = new ScrollObjects(w, img_ground, 100, 100, 240, ScrollObjects.BasePos.BASELINE);
        so_object = new ScrollObjects(w, img_object, 100, 5, 181, ScrollObjects.BasePos.BASELINE);
    }
    /// <summary>
    /// Loads each name from img/title/map/ in the given order, so array indices follow the listed
    /// file names.
    /// </summary>
    Image[] loadImages(params string[] names)
    {
        Image[] imgs = new Image[names.Length];
        for (int i = 0; i < imgs.Length; i++)
        {
            imgs[i] = tDd.load_image("img/title/map/" + names[i]);
        }
        return imgs;
    }
    public void draw()
    {
        // Layers are drawn back to front in this order, so later ones overlap earlier ones.
        tDd.drawImage(g, img_sky[0], 0, 0);
        so_back_mountain.draw(g, tDd);
        so_middle_mountain.draw(g, tDd);
        so_back_cloud.draw(g, tDd);
        so_middle_cloud.draw(g, tDd);
        so_back_tree2.draw(g, tDd);
        so_back_tree.draw(g, tDd);
        so_back_glass.draw(g, tDd);
        so_middle_tree.draw(g, tDd);
        so_front_tree.draw(g, tDd);
        so_ground.draw(g, tDd);
        so_object.draw(g, tDd);
        fadeLoop();
        // The sprite cycles through frames 1, 0, 1, 2, taken from the 32-pixel cells of the row at
        // y 32. It advances one step whenever fc is a multiple of 5.
        int[] ims = { 1, 0, 1, 2 };
        if (fc % 5 == 0) anime++;
        if (anime == 4) anime = 0;
        tDd.drawImage(g, img_shiro, 104, 151,
                       32 * ims[anime], 32, 32, 32);
        randomSpeed();
        fc += Etc.getFrameIncrement();
    }
    void randomSpeed()
    {
        randomspeed_wait_c += Time.deltaTime;
        if (randomspeed_wait_c < randomspeed_wait)
        {
            return;
        }
        randomspeed_wait_c = 0;
        float s = 1F;
        // Picks the upper bound: 5 if the first kakuritu(30) passes, otherwise 10 if a second
        // passes, otherwise 1. With 1, the multiplier lands between 0.5 and 1.
        if (w.kakuritu(30))
        {
            s = 5;  // ランダム
        }
        else if (w.kakuritu(30))
        {
            s = 10;  // ランダム
        }
        ScrollObjects.setSpeedEveryone(UnityEngine.Random.Range(0.5F, s));       // ランダム
        // The float overload of Random.Range is used, so the next change comes after 1 to 4
        // seconds.
        randomspeed_wait = UnityEngine.Random.Range(1F, 4);  // ランダム
    }
    bool fade_start;
    public void fadein()
    {
        // Starts the brightness ramp; until this is called, fadeLoop keeps applying 1.
        fade_start = true;
    }
    float fade_time = 1.5F;
    float fade_add = 1;
    bool fade_on = true;
    float fade_c;
    void fadeLoop()
    {
        if (!fade_on)
        {
            return;
        }
        // The value is applied before fade_add is updated, so each frame uses the value computed
        // on the previous one. Once fade_add drops to 0 or below, applying stops and that last
        // value is never passed.
        PixelDraw.canvasBrightnessAll(fade_add);
        if (!fade_start)
        {
            return;
        }
        fade_c += Time.deltaTime;
        // Falls linearly from 1 over fade_time: 0.75 seconds in gives 0.5.
        fade_add = (fade_time - fade_c) / fade_time;
        if (fade_add <= 0)
        {
            fade_on = false;
        }
    }
}
