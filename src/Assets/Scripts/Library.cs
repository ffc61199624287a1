/*
 * Loads five comma-separated tables when constructed and answers lookups into them. The exp and
 * object tables are shared, while the item, enemy and skill tables take the language tale suffix.
 * The item, skill, enemy and object lookups scan for a row whose column 0 equals the id. The exp
 * lookup takes the first row whose column 0 is at least the id. Lookups return null when no row
 * matches, and the string and int accessors index straight into the result. getExpNext and
 * getExpEnemy interpolate linearly between neighboring exp rows.
 */
using System;

public class Library
{
	public string[][] item;

	public string[][] enemy;

	public string[][] skill;

	public string[][] exp;

	public string[][] objectt;

	private tips_Doja3_work tDw = new tips_Doja3_work();

	private tips_CLDC1_work tCw = new tips_CLDC1_work();

	private tips_CLDC1_240 tC2 = new tips_CLDC1_240();

	private tips_txt_load ttl = new tips_txt_load();

	public Library()
	{
		load();
	}

	private void load()
	{
		exp = loadFile("data/expData.csv");
		objectt = loadFile("data/objectData.csv");
		string tale = LanguageData.GetTale();
		item = loadFile("data/itemData" + tale + ".csv");
		enemy = loadFile("data/enemyData" + tale + ".csv");
		skill = loadFile("data/skillData" + tale + ".csv");
	}

	/// <summary>
	/// Uses the same filtering as the swap screen: trimmed lines under 2 characters or starting
	/// with // are skipped, and kept rows are packed in file order.
	/// </summary>
	private string[][] loadFile(string path)
	{
		string src = ttl.load_txt(path);
		string[] array = tCw.split(src, "\n");
		string[][] array2 = new string[array.Length][];
		int num = 0;
		int num2 = 0;
		while (true)
		{
			if (num2 < array2.Length)
			{
				array[num2] = array[num2].Trim();
				if (array[num2].Length < 2)
				{
					num2++;
					continue;
				}
				if (ExtentionMethod.indexOf(array[num2], "//") == 0)
				{
					num2++;
					continue;
				}
				array2[num] = tCw.split(array[num2], ",");
				num++;
				num2++;
				continue;
			}
			string[][] array3 = new string[num][];
			for (int i = 0; i < array3.Length; i++)
			{
				array3[i] = array2[i];
			}
			return array3;
		}
	}

	public int getExpNext(int lv)
	{
		if (lv == 1)
		{
			return tCw.parse(exp[0][3]);
		}
		int num = 0;
		while (true)
		{
			// Finds the first row whose column 4 level is at least lv, then interpolates column 3
			// from the previous row. With previous (10, 1000), this (20, 3000) and lv 15, the
			// result is 1000 + 2000 / 10 * 5 = 2000, with the step truncated by integer division
			// before it is multiplied.
			if (num < exp.Length)
			{
				int num2 = tCw.parse(exp[num][4]);
				if (lv <= num2)
				{
					int num3 = tCw.parse(exp[num][3]);
					int num4 = tCw.parse(exp[num - 1][3]);
					int num5 = tCw.parse(exp[num][4]);
					int num6 = num4 + (num3 - num4) / (num5 - tCw.parse(exp[num - 1][4])) * (lv - tCw.parse(exp[num - 1][4]));
					// When lv lands exactly on the row's level, that row's value is used as is,
					// without the truncated step.
					if (num5 - lv == 0)
					{
						num6 = num3;
					}
					return num6;
				}
				num++;
				continue;
			}
			// A level beyond every row returns 0.
			return 0;
		}
	}

