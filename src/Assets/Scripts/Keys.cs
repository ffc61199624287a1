/// <summary>
/// Keeps the last key code in KEY (set by input) and a second code in KEY2 (set by input2), and
/// answers per-key queries. The KEY queries without a pad suffix consume the key: on a match they
/// reset it to the sentinel, so only the first matching query in a frame sees it. The pad-suffixed
/// KEY queries only peek. Mixed-case queries such as Up also accept the digit aliases 2, 8, 4, 6
/// and 5, while the all-caps ones accept only the dedicated key.
/// </summary>
public class Keys
{
	/// <summary>
	/// Stored when no key is pending. The queries compare only against the D_ codes, so the
	/// sentinel matches nothing unless a D_ field equals -222.
	/// </summary>
	public static int KEY_RESET_VALUE = -222;

	public int KEY = KEY_RESET_VALUE;

	public int KEY2 = KEY_RESET_VALUE;

	/// <summary>
	/// These are instance fields copied from Display constants, so reassigning one remaps that
	/// query for this Keys object only.
	/// </summary>
	public int D_SELECT = Display.KEY_SELECT;

	public int D_DOWN = Display.KEY_DOWN;

	public int D_UP = Display.KEY_UP;

	public int D_LEFT = Display.KEY_LEFT;

	public int D_RIGHT = Display.KEY_RIGHT;

	public int D_0 = Display.KEY_0;

	public int D_1 = Display.KEY_1;

	public int D_2 = Display.KEY_2;

	public int D_3 = Display.KEY_3;

	public int D_4 = Display.KEY_4;

	public int D_5 = Display.KEY_5;

	public int D_6 = Display.KEY_6;

	public int D_7 = Display.KEY_7;

	public int D_8 = Display.KEY_8;

	public int D_9 = Display.KEY_9;

	public int D_AST = Display.KEY_ASTERISK;

	public int D_POU = Display.KEY_POUND;

	public int D_SOFT1 = Display.KEY_SOFT1;

	public int D_SOFT2 = Display.KEY_SOFT2;

	/// <summary>
	/// Overwrites any unconsumed key, so only the latest press is kept.
	/// </summary>
	public void input(int k)
	{
		KEY = k;
	}

	public void reset()
	{
		KEY = KEY_RESET_VALUE;
	}

