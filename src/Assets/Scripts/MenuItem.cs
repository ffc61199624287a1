/*
 * Runs the item menu for three screens: the home item menu, the in-battle menu and the
 * pick-one-material menu used for monster strengthening. Each frame, the owner calls exe, which
 * reads keys and then redraws. makeSort splits the bag or storage list into four groups and orders
 * each one into the shared sort array, which draw, selectItem and the removal helpers all index by
 * tab and page. Actions such as equip, sell, move and trash update both the on-screen lists and
 * GameData. The owner polls isEnd to see when the menu has closed, and in material mode reads the
 * choice back with getSozai.
 */
using UnityEngine;

public class MenuItem : HomeSubBase
{
    /// <summary>
    /// Values for mode: HOME turns on selling, moving between bag and storage, and the storage
    /// count; DANGEON turns on use and trash instead.
    /// </summary>
    public static int HOME = 1, DANGEON=0;
    
    Graphics g;
    EvteDor.MySound s;
    GameData gd;
    Keys k;
    Library l;

    tips_Doja5_draw tDd = new tips_Doja5_draw();
    tips_Doja3_work tDw = new tips_Doja3_work();
    tips_CLDC1_work tCw = new tips_CLDC1_work();
    tips_CLDC1_240 tC2 = new tips_CLDC1_240();
    tips_txt_load ttl = new tips_txt_load();

    /// <summary>
    /// Turned off by end(); once false, exe does nothing and isEnd reports true.
    /// </summary>
    bool on = true;
    
    /// <summary>
    /// Holds HOME or DANGEON; the battle constructor never sets it, so it stays at 0, which is
    /// DANGEON.
    /// </summary>
    int mode;
    /// <summary>
    /// 1 means material selection for monster strengthening, where Select returns the highlighted
    /// item instead of opening the action submenu.
    /// </summary>
    int mode2;
    
    Image[] img;
    Image[] img_num;
    Image img_window_itembox;
    int fc;

    /// <summary>
    /// 0 means the cursor is on the tab bar and 1 means it is in the item list.
    /// </summary>
    int select_area;

    /// <summary>
    /// Tab index from 0 to 4: tab 0 shows the new-items list, and tabs 1 to 4 show
    /// sort[select_sort-1]; page and pageMax are indexed by this value.
    /// </summary>
    int select_sort;
    int[] page = new int[5];
    int[] pageMax = new int[5];

    /// <summary>
    /// Row on the current page, clamped to 0..12, because each page shows 13 rows.
    /// </summary>
    int select_item;

    /// <summary>
    /// 0 shows the bag (gd.item/gd.newItem) and 1 shows storage (gd.soko/gd.newSoko); makeSort must
    /// run again whenever this changes.
    /// </summary>
    int select_have;
    
    bool on_sub;
    int select_sub;
    
    bool on_equip;
    
    bool on_sub_magic;
    int select_sub_magic;
    
    /// <summary>
    /// While true, the message band is drawn and key() only waits for a key to close it; info_c
    /// counts the frames since it opened, to animate the band.
    /// </summary>
    bool on_info;
    int info_c;
    string info_mes = "";

    /// <summary>
    /// Four group lists built by makeSort for group values 1 to 4; an empty group holds one null
    /// entry, so every list has length at least 1.
    /// </summary>
    Item[][] sort;

    /// <summary>
    /// Item picked in material mode; it stays null until Select picks an item that is not already
    /// chosen.
    /// </summary>
    Item sozai;

    Vector selected_items = null;	// モンスター強化で選んでいるアイテム配列

    /// <summary>
    /// Gold toast shown after a sale: sell_ef_time counts down in seconds by Time.deltaTime.
    /// </summary>
    bool sell_ef_on = false;
    string sell_ef_text = "";
    float sell_ef_time = 0;

    //ホーム画面のアイテムメニューで使う
    public MenuItem(Graphics g, EvteDor.MySound s, GameData gd, Keys k, int mode)
    {
      // Sets mode before init, because init picks the soft-key labels from it.
      this.mode = mode;
      init(g,s,gd,k);
    }

    //バトル中画面のアイテムメニューで使う
    public MenuItem(Graphics g, EvteDor.MySound s, GameData gd, Keys k)
    {
      init(g,s,gd,k);
    }

    //モンスター強化画面のアイテムメニューで使う
    public MenuItem(Graphics g, EvteDor.MySound s, GameData gd, Keys k, bool b)
    {
	// When b is true this enters material-selection mode, with no items treated as already chosen.
	menuItem(g,s,gd,k,b, null);
    }
    
    public MenuItem(Graphics g, EvteDor.MySound s, GameData gd, Keys k, bool b, Vector selecteditems)
    {
	// selecteditems lists the items already chosen elsewhere; these are drawn grey and cannot be
	// picked again.
	menuItem(g,s,gd,k,b,selecteditems);
    }
    
    public Item getSozai()
    {
      return sozai;
    }

    /// <summary>
    /// Matches on index and bag rather than on the object, so a copy of an item still counts as
    /// already chosen.
    /// </summary>
    private bool isSelectedItem(Item item)
    {
	if (selected_items == null || item == null) return false;
	Item tItem = null;
	for(int i=0; i<selected_items.size(); i++)
	{
          tItem = (Item)selected_items.elementAt(i);
	  if (tItem.index == item.index && tItem.bag == item.bag) return true;
	}
	return false;
    }

    private void menuItem(Graphics g, EvteDor.MySound s, GameData gd, Keys k, bool b, Vector selecteditems)
    {
      // Material selection is always treated as the home menu, whatever screen opened it.
      mode = MenuItem.HOME;
      if(b)
      {
        mode2 = 1;
        select_have = 0;
        // The soft-key labels are set here, because init leaves them alone when mode2 is 1.
        tDw.setSoftLabel(commonCanvas.frame, "戻る", "切替");
      }
	selected_items = selecteditems;
      init(g,s,gd,k);
    }
    