	public int getExpEnemy(int x, int ff)
	{
		// Percentage multipliers picked by x. For example, x = 2 scales the base by 170%.
		int[] array = new int[6]
		{
			50,
			100,
			170,
			250,
			500,
			5000
		};
		int num = getExp(ff, 2);
		// Floor 1 and multiples of 10 use the table value directly. Floors 201 to 210 interpolate
		// from the floor-1 value. Any other floor moves ff % 10 tenths from floor ff - 10 (at
		// least 1) toward ff. For ff 15 that is getExp(5) + (getExp(15) - getExp(5)) / 10 * 5.
		if (ff == 1)
		{
			num = getExp(1, 2);
		}
		else if (ff >= 201 && ff <= 210)
		{
			num = ((ff % 10 != 0) ? (getExp(1, 2) + (getExp(ff, 2) - getExp(1, 2)) / 10 * (ff % 10)) : getExp(ff, 2));
		}
		else if (ff % 10 == 0)
		{
			num = getExp(ff, 2);
		}
		else
		{
			int num2 = ff - 10;
			if (num2 <= 0)
			{
				num2 = 1;
			}
			num = getExp(num2, 2) + (getExp(ff, 2) - getExp(num2, 2)) / 10 * (ff % 10);
		}
		// A base of 40 with x = 0 gives 40 * 50 / 100 = 20, and the result is held at no less than
		// 1.
		num = num * array[x] / 100;
		if (num < 1)
		{
			num = 1;
		}
		return num;
	}

	public string[] getExpData(int id)
	{
		int num = 0;
		while (true)
		{
			if (num < exp.Length)
			{
				// Exp ids act as upper bounds, so rows must be in ascending id order for a range
				// to map to the right row.
				if (id <= Integer.parseInt(exp[num][0]))
				{
					break;
				}
				num++;
				continue;
			}
			return null;
		}
		return exp[num];
	}

	public string getExpS(int id, int index)
	{
		return getExpData(id)[index];
	}

	public int getExp(int id, int index)
	{
		return Integer.parseInt(getExpS(id, index));
	}

	public string[] getItemData(int id)
	{
		int num = 0;
		while (true)
		{
			if (num < item.Length)
			{
				// Exact match only. If ids repeat, the first such row wins.
				if (id == Integer.parseInt(item[num][0]))
				{
					break;
				}
				num++;
				continue;
			}
			return null;
		}
		return item[num];
	}

	/// <summary>
	/// The Item and MapChara overloads forward by id.
	/// </summary>
	public string[] getItemData(Item i)
	{
		return getItemData(i.id);
	}

	public string getItemS(int id, int index)
	{
		return getItemData(id)[index];
	}

	public int getItem(int id, int index)
	{
		return Integer.parseInt(getItemS(id, index));
	}

	public string getItemS(Item i, int index)
	{
		return getItemS(i.id, index);
	}

	public int getItem(Item i, int index)
	{
		return getItem(i.id, index);
	}

	public string[] getSkillData(int id)
	{
		int num = 0;
		while (true)
		{
			if (num < skill.Length)
			{
				if (id == Integer.parseInt(skill[num][0]))
				{
					break;
				}
				num++;
				continue;
			}
			return null;
		}
		return skill[num];
	}

	public string getSkillS(int id, int index)
	{
		return getSkillData(id)[index];
	}

	public int getSkill(int id, int index)
	{
		return Integer.parseInt(getSkillS(id, index));
	}

	public string[] getEnemyData(int id)
	{
		int num = 0;
		while (true)
		{
			if (num < enemy.Length)
			{
				if (id == Integer.parseInt(enemy[num][0]))
				{
					break;
				}
				num++;
				continue;
			}
			return null;
		}
		return enemy[num];
	}

	public string[] getEnemyData(MapChara i)
	{
		return getEnemyData(i.e_id);
	}

	public string getEnemyS(int id, int index)
	{
		return getEnemyData(id)[index];
	}

	public int getEnemy(int id, int index)
	{
		return Integer.parseInt(getEnemyS(id, index));
	}

	public string getEnemyS(MapChara i, int index)
	{
		return getEnemyS(i.e_id, index);
	}

	public int getEnemy(MapChara i, int index)
	{
		return getEnemy(i.e_id, index);
	}

	public string[] getObjectData(int id)
	{
		int num = 0;
		while (true)
		{
			if (num < objectt.Length)
			{
				if (id == Integer.parseInt(objectt[num][0]))
				{
					break;
				}
				num++;
				continue;
			}
			return null;
		}
		return objectt[num];
	}

	public string getObjectS(int id, int index)
	{
		return getObjectData(id)[index];
	}

	public int getObject(int id, int index)
	{
		return Integer.parseInt(getObjectS(id, index));
	}
}
