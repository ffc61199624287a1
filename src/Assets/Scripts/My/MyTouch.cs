//タッチ・フリック用。My.GameDataが作る（今はどこからも使われていない）
public class MyTouch {
}