    /// <summary>
    /// Every constructor ends here: it stores the shared services, loads images into fixed slots
    /// that draw() reads by number, and builds the first sort before any frame is drawn.
    /// </summary>
    private void init(Graphics g, EvteDor.MySound s, GameData gd, Keys k)
    {
      this.g = g;
      this.s = s;
      this.gd = gd;
      this.k = k;
      l = gd.l;
      
      string[] img_name = {
        "menu_window",  //0
        "menu_selectbar",  //1
        "menu_page",  //2
        "menu_subwindow",  //3
        "menu_subwindow_select",  //4
        "item/menu_item_icon_base",  //5
        "item/menu_item_icon_base_select",  //6
        "item/menu_item_icon_new",  //7
        "item/menu_item_icon_equip",  //8
        "item/menu_item_icon_item",  //9
        "item/menu_item_icon_key",  //10
        "item/menu_item_icon_alchemy",  //11
        "item/menu_item_havenum_my",  //12
        "item/menu_item_havenum_house",  //13
        "item/menu_item_havenum_selectbar",  //14
        "item/menu_item_notice",  //15
        "item/menu_item_equippara_base",  //16
        "item/menu_item_equippara_icon",  //17
        "gold",  //18
        "item/menu_item_magic_win",  //19
        "item/menu_item_magic_win_select",  //20
      };
      // The array positions must match the numbers in the name list, because draw uses img[5],
      // img[7+tab], img[18] and so on directly.
      img = new Image[img_name.Length];
      for(int i=0; i<img_name.Length; i++)
      {
        img[i] = tDd.load_image("img/dangeon/menu/"+img_name[i]+".gif");
      }

      string[] img_num_name = {
        "num6x7",  //0
        "num6x10",  //1
        "num6x10r",  //2
        "num6x10g",  //3
      };
      img_num = new Image[img_num_name.Length];
      for(int i=0; i<img_num_name.Length; i++)
      {
        img_num[i] = tDd.load_image("img/dangeon/"+img_num_name[i]+".gif");
      }

      img_window_itembox = tDd.load_image("img/dangeon/menu/window_itemboxtype.gif");

      // Needs select_have to be set already; the material constructor resets it to the bag first.
      makeSort();	// 並び替え
      
      if(mode == HOME)
      {
	if(mode2 == 1)
	{
	}
	else
	{
          tDw.setSoftLabel(commonCanvas.frame, "戻る", "切替");
	}
      }
      else
      {
        tDw.setSoftLabel(commonCanvas.frame, "戻る", "");
      }
    }
    
    /// <summary>
    /// Fills both bag and storage with a shuffled set of item ids for testing; each id is added
    /// once to each list.
    /// </summary>
    private void dummy()
    {
      int[] di = {
        1,1,1,1,  //ポーション*4
        31,31,  //ハイ*2
        61,61,61,61,  //パワー守り風魔探索*1*4
        91,91,  //ポイズン守り*2
        121,121,  //スリプル探索*2
        131,  //ケアル
        141,141,  //スクールアラーム
        151,151,  //アタッチ
        161,161,  //レベルアップ
        171,171, //スキル
        181, //スキル登録
        182,183,184,185,186,187,  //たねもみ
        200,201,202,  //Ｇ系
        210,211,212,213,  //モンスター
        250,250,250,250,250, //強化素材*5
      };
      // Swaps 100 random pairs of positions to shuffle the id list in place.
      for(int i=0; i<100; i++)
      {
        int a = tCw.random(di.Length);
        int b = tCw.random(di.Length);
        int c = di[a];
        di[a] = di[b];
        di[b] = c;
      }
      for(int i=0; i<di.Length; i++)
      {
        gd.addItem(dummy2(di[i]));
        gd.addSoko(dummy2(di[i]));
      }
    }
    
    private Item dummy2(int x)
    {
      // The third constructor argument is a random value from 1 to 10.
      return new Item(gd,x,tCw.random(10)+1);
    }

    /// <summary>
    /// One frame in a fixed order: input changes state first, so the draw in the same frame already
    /// shows the change.
    /// </summary>
    public void exe()
    {
      if(on == false) return;

      key();
      task();
      draw();

      fc++;

      tCw.sleepWait(0);
    }

    /// <summary>
    /// Puts back the soft-key label for the screen underneath, then stops further frames.
    /// </summary>
    private void end()
    {
      tDw.setSoftLabel(commonCanvas.frame, "閉じる", "");
      on = false;
    }

    public bool isEnd()
    {
      return (on==false);
    }

    /// <summary>
    /// Splits the active list (bag or storage) into four group arrays, orders each with sortsort
    /// and recomputes the page counts. Only the first itemsmax slots are scanned, and null slots
    /// are skipped.
    /// </summary>
    private void makeSort()
    {
      int i,j;
      Item[] items = null;
      int itemsmax = 0;
      if(select_have == 0)
      {
        items = gd.item;
        itemsmax = gd.itemMax;
      }
      else
      {
        items = gd.soko;
        itemsmax = gd.sokoMax;
      }

      //全ての道具を分ける
      sort = new Item[4][];
      
      //回復
      Item[] s_kaihuku_t = new Item[items.Length];
      j = 0;
      for(i=0; i<itemsmax; i++)
      {
        if(items[i] != null && items[i].group == 1)
        {
          s_kaihuku_t[j] = items[i];
          j++;
        }
      }
      // An empty group still gets a one-element array holding null, which sortsort and the page
      // math treat as one empty page.
      if(j == 0) j=1;
      Item[] s_kaihuku = new Item[j];
      for(i=0; i<j; i++)
      {
        s_kaihuku[i] = s_kaihuku_t[i];
      }
      
      //装備
      Item[] s_sousyoku_t = new Item[items.Length];
      j = 0;
      for(i=0; i<itemsmax; i++)
      {
        if(items[i] != null && items[i].group == 2)
        {
          s_sousyoku_t[j] = items[i];
          j++;
        }
      }
      if(j == 0) j=1;
      Item[] s_sousyoku = new Item[j];
      for(i=0; i<j; i++)
      {
        s_sousyoku[i] = s_sousyoku_t[i];
      }
      
      //強化
      Item[] s_kyouka_t = new Item[items.Length];
      j = 0;
      for(i=0; i<itemsmax; i++)
      {
        if(items[i] != null && items[i].group == 3)
        {
          s_kyouka_t[j] = items[i];
          j++;
        }
      }
      if(j == 0) j=1;
      Item[] s_kyouka = new Item[j];
      for(i=0; i<j; i++)
      {
        s_kyouka[i] = s_kyouka_t[i];
      }
      
      //大事なもの
      Item[] s_daiji_t = new Item[items.Length];
      j = 0;
      for(i=0; i<itemsmax; i++)
      {
        if(items[i] != null && items[i].group == 4)
        {
          s_daiji_t[j] = items[i];
          j++;
        }
      }
      if(j == 0) j=1;
      Item[] s_daiji = new Item[j];
      for(i=0; i<j; i++)
      {
        s_daiji[i] = s_daiji_t[i];
      }

      sort[0] = s_kaihuku;
      sort[1] = s_sousyoku;
      sort[2] = s_kyouka;
      sort[3] = s_daiji;

      sort[0] = sortsort(sort[0]);
      sort[1] = sortsort(sort[1]);
      sort[2] = sortsort(sort[2]);
      sort[3] = sortsort(sort[3]);

      // pageMax[i] belongs to tab i, which shows sort[i-1]; worked example: 26 items gives 26/13+1
      // = 3, then 26 % 13 == 0 takes it down to 2, while 14 items gives 2 and 1 item gives 1.
      for(i=1; i<pageMax.Length; i++)
      {
        pageMax[i] = sort[i-1].Length / 13 +1;
        if(sort[i-1].Length != 0 && sort[i-1].Length % 13 == 0) pageMax[i]--;
        if(pageMax[i] == 0) pageMax[i] = 1;
      }
      // Tab 0 (new items) is always one page.
      pageMax[0] = 1;
    }

