/// <summary>
/// Supplies resource folder paths built on one root string, helpers that allocate and reset jagged
/// arrays of int, string, bool and double, and frame-increment helpers. The frame-increment helpers
/// scale Unity's frame time against a 40 frames per second baseline, so per-frame steps can be
/// multiplied when frames run long.
/// </summary>
public class Etc {

	/// <summary>
	/// Seconds per frame at the 40 frames per second baseline, 0.025; the frame-increment helpers
	/// divide Unity's deltaTime by it.
	/// </summary>
	private static float defaultFrameRate = 1.0f/40.0f;

	public Etc() {}

	//root_path
	public static string getRootPath() {
		// Every path getter below appends one folder name and a trailing slash to this root, so
		// changing it changes every path these getters return.
		return "EvteDor/res_fix/";
	}

	//data_path
	public static string getDataPath() {
		return getRootPath() + "data/";
	}
	//event_path
	public static string getEventPath() {
		return getRootPath() + "Event/";
	}
	//img_path
	public static string getImagePath() {
		return getRootPath() + "img/";
	}
	//map_path
	public static string getMapDataPath() {
		return getRootPath() + "MapData/";
	}
	//sound_path
	public static string getSoundPath() {
		return getRootPath() + "sound/";
	}
	//sys_path
	public static string getSysPath() {
		return getRootPath() + "sys/";
	}

	/// <summary>
	/// Allocates num rows of num2 elements each as a jagged array, all zero; newString, newBool and
	/// newDouble follow the same pattern for their types, with strings starting as null.
	/// </summary>
	public static int[][] newInt(int num ,int num2) {
		int[][] p = new int[num][];
		for(int i = 0; i < p.Length; i++) {
			p[i] = new int[num2];
		}
		return p;
	}

	/// <summary>
	/// Builds num by num2 by num3 levels; the inner bound p[0].Length equals num2 because every row
	/// gets the same length, and with num equal to 0 the outer loop never reads p[0].
	/// </summary>
	public static int[][][] newInt(int num ,int num2, int num3) {
		int[][][] p = new int[num][][];
		for(int i = 0; i < p.Length; i++) {
			p[i] = new int[num2][];
			for(int j = 0; j < p[0].Length; j++) {
				p[i][j] = new int[num3];
			}
		}
		return p;
	}

	public static string[][] newString(int num ,int num2) {
		string[][] p = new string[num][];
		for(int i = 0; i < p.Length; i++) {
			p[i] = new string[num2];
		}
		return p;
	}

	public static string[][][] newString(int num ,int num2, int num3) {
		string[][][] p = new string[num][][];
		for(int i = 0; i < p.Length; i++) {
			p[i] = new string[num2][];
			for(int j = 0; j < p[0].Length; j++) {
				p[i][j] = new string[num3];
			}
		}
		return p;
	}

	public static bool[][] newBool(int num ,int num2) {
		bool[][] p = new bool[num][];
		for(int i = 0; i < p.Length; i++) {
			p[i] = new bool[num2];
		}
		return p;
	}

	public static bool[][][] newBool(int num ,int num2, int num3) {
		bool[][][] p = new bool[num][][];
		for(int i = 0; i < p.Length; i++) {
			p[i] = new bool[num2][];
			for(int j = 0; j < p[0].Length; j++) {
				p[i][j] = new bool[num3];
			}
		}
		return p;
	}

	public static double[][] newDouble(int num ,int num2) {
		double[][] p = new double[num][];
		for(int i = 0; i < p.Length; i++) {
			p[i] = new double[num2];
		}
		return p;
	}

	public static double[][][] newDouble(int num ,int num2, int num3) {
		double[][][] p = new double[num][][];
		for(int i = 0; i < p.Length; i++) {
			p[i] = new double[num2][];
			for(int j = 0; j < p[0].Length; j++) {
				p[i][j] = new double[num3];
			}
		}
		return p;
	}

	/// <summary>
	/// Clears in place instead of reallocating, so every holder of the same array sees the reset; a
	/// null argument or a null row throws NullReferenceException.
	/// </summary>
	public static void clearInt(int[][] x) {
		foreach(int[] p in x) {
			for(int i = 0; i < p.Length; i++) {
				p[i] = 0;
			}
		}
	}

	public static void clearInt(int[][][] x) {
		foreach(int[][] p in x) {
			foreach(int[] xx in p) {
				for(int i = 0; i < xx.Length; i++) {
					xx[i] = 0;
				}
			}
		}
	}

	/// <summary>
	/// The string overloads reset entries to null rather than to empty strings.
	/// </summary>
	public static void clearString(string[][] x) {
		foreach(string[] p in x) {
			for(int i = 0; i < p.Length; i++) {
				p[i] = null;
			}
		}
	}

	public static void clearString(string[][][] x) {
		foreach(string[][] p in x) {
			foreach(string[] xx in p) {
				for(int i = 0; i < xx.Length; i++) {
					xx[i] = null;
				}
			}
		}
	}

	public static void clearBool(bool[][] x) {
		foreach(bool[] p in x) {
			for(int i = 0; i < p.Length; i++) {
				p[i] = false;
			}
		}
	}

	/// <summary>
	/// This clearInt overload takes a bool[][][] and sets every element to false, matching
	/// clearBool for two levels.
	/// </summary>
	public static void clearInt(bool[][][] x) {
		foreach(bool[][] p in x) {
			foreach(bool[] xx in p) {
				for(int i = 0; i < xx.Length; i++) {
					xx[i] = false;
				}
			}
		}
	}

	public static void clearDouble(double[][] x) {
		foreach(double[] p in x) {
			for(int i = 0; i < p.Length; i++) {
				p[i] = 0.0;
			}
		}
	}

	public static void clearDouble(double[][][] x) {
		foreach(double[][] p in x) {
			foreach(double[] xx in p) {
				for(int i = 0; i < xx.Length; i++) {
					xx[i] = 0.0;
				}
			}
		}
	}

	/// <summary>
	/// Truncates deltaTime / 0.025 to whole frames and never returns less than 1; for example
	/// deltaTime 0.06 gives 2.4, returned as 2, and deltaTime 0.016 gives 0.64, raised to 1.
	/// </summary>
	public static int getFrameIncrement() {
		int inc = (int) (UnityEngine.Time.deltaTime / defaultFrameRate); 
		if(inc < 1)
			inc = 1;
		return inc;
	}

	/// <summary>
	/// Divides a frame count by the current increment and keeps at least 1; the divisor is never
	/// below 1, so there is no division by zero. Frame 10 with increment 2 gives 5, while frame 1
	/// with increment 2 gives 0, raised to 1.
	/// </summary>
	public static int getFrameIncrement(int frame) {
		int inc = frame / getFrameIncrement();
		if(inc < 1)
			inc = 1;
		return inc;
	}
	
		
	/// <summary>
	/// Unrounded and unclamped, so the result falls below 1 when frames are shorter than 0.025 s;
	/// deltaTime 0.0125 gives 0.5.
	/// </summary>
	public static float getFrameIncrementF() {
		return UnityEngine.Time.deltaTime / defaultFrameRate; 
	}

}