	/// <summary>
	/// Resets on a match, so a second SOFT1() call in the same frame returns false.
	/// </summary>
	public bool SOFT1()
	{
		if (KEY == D_SOFT1)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool SOFT2()
	{
		if (KEY == D_SOFT2)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool Select()
	{
		// Digit 5 also counts as select, so a num5() check after a successful Select() in the same
		// frame sees nothing.
		if (KEY == D_SELECT || KEY == D_5)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool Down()
	{
		if (KEY == D_DOWN || KEY == D_8)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool Left()
	{
		if (KEY == D_LEFT || KEY == D_4)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool Up()
	{
		if (KEY == D_UP || KEY == D_2)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool Right()
	{
		if (KEY == D_RIGHT || KEY == D_6)
		{
			reset();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Accepts only the dedicated select key, with no digit alias.
	/// </summary>
	public bool SELECT()
	{
		if (KEY == D_SELECT)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool UP()
	{
		if (KEY == D_UP)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool DOWN()
	{
		if (KEY == D_DOWN)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool LEFT()
	{
		if (KEY == D_LEFT)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool RIGHT()
	{
		if (KEY == D_RIGHT)
		{
			reset();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Each digit and symbol query consumes only its own code.
	/// </summary>
	public bool num0()
	{
		if (KEY == D_0)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool num1()
	{
		if (KEY == D_1)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool num2()
	{
		if (KEY == D_2)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool num3()
	{
		if (KEY == D_3)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool num4()
	{
		if (KEY == D_4)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool num5()
	{
		if (KEY == D_5)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool num6()
	{
		if (KEY == D_6)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool num7()
	{
		if (KEY == D_7)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool num8()
	{
		if (KEY == D_8)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool num9()
	{
		if (KEY == D_9)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool AST()
	{
		if (KEY == D_AST)
		{
			reset();
			return true;
		}
		return false;
	}

	public bool POU()
	{
		if (KEY == D_POU)
		{
			reset();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Peeks without resetting, so a consuming query afterwards still sees the key.
	/// </summary>
	public bool UPpad()
	{
		if (KEY == D_UP)
		{
			return true;
		}
		return false;
	}

	public bool DOWNpad()
	{
		if (KEY == D_DOWN)
		{
			return true;
		}
		return false;
	}

	public bool LEFTpad()
	{
		if (KEY == D_LEFT)
		{
			return true;
		}
		return false;
	}

	public bool RIGHTpad()
	{
		if (KEY == D_RIGHT)
		{
			return true;
		}
		return false;
	}

	public bool SELECTpad()
	{
		if (KEY == D_SELECT)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// KEY2 is a separate channel that none of its queries reset. It stays set until input2 or
	/// reset2 is called.
	/// </summary>
	public void input2(int k)
	{
		KEY2 = k;
	}

	public void reset2()
	{
		KEY2 = KEY_RESET_VALUE;
	}

	/// <summary>
	/// Same digit aliases as the KEY queries, but non-consuming.
	/// </summary>
	public bool SelectPad()
	{
		if (KEY2 == D_SELECT || KEY2 == D_5)
		{
			return true;
		}
		return false;
	}

	public bool DownPad()
	{
		if (KEY2 == D_DOWN || KEY2 == D_8)
		{
			return true;
		}
		return false;
	}

	public bool LeftPad()
	{
		if (KEY2 == D_LEFT || KEY2 == D_4)
		{
			return true;
		}
		return false;
	}

	public bool UpPad()
	{
		if (KEY2 == D_UP || KEY2 == D_2)
		{
			return true;
		}
		return false;
	}

	public bool RightPad()
	{
		if (KEY2 == D_RIGHT || KEY2 == D_6)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Exact-key KEY2 checks without digit aliases.
	/// </summary>
	public bool UPpad2()
	{
		if (KEY2 == D_UP)
		{
			return true;
		}
		return false;
	}

	public bool DOWNpad2()
	{
		if (KEY2 == D_DOWN)
		{
			return true;
		}
		return false;
	}

	public bool LEFTpad2()
	{
		if (KEY2 == D_LEFT)
		{
			return true;
		}
		return false;
	}

	public bool RIGHTpad2()
	{
		if (KEY2 == D_RIGHT)
		{
			return true;
		}
		return false;
	}

	public bool SELECTpad2()
	{
		if (KEY2 == D_SELECT)
		{
			return true;
		}
		return false;
	}

	public bool num0pad2()
	{
		if (KEY2 == D_0)
		{
			return true;
		}
		return false;
	}

	public bool num1pad2()
	{
		if (KEY2 == D_1)
		{
			return true;
		}
		return false;
	}

	public bool num2pad2()
	{
		if (KEY2 == D_2)
		{
			return true;
		}
		return false;
	}

	public bool num3pad2()
	{
		if (KEY2 == D_3)
		{
			return true;
		}
		return false;
	}

	public bool num4pad2()
	{
		if (KEY2 == D_4)
		{
			return true;
		}
		return false;
	}

	public bool num5pad2()
	{
		if (KEY2 == D_5)
		{
			return true;
		}
		return false;
	}

	public bool num6pad2()
	{
		if (KEY2 == D_6)
		{
			return true;
		}
		return false;
	}

	public bool num7pad2()
	{
		if (KEY2 == D_7)
		{
			return true;
		}
		return false;
	}

	public bool num8pad2()
	{
		if (KEY2 == D_8)
		{
			return true;
		}
		return false;
	}

	public bool num9pad2()
	{
		if (KEY2 == D_9)
		{
			return true;
		}
		return false;
	}

	public bool ASTpad2()
	{
		if (KEY2 == D_AST)
		{
			return true;
		}
		return false;
	}

	public bool POUpad2()
	{
		if (KEY2 == D_POU)
		{
			return true;
		}
		return false;
	}
}