    /// <summary>
    /// Orders one group: first by group2 (buckets 0 to 19), then by id inside a bucket, with runs
    /// of the same id kept together and ordered by level. The result has the same length as the
    /// input. Apart from the single-null case, every entry must be non-null and group2 must be
    /// below 20.
    /// </summary>
    private Item[] sortsort(Item[] it)
    {
      // Naviのシリーズ毎に配置する
      if(it == null) return null;
      if(it.Length == 1 && it[0] == null) return new Item[1];
      int i,j;

      //一旦、種類で振り分ける
      Item[][] its = new Item[20][];
      for(i=0; i<20; i++)
      {
        its[i] = new Item[it.Length];
      }
      int[] nums = new int[20];
      int max = 0;
      
      // Group 4 skips subtype bucketing, so all of its items go into bucket 0.
      if(it[0].group != 4)
      {
        for(i=0; i<it.Length; i++)
        {
          its[it[i].group2][nums[it[i].group2]] = it[i];
          nums[it[i].group2]++;
          if(it[i].group2 > max) max = it[i].group2;
        }
      }
      else
      {
        for(i=0; i<it.Length; i++)
        {
          its[0][i] = it[i];
        }
        nums[0] = it.Length;
        max = 0;
      }
//階層構造にする
      Vector[] v = new Vector[max+1];
      int[][] vs = new int[v.Length][];
      for(i=0; i<v.Length; i++)
      {
        v[i] = new Vector();
        vs[i] = new int[nums[i]];
        for(j=0; j<nums[i]; j++)
        {
          Item tit = its[i][j];
          bool boo = false;
          for(int k=0; k<vs[i].Length; k++)
          {
            if(vs[i][k] == tit.id)
            {
              Vector vvv = (Vector)v[i].elementAt(k);
              vvv.addElement(tit);
              boo = true;
              break;
            }
          }
          if(boo == false)
          {
            for(int k=0; k<vs[i].Length; k++)
            {
              if(vs[i][k] == 0)
              {
                vs[i][k] = tit.id;
                Vector ttt = new Vector();
                ttt.addElement(tit);
                v[i].addElement(ttt);
                break;
              }
            }
          }
        }
      }
      Item[][][] hierarchy = new Item[v.Length][][];
      for(i=0; i<hierarchy.Length; i++)
      {
        hierarchy[i] = new Item[v[i].size()][];
        for(j=0; j<hierarchy[i].Length; j++)
        {
          Vector vvv = (Vector)v[i].elementAt(j);
          hierarchy[i][j] = new Item[vvv.size()];
          for(int k=0; k<hierarchy[i][j].Length; k++)
          {
            hierarchy[i][j][k] = (Item)vvv.elementAt(k);
          }
        }
      }
      for(i=0; i<hierarchy.Length; i++)
      {
        for(j=0; j<hierarchy[i].Length; j++)
        {
          // Inside each run of the same id, items are reordered by level.
          hierarchy[i][j] = lvSort(hierarchy[i][j]);
        }
      }
//idの小さい順
      int[][] ids = new int[hierarchy.Length][];
      int[][] skids = new int[ids.Length][];
      for(i=0; i<ids.Length; i++)
      {
        ids[i] = new int[hierarchy[i].Length];
        skids[i] = new int[hierarchy[i].Length];
        for(j=0; j<ids[i].Length; j++)
        {
          ids[i][j] = hierarchy[i][j][0].id;
        }
      }
      for(i=0; i<ids.Length; i++)
      {
        skids[i] = tCw.bubbleSortSmall(ids[i]);
      }
      Item[][][] hierarchy2 = new Item[hierarchy.Length][][];
      for(i=0; i<hierarchy2.Length; i++)
      {
        hierarchy2[i] = new Item[hierarchy[i].Length][];
        for(j=0; j<hierarchy2[i].Length; j++)
        {
          hierarchy2[i][j] = new Item[hierarchy[i][skids[i][j]].Length];
          for(int k=0; k<hierarchy2[i][j].Length; k++)
          {
            hierarchy2[i][j][k] = hierarchy[i][skids[i][j]][k];
          }
        }
      }
      hierarchy = hierarchy2;
//並び替えた順番で一つの配列にまとめる
      int iti = 0;
      Item[] itr = new Item[it.Length];
      for(i=0; i<hierarchy.Length; i++)
      {
        for(j=0; j<hierarchy[i].Length; j++)
        {
          for(int k=0; k<hierarchy[i][j].Length; k++)
          {
            itr[iti] = hierarchy[i][j][k];
            iti++;
          }
        }
      }
      return itr;
    }


