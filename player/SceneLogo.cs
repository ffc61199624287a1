/*
 * Builds the "logo" scene: a canvas carrying LogoCtr, with its fields filled by named children and
 * its buttons wired to LogoCtr methods. The data transfer window, the ID and password input
 * window, the loading text and the notice start hidden. The language chooser is added after
 * Button_base exists, because buildLanguageChange looks that button up. The logo object with its
 * Animator and LogoAnime comes last.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// シーン"logo": LogoCtr とインスペクタで渡していたもの。スタートボタン、引き継ぎボタン(スマホとエディタだけ)、引き継ぎウインドウ
// (発行したID・パスワードの欄、発行・引き継ぎ・戻るボタン)、ID・パスワード入力ウインドウ、通信中表示、お知らせ。
public static partial class Scenes {
	static partial void buildLogo() {
		GameObject canvas = canvasObject("Canvas");
		LogoCtr c = canvas.AddComponent<LogoCtr>();
		GameObject button(GameObject parent, string name, UnityAction click) {
			GameObject ob = child(parent, name);
			ob.AddComponent<Button>().onClick.AddListener(click);
			return ob;
		}
		InputField input(GameObject parent, string name) { return child(parent, name).AddComponent<InputField>(); }
		button(canvas, "Button_start", c.buttonPushStart);
		c.ob_basebutton = button(canvas, "Button_base", c.buttonBase);
		c.ob_window = child(canvas, "Window");
		c.input_id = input(c.ob_window, "InputField_id");
		c.input_pass = input(c.ob_window, "InputField_pass");
		button(c.ob_window, "Button_pass", c.buttonPass);
		button(c.ob_window, "Button_move", c.buttonMove);
		button(c.ob_window, "Button_back", c.buttonBack);
		c.ob_inputwindow_move = child(canvas, "InputWindow");
		c.input_id_move = input(c.ob_inputwindow_move, "InputField_id_move");
		c.input_pass_move = input(c.ob_inputwindow_move, "InputField_pass_move");
		button(c.ob_inputwindow_move, "Button_ok", c.buttonInputWindowOK);
		button(c.ob_inputwindow_move, "Button_cancel", c.buttonInputWindowCancel);
		c.ob_loading = child(canvas, "Loading");
		child(c.ob_loading, "Text_loading").AddComponent<Text>().text = "Now Loading...";
		c.ob_notice = child(canvas, "Notice");
		c.text_notice = child(c.ob_notice, "Text_notice").AddComponent<Text>();
		button(c.ob_notice, "Button_notice", c.buttonNoticeEnd);
		// All four windows start hidden.
		foreach(GameObject ob in new[] { c.ob_window, c.ob_inputwindow_move, c.ob_loading, c.ob_notice }) ob.SetActive(false);
		buildLanguageChange(canvas);
		GameObject logo = child(canvas, "Logo");
		logo.AddComponent<Animator>();
		logo.AddComponent<LogoAnime>();
	}
}
