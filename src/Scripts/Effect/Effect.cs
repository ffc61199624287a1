//エフェクト用の名前空間（Dangeon.csが using Effect; している）
namespace Effect {
}