    //レベルによるソート
    private Item[] lvSort(Item[] its)
    {
        int maxmax = its.Length;
        int[] scount = new int[maxmax];
        for (int i = 0; i < maxmax; i++)
        {
            scount[i] = its[i].lv;
        }
        tCw.setOrder(its, tCw.bubbleSortBig(scount));
        return its;
    }

//キー入力と処理
    private void key()
    {
      //アイテムの詳細表示中
      if(on_info == true)
      {
        if(k.SOFT1()==true || k.num1()==true)
        {
          s.se(1);
          on_info = false;
        }
        if(k.Select()==true || k.num3()==true || k.Down()==true || k.Up()==true || k.Left()==true || k.Right()==true)
        {
          s.se(0);
          on_info = false;
        }
        return;
      }
      
      //アイテム使用選択中
      if(on_sub == false)
      {
        if(k.SOFT1()==true)
        {
          end();
        }
        else if(mode==MenuItem.HOME)
        {
          // Switching between bag and storage rebuilds sort, because every list and page count
          // depends on select_have.
          if(k.SOFT2()==true || k.num9()==true)
          {
            s.se(0);
            if(select_have == 0)
            {
              select_have = 1;
              tDw.setSoftLabel(commonCanvas.frame, "戻る", "切替");
            }
            else
            {
              select_have = 0;
              tDw.setSoftLabel(commonCanvas.frame, "戻る", "切替");
            }
            makeSort();
          }
        }
        if(k.num1()==true)
        {
          // num1 steps back one level: from the list to the tab bar, or from the tab bar to
          // closing the menu.
          if(select_area == 0)
          {
            end();
          }
          else if(select_area == 1)
          {
            select_area = 0;
            select_item = 0;
          }
        }
        if(k.Select()==true)
        {
        // In material mode Select picks from either area; an item already in selected_items is
        // refused with sound 1, and the menu stays open.
        if(mode2 == 1)
        {
		Item selitem_check = selectItem();
            if (isSelectedItem(selitem_check)) {
                s.se(1);
                return;
            } else {
            s.se(0);
            sozai = selectItem();
            end();
		}
        }
        else if(select_area == 1)
        {
          // Opens the action submenu only when the highlighted row holds an item.
          if(selectItem() != null)
          {
            s.se(0);
            onSub();
          }
        }
      }
      // Shortcuts that skip the submenu: num3 sells at home or trashes in battle, and num7 moves
      // between bag and storage. Neither works in material mode.
      if(k.num3()==true)
      {
        if(mode==MenuItem.HOME && mode2==0)
        {
          s.se(0);
          this.sell();
        }
        else if(mode==MenuItem.DANGEON && mode2==0)
        {
          s.se(0);
          trash();
        }
      }
      else if(k.num7()==true)
      {
        if(mode==MenuItem.HOME && mode2==0)
        {
	      s.se(0);
	      if(select_have == 0)
	      {
		    toSoko();
	      }
	      else
	      {
		    toBag();
	      }
        }
      }
      
      if(k.Left()==true)
      {
        s.se(2);
        if(select_area == 0)
        {
          // Tabs wrap around between 0 and 4, while pages in the list stop at the first and last
          // page.
          select_sort--;
          if(select_sort < 0)
          {
            select_sort=4;
          }
        }
        else
        {
          page[select_sort]--;
          if(page[select_sort] < 0)
          {
            page[select_sort] = 0;
          }
        }
        return;
      }
      else if(k.Right()==true)
      {
        s.se(2);
        if(select_area == 0)
        {
          select_sort++;
          if(select_sort > 4)
          {
            select_sort=0;
          }
        }
        else
        {
          page[select_sort]++;
          if(page[select_sort] >= pageMax[select_sort])
          {
            page[select_sort] = pageMax[select_sort]-1;
          }
        }
        return;
      }
      else if(k.Up()==true)
      {
        s.se(2);
        // Up from the top row goes back to the tab bar; Down from the tab bar enters the list at
        // the row kept from before.
        if(select_area==1 && select_item == 0)
        {
          select_area = 0;
        }
        else if(select_area==1)
        {
          select_item--;
          if(select_item < 0)
          {
            select_item = 0;
          }
        }
        return;
      }
      else if(k.Down()==true)
      {
        s.se(2);
        if(select_area==0)
        {
          select_area=1;
        }
        else if(select_area==1)
        {
          select_item++;
          // Clamped to the 13 rows of a page, not to the number of items shown, so the cursor can
          // sit on an empty row.
          if(select_item > 12)
          {
            select_item = 12;
          }
        }
        return;
      }
      }
      
      //アイテム使用魔法選択
      else if(on_sub_magic == false)
      {
        if(k.Select()==true)
        {
	    s.se(0);
	    if(mode==MenuItem.DANGEON)
	    {
            if(select_sub == 0)
            {
              equip();
            }
            if(select_sub == 1)
            {
              use();
            }
            if(select_sub == 2)
            {
              trash();
            }
            if(select_sub == 3)
            {
              offSub();
            }
	    }
	    else
	    {
            if(select_sub == 0)
            {
              equip();
            }
            if(select_sub == 1)
            {
              this.sell();
            }
            if(select_sub == 2)
            {
	      if(select_have == 0)
	      {
		    toSoko();
	      }
	      else
	      {
		    toBag();
	      }
            }
            if(select_sub == 3)
            {
              trash();
            }
            if(select_sub == 4)
            {
              offSub();
            }
	    }
	    return;
        }
        else if(k.Up()==true)
        {
          s.se(2);
          select_sub--;
          if(select_sub < 0)
          {
            if(mode==MenuItem.DANGEON)
            {
              select_sub = 3;
            }
            else
            {
              select_sub = 4;
            }
          }
          return;
        }
        else if(k.Down()==true)
        {
          s.se(2);
          select_sub++;
          if(mode==MenuItem.DANGEON)
          {
            if(select_sub > 3)
            {
              select_sub = 0;
            }
          }
          else if(mode==MenuItem.HOME)
          {
            if(select_sub > 4)
            {
              select_sub = 0;
            }
          }
          return;
        }
        else if(k.Left()==true || k.Right()==true || k.num1()==true)
        {
          s.se(1);
          offSub();
          return;
        }
      }
      else
      {
        if(k.Select()==true)
        {
          s.se(0);
	      equip();
	      return;
        }
        else if(k.Up()==true)
        {
          s.se(2);
          select_sub_magic--;
          if(select_sub_magic < 0)
          {
            select_sub_magic = 2;
          }
          return;
        }
        else if(k.Down()==true)
        {
          s.se(2);
          select_sub_magic++;
          if(select_sub_magic >= 3)
          {
            select_sub_magic = 0;
          }
          return;
        }
        else if(k.Left()==true || k.Right()==true || k.num1()==true)
        {
          s.se(1);
          offSubM();
          return;
        }
      }
    }

//その他の処理
    private void task()
	{
    }

