// The prefabs the code loads with Resources.Load("Prefabs/..."): each is built as the GameObjects the prefab held (the components
// and inspector fields the code reads, children named as the code finds them) and registered with the engine stand-in
// (UnityEngine.Host.registerPrefab). Each part is written in its own file beside this one.
public static partial class Prefabs {
	static partial void registerRanking();
	static partial void registerSettings();
	static partial void registerMedalShop();

	/// <summary>
	/// Partial methods that no file implements compile to nothing, so a part without its own file
	/// is skipped here without error.
	/// </summary>
	public static void registerAll() {
		registerRanking();
		registerSettings();
		registerMedalShop();
	}
}
