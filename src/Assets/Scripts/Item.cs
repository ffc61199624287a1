/// <summary>
/// Holds an item's id and level, and resolves its group values from the Library item table reached
/// through GameData. group comes from column 10, and group2 from column 18 only when group is below
/// 4. The copy constructor copies just id and lv, leaving the other fields at their defaults.
/// GetSEquip localizes the shared label array in place on its first call.
/// </summary>
public class Item
{
	public static int G_EQUIP = 1;

	public static int G_ITEM = 2;

	public static int G_KEY = 3;

	public static int G_ALCHEMY = 4;

	public static int G_ = 0;

	public static int GE_POWER = 0;

	public static int GE_GARD = 1;

	public static int GE_SERCH = 2;

	public static int GE_GARDM = 3;

	public static string[] S_EQUIP = new string[4] { "力", "守", "探", "魔" };

	public int id;

	public int lv;

	public int group;

	public int group2;

	public int bag;

	public bool autosell;

	public bool autosell_setok;

	public int index = -1;

	private static bool s_equip_localized;

	private Library l;

	public Item(GameData gd, int id, int lv)
	{
		this.id = id;
		this.lv = lv;
		l = gd.l;
		setGroup();
	}

	public Item(GameData gd, Item it)
	{
		id = it.id;
		lv = it.lv;
		l = gd.l;
		setGroup();
	}

	public static string GetSEquip(int index)
	{
		if (!s_equip_localized)
		{
			for (int i = 0; i < S_EQUIP.Length; i++)
			{
				S_EQUIP[i] = Localize.GetLocalize(S_EQUIP[i]);
			}
			s_equip_localized = true;
		}
		return S_EQUIP[index];
	}

	private void setGroup()
	{
		group = l.getItem(id, 10);
		if (group < 4)
		{
			group2 = l.getItem(id, 18);
		}
	}

	public void setIndex(int x)
	{
		index = x;
	}

	public int getP()
	{
		int item = l.getItem(this, 19);
		// The per-level bonus is 10% of the base with a minimum of 1. Base 25 at level 3 gives 25
		// + 2 * 2 = 29.
		int num = item * 10 / 100;
		if (num == 0)
		{
			num = 1;
		}
		return item + num * (lv - 1);
	}

	public int getP(int x)
	{
		// A zero base stays 0 at any level, while getP() has no such check.
		if (x == 0)
		{
			return 0;
		}
		int num = x * 10 / 100;
		if (num == 0)
		{
			num = 1;
		}
		return x + num * (lv - 1);
	}
}