    /// <summary>
    /// Redraws the whole menu each frame from the current state in layer order: background, tabs,
    /// counts and page, the 13-row list, the description, the submenu, the stat preview, the magic
    /// slots, the sale toast and the message band, then unlocks the graphics.
    /// </summary>
    public void draw()
    {
      //メニュー全体
      int w=0;
      int h=0;
      int for1=0;
      string str="";
      string[] str_a = new string[2]{"",""};

      //メニュー背景
      tDd.drawImage(g, img[0], 0, 0);

      //ウィンドウ名
      tDd.setColor(g, 255, 255, 255);
      tDd.drawString(g, "道具",108,17);
      tDd.drawImage(g, img_window_itembox, 197, 4);//BOXの始まりのX座標、Y座標
      //ウィンドウ名
      tDd.setColor(g, 255, 255, 255);
      string haveName = "";
      if(select_have == 0)
      {
        haveName = Localize.GetLocalize("鞄");
      }
      else
      {
        haveName = Localize.GetLocalize("倉庫");
      }
      // Centres the name in a 39-pixel box at 12 pixels per character; for a 2-character name,
      // (39-24)/2 = 7, so x = 202.
      tDd.drawString(g, haveName, 197 + (39 - haveName.Length*12)/2 -2, 18);//順番は横、縦

      //アイテムメニューバー
      w=3;
      h=22;//縦の座標
      for(for1=0; for1<5; for1++)
      {
        if(select_sort==for1)
        {
          // Tab icons sit side by side with a gap of 1 pixel; icons 7 to 11 are the five tab
          // images, in tab order.
          tDd.drawImage(g, img[6], w+(1+img[5].getWidth())*for1, h);
        }
        else
        {
          tDd.drawImage(g, img[5], w+(1+img[5].getWidth())*for1, h);
        }
        tDd.drawImage(g, img[7+for1], w+(1+img[5].getWidth())*for1, h);
      }
      
      //アイテムの全体所持数とページ数
      if(select_have == 0)
      {
        for1 = 0;
      }
      else
      {
        // Moves the highlight bar 12 pixels down to the storage line when storage is shown.
        for1 = 12;
      }
      tDd.drawImage(g, img[14], 146, 25+for1);
      tDd.drawImage(g, img[12], 148, 25);
      tDd.drawImageNumSpace(g, img_num[1], gd.itemNum, 158, 25, 3);
      tDd.drawImageNumSpace(g, img_num[0], gd.itemMax, 180, 28, 3);
      if(mode==MenuItem.HOME)
        {
          tDd.drawImage(g, img[13], 148, 37);
          tDd.drawImageNumSpace(g, img_num[1], gd.sokoNum, 158, 37, 3);
          tDd.drawImageNumSpace(g, img_num[0], gd.sokoMax, 180, 40, 3);
       }
      tDd.drawImage(g, img[2], 202, 43);
      // Shown as page+1 out of pageMax, so page 0 reads as 1.
      tDd.drawImageNumSpace(g, img_num[0], page[select_sort]+1, 206, 43, 2);
      tDd.drawImageNumSpace(g, img_num[0], pageMax[select_sort], 222, 43, 2);


      //アイテムリスト
      if(select_area==1)
      {
        tDd.drawImage(g, img[1], 9, 49+12*select_item);
      }
      w=9;
      h=60;
      tDd.setColor(g, 255, 255, 255);
      Item item_check = null;
      for(for1=0; for1<13; for1++)
      {
        // Absolute index of the row; for example, page 1, row 2 is entry 15.
        int item_num = for1+page[select_sort]*13;
        str = "";
        int itemValue = 0;
        if(select_sort == 0)
        {
          if(select_have == 0)
          {
            if(item_num < gd.newItem.Length && gd.newItem[item_num] != null)
            {
              if(gd.newItem[item_num].lv <= 1)
              {
                str = l.getItemS(gd.newItem[item_num], 1);
              }
              else
              {
                str = l.getItemS(gd.newItem[item_num], 1)+"Lv"+gd.newItem[item_num].lv;
              }
              itemValue = l.getItem(gd.newItem[item_num], 8);
              item_check = gd.newItem[item_num];
            }
          }
          else if(select_have == 1)
          {
            if(item_num < gd.newSoko.Length && gd.newSoko[item_num] != null)
            {
              if(gd.newSoko[item_num].lv <= 1)
              {
                str = l.getItemS(gd.newSoko[item_num], 1);
              }
              else
              {
                str = l.getItemS(gd.newSoko[item_num], 1)+"Lv"+gd.newSoko[item_num].lv;
              }
              itemValue = l.getItem(gd.newSoko[item_num], 8);
              item_check = gd.newSoko[item_num];
            }
          }
        }
        else
        {
          if(item_num < sort[select_sort-1].Length && sort[select_sort-1][item_num] != null)
          {
            if(sort[select_sort-1][item_num].lv <= 1)
            {
              str = l.getItemS(sort[select_sort-1][item_num], 1);
            }
            else
            {
              str = l.getItemS(sort[select_sort-1][item_num], 1)+"Lv"+sort[select_sort-1][item_num].lv;
            }
            itemValue = l.getItem(sort[select_sort-1][item_num], 8);
            item_check = sort[select_sort-1][item_num];
          }
        }
        if(str.Length > 0)
        {
		// Items already chosen for strengthening are drawn grey so they can be told apart.
		if (isSelectedItem(item_check)) {
			  tDd.setColor(g, 180,180,180);
		} else {
          tDd.setColor(g, 255,255,255);
		}
          tDd.drawString(g, str, w, h+12*for1);
          // The gold icon and price are drawn 12 pixels above the text baseline because drawString
          // takes a baseline y; the price is l.getItem(...,8), the same value sell() pays.
          tDd.drawImage(g, img[18], 178, h+1+12*for1-12);
          tDd.drawImageNumSpace(g, img_num[1], itemValue, 189, h+1+12*for1-12, 7 );
        }
        
      }

      //選択中のアイテムの説明
      tDd.drawImage(g, img[15], 3, 204);
      if(select_area==1)
      {
        str_a[0] = "";
        str_a[1] = "";
        str = "";
        int item_num = select_item+page[select_sort]*13;
        if(select_sort==0)
        {
          if(select_have == 0)
          {
            if(item_num < gd.newItem.Length && gd.newItem[item_num] != null)
            {
              str = l.getItemS(gd.newItem[item_num], 2);
            }
          }
          else if(select_have == 1)
          {
            if(item_num < gd.newSoko.Length && gd.newSoko[item_num] != null)
            {
              str = l.getItemS(gd.newSoko[item_num], 2);
            }
          }
          // Descriptions longer than 19 characters are split over two lines at character 19, and
          // anything past the second line is still drawn on that line.
          if(str.Length > 19)
          {
            str_a[0] = str.substring(0, 19);
            str_a[1] = str.substring(19);
          }
          else
          {
            str_a[0] = str;
          }
        }
        else
        {
          if(item_num < sort[select_sort-1].Length && sort[select_sort-1][item_num] != null)
          {
            str = l.getItemS(sort[select_sort-1][item_num], 2);
            if(select_sort == 1)
            {
              string[] s_a = {"力","守","探","魔"};
              //強化値計算
              int value = l.getItem(sort[select_sort-1][item_num], 19) * 10 / 100;
              if(value == 0) value = 1;
              value *= sort[select_sort-1][item_num].lv-1;
              if(value == 0)
              {
                str = Localize.GetLocalize(s_a[l.getItem(sort[select_sort-1][item_num], 18)])+"+"+l.getItem(sort[select_sort-1][item_num], 19)+" "+str;
              }
              else
              {
                str = Localize.GetLocalize(s_a[l.getItem(sort[select_sort-1][item_num], 18)])+"+"+l.getItem(sort[select_sort-1][item_num], 19)+"+"+value+" "+str;
              }
            }
            if(str.Length > 19)
            {
              str_a[0] = str.substring(0, 19);
              str_a[1] = str.substring(19);
            }
            else
            {
              str_a[0] = str;
            }
          }
        }
        tDd.setColor(g, 255, 255, 255);
        w=7;
        h=221;
        tDd.drawString(g, str_a[0], w, h);
        tDd.drawString(g, str_a[1], w, h+12);
      }
      
      //アイテム使用メニュー
      if(on_sub == true)
      {
        w=189;
        h=68;
        tDd.drawImage(g, img[3], w, h);
        tDd.drawImage(g, img[4], 192, 71+12*select_sub);
        if(mode==MenuItem.DANGEON)
        {
          str_a = new string[4];
          str_a[0] = "装備";
          str_a[1] = "使う";
          str_a[2] = "捨てる";
          str_a[3] = "やめる";
        }
        else
        {
          if(select_have == 0)
          {
            str_a = new string[5];
          }
          else
          {
            str_a = new string[5];
          }
          str_a[0] = "装備";
          str_a[1] = "売る";
          if(select_have == 0)
          {
            str_a[2] = "倉庫";
          }
          else
          {
            str_a[2] = "鞄";
          }
          str_a[3] = "捨てる";
          str_a[4] = "やめる";
        }
        tDd.setColor(g, 255, 255, 255);
        w=194;
        h=81;
        for(for1=0; for1<str_a.Length; for1++)
        {
          tDd.drawString(g, str_a[for1], w, h+12*for1);
        }
      }
      //武器ステータス
      if(on_sub == true && select_sub == 0)
      {
        Item it = selectItem();
        if(it != null && it.group == Item.G_EQUIP)
        {
          tDd.drawImage(g, img[16], 161, 135);
          tDd.drawImage(g, img[17], 201, 140);
          tDd.setColor(g, 255, 255, 255);
          tDd.drawString(g, Item.GetSEquip(it.group2), 164, 148);
          int npara = gd.p.getParaP(it.group2);
          int gardm = 3;
          // Before a magic slot is picked, gardm 3 makes getUpPara choose which slot to preview by
          // itself.
          if(on_sub_magic == true) gardm = select_sub_magic;
          int uppara = getUpPara(it, gardm);
          if(npara > 9999) npara = 9999;
          tDd.drawImageNumSpace(g, img_num[1], npara, 177, 139, 4);
          for1 = 1;
          if(uppara > npara)
          {
            for1 = 3;
          }
          else if(uppara < npara)
          {
            for1 = 2;
          }
          if(uppara > 9999) uppara = 9999;
          tDd.drawImageNumSpace(g, img_num[for1], uppara, 206, 139, 4);
        }
      }
      
      //魔法ステータス
      if(on_sub_magic == true)
      {
        tDd.drawImage(g, img[19], 69, 92);
        tDd.drawImage(g, img[20], 72, 95+12*select_sub_magic);
        tDd.setColor(g, 255, 255, 255);
        for(for1=0; for1<3; for1++)
        {
          Item usemagic = gd.p.equipMagic[for1];
          str = "なし";
          if(usemagic != null)
          {
            str = l.getItemS(usemagic, 1)+"Lv"+usemagic.lv;
          }
          tDd.drawString(g, str, 74, 106+12*for1);
        }
      }

      //売却エフェクト
      sell_ef();

      //詳細メニュー
      if(on_info==true)
      {
        // The band grows 0, 3 and 6 pixels tall over the first three frames, then holds at 13
        // pixels with the text; it stays centred on y 120, so at info_c 2 it spans y 117..123.
        for1 = 0;
        str = "";
        if(info_c < 3)
        {
          for1+=3*info_c;
        }
        else
        {
          for1 = 13;
          str = info_mes;
        }
        tDd.setColor(g, 61, 63, 66, 0.5f);
        tDd.fillRect(g, 0, 120-for1/2, 240, for1);
        tDd.setColor(g, 255, 255, 255);
        tDd.drawString(g, str, (240-6*tCw.length2(str))/2, 126);
        info_c++;
      }

      //表示終了
      tDd.unlock(g);
    }

