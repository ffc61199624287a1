//エフェクト用の名前空間（Dangeon.csが using Effect; している。中の型はどこからも使われていない）
namespace Effect {
	static class EffectNamespace {
	}
}