    /// <summary>
    /// Opens the message band on the next draw; the band stays until key() sees a closing key.
    /// </summary>
    private void info(string str)
    {
      on_info = true;
      info_c = 0;
      info_mes = str;
    }

    /// <summary>
    /// Returns the highlighted item, or null for an empty row; on tabs 1 to 4 the page offset is
    /// added and the index is checked against the list length.
    /// </summary>
    private Item selectItem()
    {
      if(select_sort == 0)
      {
        if(select_have == 0)
        {
          return gd.newItem[select_item];
        }
        else if(select_have == 1)
        {
          return gd.newSoko[select_item];
        }
      }
      else
      {
        int i = select_item+page[select_sort]*13;
        if(i < sort[select_sort-1].Length)
        {
          return sort[select_sort-1][select_item+page[select_sort]*13];
        }
      }
      return null;
    }

    //アイテムを変更する
    private void changeItem(Item it)
    {
      int i = -1;
      if(select_sort == 0)
      {
        if(select_have == 0)
        {
          i = gd.newItem[select_item].index;
          gd.newItem[select_item] = null;
        }
        else if(select_have == 1)
        {
          i = gd.newSoko[select_item].index;
          gd.newSoko[select_item] = null;
        }
        for(int j=0; j<sort[0].Length; j++)
        {
          if(sort[0][j] != null && sort[0][j].index == i)
          {
            if(it != null)
            {
              sort[0][j] = new Item(gd, it);
              sort[0][j].setIndex(it.index);
              sort[0][j].bag = it.bag;
            }
            else
            {
              sort[0][j] = null;
            }
            break;
          }
        }
      }
      else
      {
        i = sort[select_sort-1][select_item+page[select_sort]*13].index;
        Item it_t = null;
        if(it != null)
        {
          it_t = new Item(gd, it);
          it_t.setIndex(it.index);
          it_t.bag = it.bag;
        }
        sort[select_sort-1][select_item+page[select_sort]*13] = it_t;
        if(select_have == 0)
        {
          for(int j=0; j<gd.newItem.Length; j++)
          {
            if(gd.newItem[j] != null && gd.newItem[j].index == i)
            {
              gd.newItem[j] = null;
              break;
            }
          }
        }
        else if(select_have == 1)
        {
          for(int j=0; j<gd.newSoko.Length; j++)
          {
            if(gd.newSoko[j] != null && gd.newSoko[j].index == i)
            {
              gd.newSoko[j] = null;
              break;
            }
          }
        }
      }
      // GameData gets the original object and the old index, while the lists hold the copy.
      gd.changeItem(it, select_have, i);
    }

    //能力が何ポイント変わるか
    private int getUpPara(Item it, int gardm)
    {
      int up = 0;
      int up2 = it.getP();
      if(it.group2 == Item.GE_GARDM)
      {
        if(gardm < 3)
        {
          int n = 0;
          if( gd.p.equipMagic[gardm] != null )
          {
            n = gd.p.equipMagic[gardm].getP();
          }
          up = gd.p.getGardmP() - n;
        }
        else
        {
          int[] gardm_p = new int[3];
          if( gd.p.equipMagic[0] != null ) gardm_p[0] = gd.p.equipMagic[0].getP();
          if( gd.p.equipMagic[1] != null ) gardm_p[1] = gd.p.equipMagic[1].getP();
          if( gd.p.equipMagic[2] != null ) gardm_p[2] = gd.p.equipMagic[2].getP();
          // With no slot chosen yet, the first entry of bubbleSortSmall's result is used as the
          // slot to subtract, as a preview of replacing that slot.
          gardm_p = tCw.bubbleSortSmall(gardm_p);
          int n = 0;
          if( gd.p.equipMagic[gardm_p[0]] != null )
          {
            n = gd.p.equipMagic[gardm_p[0]].getP();
          }
          up = gd.p.getGardmP() - n;
        }
      }
      else if(it.group2 == Item.GE_POWER)
      {
        up = gd.p.getPowerP() - gd.p.w_power;
      }
      else if(it.group2 == Item.GE_GARD)
      {
        up = gd.p.getGardP() - gd.p.w_gard;
      }
      else if(it.group2 == Item.GE_SERCH)
      {
        up = gd.p.getSerchP() - gd.p.w_serch;
      }
      up+=up2;
      return up;
    }

    private int getUpPara(Item it)
    {
      return getUpPara(it, 3);
    }
//装備する
    private void equip()
    {
      // Only equipment is handled; magic-type equipment needs a slot first, so the first Select
      // opens the slot picker and the second one equips.
      Item it = selectItem();
      if(it != null && it.group == Item.G_EQUIP)
      {
        if(it.group2==Item.GE_GARDM)
        {
          if(on_sub_magic == false)
          {
          onSubM();
          }
          else
          {
            equip2(it, select_sub_magic);
          }
	  }
	  else
	  {
	    equip2(it);
	  }
      }
    }
    
    private void equip2(Item it)
    {
      equip2(it, -1);
    }
    
    private void equip2(Item it, int gardm)
    {
      s.se(5);
      // gd.p.equip returns the item that was taken off (or null), which then fills the list slot
      // the new item left.
      Item it_back = gd.p.equip(it, gardm);
      changeItem(it_back);
      offSub();
      offSubM();
    }

    //アイテムを削除する、リスト表示中のみ
    private void removeItem(Item it)//今見ているアイテムメニューリストにある道具の処理
    {
      int i = it.index;
      if(select_have == 0)
      {
        for(int j=0; j<gd.newItem.Length; j++)
        {
          if(gd.newItem[j] != null && gd.newItem[j].index == i)
          {
            gd.newItem[j] = null;
            break;
          }
        }
      }
      else if(select_have == 1)
      {
        for(int j=0; j<gd.newSoko.Length; j++)
        {
          if(gd.newSoko[j] != null && gd.newSoko[j].index == i)
          {
            gd.newSoko[j] = null;
            break;
          }
        }
      }
      for(int j=0; j<sort.Length; j++)
      {
        bool ok = false;
        for(int k=0; k<sort[j].Length; k++)
        {
          if(sort[j][k] != null && sort[j][k].index == i)
          {
            sort[j][k] = null;
            ok = true;
            break;
          }
        }
        if(ok==true)
        {
          break;
        }
      }
      gd.removeItem(it, select_have);
    }

	//アイテムを削除する、並び替え用のみ
	private void removeItemSort(Item it)
    {
      int i = it.index;
      if(select_have == 0)
      {
        for(int j=0; j<gd.newItem.Length; j++)
        {
          if(gd.newItem[j] != null && gd.newItem[j].index == i)
          {
            gd.newItem[j] = null;
            break;
          }
        }
      }
      else if(select_have == 1)
      {
        for(int j=0; j<gd.newSoko.Length; j++)
        {
          if(gd.newSoko[j] != null && gd.newSoko[j].index == i)
          {
            gd.newSoko[j] = null;
            break;
          }
        }
      }
      for(int j=0; j<sort.Length; j++)
      {
        bool ok = false;
        for(int k=0; k<sort[j].Length; k++)
        {
          if(sort[j][k] != null && sort[j][k].index == i)
          {
            sort[j][k] = null;
            ok = true;
            break;
          }
        }
        if(ok==true)
        {
          break;
        }
      }
    }

    //道具を使用する
    private void use()
    {
      Item it = selectItem();
      if(it != null)
      {
        // Only items with group 2 and a group2 other than 2 can be used; the item is removed from
        // the lists and GameData, passed to gd.setUseItem, and the menu closes.
        if(it.group != 2)
        {
          info("このアイテムは使えない！");
        }
        else if(it.group2 == 2)
        {
          info("このアイテムは使えない！");
        }
        else
        {
          removeItem(it);
          gd.setUseItem(it);
          end();
        }
      }
    }

    //道具を売る
    private void sell()
    {
      Item it = selectItem();
      if(it != null)
      {
        s.se(3);
        // Gold and GameData removal happen in the static sell, and removeItem then clears the list
        // entries; the toast shows the new gold total.
        sell(gd, l, it, select_have);
        removeItem(it);
        offSub();
        sell_ef_start(Localize.GetLocalize("所持金") + gd.gold);
      }
    }

    public static int sellBag(GameData gd, Library l, Item item)
    {
      return sell(gd, l, item, GameData.BAG);
    }

    public static int sellSoko(GameData gd, Library l, Item item)
    {
      return sell(gd, l, item, GameData.SOKO);
    }

    /// <summary>
    /// Shared sale logic: pays l.getItem(item, 8) in gold, removes the item from the bag or storage
    /// chosen by bagOrSoko and returns the amount paid. Any other bagOrSoko value pays without
    /// removing anything.
    /// </summary>
    public static int sell(GameData gd, Library l, Item item, int bagOrSoko)
    {
        int kagec = l.getItem(item, 8);
        gd.addGold(kagec);

        if (bagOrSoko == GameData.BAG)
        {
            gd.removeItemBag(item);
        }
        else if (bagOrSoko == GameData.SOKO)
        {
            gd.removeItemSoko(item);
        }
        return kagec;
    }

    private void sell_ef_start(string text)
    {
      sell_ef_on = true;
      sell_ef_time = 2;
      sell_ef_text = text;
    }

    private void sell_ef()
    {
      if(sell_ef_on == false) return;
      // Right-aligned box at 6 pixels per length2 unit, with a 10-pixel margin; text of width 10
      // gives w 60 and x 170.
      int w = 6*tCw.length2(sell_ef_text);
      int x = 240-w-10;
      int y = 185;
      tDd.setColor(g,61,63,66);
      tDd.fillRect(g, x, y, w+6, 15);
      tDd.setColor(g,255,255,255);
      tDd.drawString(g, sell_ef_text, x+3, y+2+12 );
      // Based on time rather than frames, so the toast lasts about 2 seconds at any frame rate.
      sell_ef_time -= Time.deltaTime;
      if(sell_ef_time <= 0)
      {
        sell_ef_on = false;
      }
    }

    //倉庫に送る
	private void toSoko()
    {
      Item it = selectItem();
      if(it != null)
      {
        // A false result means the destination is full; the item stays where it is and a message
        // is shown.
        if(gd.moveItem(it))
        {
          removeItemSort(it);
          offSub();
        }
        else
        {
          info("倉庫がいっぱいだ！");
        }
      }
    }

    //鞄へ送る
	private void toBag()
    {
      Item it = selectItem();
      if(it != null)
      {
        if(gd.moveSoko(it))
        {
          removeItemSort(it);
          offSub();
        }
        else
        {
          info("鞄がいっぱいだ！");
        }
      }
    }

    //道具を捨てる
    private void trash()
    {
      Item it = selectItem();
      if(it != null)
      {
        removeItem(it);
        offSub();
      }
    }

    /// <summary>
    /// The submenu always opens on its first entry (equip).
    /// </summary>
    private void onSub()
    {
      on_sub = true;
      select_sub = 0;
    }

    private void offSub()
    {
      on_sub = false;
    }
    
    /// <summary>
    /// The slot picker always opens on slot 0.
    /// </summary>
    private void onSubM()
    {
      on_sub_magic = true;
      select_sub_magic = 0;
    }
    
    private void offSubM()
    {
      on_sub_magic = false;
    }
}
