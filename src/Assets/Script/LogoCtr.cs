/*
 * Title-screen controller that starts the game and runs the transfer UI on top of DataMoving.
 * Update calls passLoop, moveLoop and move2Loop every frame, and the private scene decides which
 * one polls move. Each loop checks isError and then isEnd, returns to BASE and shows a notice. A
 * transfer takes two steps: after a successful move, the same ID and pass from temp_moveid and
 * temp_movepass are sent again through moving2, and only its success shows the completion notice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/*
    データの引き継ぎに関してその１

    データを引き継ぐ為にはまずIDとパスワードを発行しないといけない。
    発行ボタンで専用のIDとパスワードが貰える。(制限時間を1時間設けた)
    貰ったら引き継ぎ先で引き継ぎボタンから入力しデータが移せる。
        引き継ぎが完了したら発行したIDとパスワードはサーバーから消えてもう一度入力はできない。

　　データの管理はサーバー上で行われる。ゲーム内にはIDとパスワードを皆にバレないように
    暗号に保存しちゃんと動くようにするところまで行う。

　　データの使用法は大まかに以下のような手順になる。
    ゲームの最初に呼ぶデータ引き継ぎの為のクラスが引き継ぎをサーバーから取ってきて
    ローカルに保存する。
*/


public class LogoCtr : MonoBehaviour {
    /// <summary>
    /// When true, buttonPass skips the one-hour limit.
    /// </summary>
    private bool debug_no_limittime = false;

    private MyWork w;

    public GameObject ob_basebutton;
    public GameObject ob_window;
    public InputField input_id;
    public InputField input_pass;
    public GameObject ob_loading;
    public GameObject ob_notice;
    public Text text_notice;

    private DataMoving move;

    private Scene scene = Scene.NONE;       //全て通信ハンドリング用。どのシーンで通信しているか

    public GameObject ob_inputwindow_move;
    public InputField input_id_move;
    public InputField input_pass_move;

    private string php_id = "YOUR_APP_ID";
    private string php_pass = "YOUR_APP_PASSWORD";
    private string php_url = "https://server.example/unity/mobile/evtedor/moving.php";
    private string path_save = "save";

    private string temp_moveid = string.Empty;
    private string temp_movepass = string.Empty;

    private enum Scene
    {
        NONE,
        BASE,
        PASS,
        MOVE,
        MOVE2,
    }
    /// <summary>
    /// Every scene change hides the loading overlay. That is why callers that start a request turn
    /// it back on after calling setScene.
    /// </summary>
    private void setScene(Scene s)
    {
        scene = s;
        ob_loading.SetActive(false);
    }
    private bool isScene(Scene s)
    {
        return s == this.scene;
    }

    // Use this for initialization
    void Start () {

        // The transfer button is hidden on platforms that are neither phone nor editor.
        if (!MyWork.isPhoneOrEditor())
        {
            ob_basebutton.SetActive(false);
        }

        w = new MyWork();

        // The constructor loads the stored file, so the fields show the last issued ID and pass,
        // or empty text if none exists.
        move = new DataMoving(php_id, php_pass, php_url, string.Empty, path_save);
        input_id.text = move.data.moveid;
        input_pass.text = move.data.movepass;
    }
	
	// Update is called once per frame
	void Update () {
        // On Android the back key quits the app.
        if(
            Application.platform == RuntimePlatform.Android && 
            Input.GetKey(KeyCode.Escape)
        )
        {
            Application.Quit();
        }

        passLoop();
        moveLoop();
        move2Loop();
    }

    void OnGUI()
    {
    }


    public void buttonPushStart()
    {
        ob_loading.SetActive(true);
        SceneManager.LoadScene("main");
    }


    /// <summary>
    /// Closes the window only in BASE, so it cannot be dismissed while a request is running.
    /// </summary>
    public void buttonBack()
    {
        if (isScene(Scene.BASE))
        {
            ob_window.SetActive(false);
        }
    }
    /// <summary>
    /// Passing true includes inactive children, so every label in the window follows the current
    /// language.
    /// </summary>
    public void buttonBase()
    {
        ob_window.SetActive(true);
        setScene(Scene.BASE);

        foreach (UITextJpOrEn t in ob_window.GetComponentsInChildren<UITextJpOrEn>(true))
        {
            t.up();
        }
    }
    /// <summary>
    /// Order is network check, then hour limit, then request. The limit reads data.lasttime, which
    /// moves only on a successful issue, so a failed attempt does not start a new wait.
    /// </summary>
    public void buttonPass()
    {
        if (!isNet()) return;  //通信の必要がある所は通信チェックに引っかかる仕組みにしておく

        if (!debug_no_limittime && !move.isPassedEntryTime())
        {
            showNotice(Localize.GetLocalize("パスワードの発行は連続でできません。\n1時間の間隔をあけて操作してください。"));
            return;
        }

        setScene(Scene.PASS);
        ob_loading.SetActive(true);
        move.entry();
    }
    private void passLoop()
    {
        if (!isScene(Scene.PASS)) return;

        // isError is checked before isEnd because a transport failure never makes isEnd true. The
        // failing isEnd call stores the error reply, and isError reports it on the next frame.
        if (move.isError())
        {
            showNotice(Localize.GetLocalize("通信エラーです"));
            setScene(Scene.BASE);
            return;
        }
        if(move.isEnd())
        {

            setScene(Scene.BASE);

            DataMoving.ErrorCode ret = move.getErrorCode();
            // Any server error code during an issue gets the generic notice.
            if(ret != DataMoving.ErrorCode.NONE)
            {
                showNotice(Localize.GetLocalize("通信エラーです"));
                return;
            }

            input_id.text = move.data.moveid;
            input_pass.text = move.data.movepass;
            string text = Localize.GetLocalize("ID・パスワードの発行が完了しました。もしくは引き継ぎセーブデータが最新のものになりました。");
            text = MyWork.SplitAndLine(text, 18);
            showNotice(text);
        }
    }

    public void buttonMove()
    {
        ob_inputwindow_move.SetActive(true);
    }

    /// <summary>
    /// The inputs are kept in the temp fields because the second step must resend the same pair.
    /// </summary>
    public void buttonInputWindowOK()
    {
        if (!isNet()) return;  //通信の必要がある所は通信チェックに引っかかる仕組みにしておく

        ob_inputwindow_move.SetActive(false);

        temp_moveid = input_id_move.text;
        temp_movepass = input_pass_move.text;
        move.moving(temp_moveid, temp_movepass);
        setScene(Scene.MOVE);
        ob_loading.SetActive(true);
    }
    public void buttonInputWindowCancel()
    {
        ob_inputwindow_move.SetActive(false);

        input_id_move.text = string.Empty;
        input_pass_move.text = string.Empty;
    }

    private void moveLoop()
    {

        if (!isScene(Scene.MOVE)) return;

        if (move.isError())
        {
            showNotice(Localize.GetLocalize("通信エラーです"));
            setScene(Scene.BASE);
            return;
        }
        if (move.isEnd())
        {
            setScene(Scene.BASE);

            DataMoving.ErrorCode ret = move.getErrorCode();
            // MOVEIDPASS_INPUT means a wrong pair and PASSEDWEEK means a pair older than a week.
            // Every other code gets the generic notice.
            if (ret != DataMoving.ErrorCode.NONE)
            {
                if (ret == DataMoving.ErrorCode.MOVEIDPASS_INPUT)
                    showNotice(Localize.GetLocalize("IDかパスワードが違います！"));
                else if (ret == DataMoving.ErrorCode.PASSEDWEEK)
                    showNotice(Localize.GetLocalize("IDパスワード発行から一週間が経過しているため、引き継ぎできません！"));
                else
                    showNotice(Localize.GetLocalize("通信エラーです！"));
                return;
            }

            // 引き継ぎのサーバーからデータ削除を呼び出す
            move.moving2(temp_moveid, temp_movepass);
            setScene(Scene.MOVE2);
            ob_loading.SetActive(true);
        }
    }
    private void move2Loop()
    {
        if (!isScene(Scene.MOVE2)) return;

        if (move.isError())
        {
            showNotice(Localize.GetLocalize("通信エラーです"));
            setScene(Scene.BASE);
            return;
        }
        if (move.isEnd())
        {
            setScene(Scene.BASE);

            DataMoving.ErrorCode ret = move.getErrorCode();
            // Only an ok reply to move2 shows the completion notice. Any code ends the transfer
            // with the generic notice.
            if (ret != DataMoving.ErrorCode.NONE)
            {
                showNotice(Localize.GetLocalize("通信エラーです"));
                return;
            }

            showNotice(Localize.GetLocalize("引き継ぎが完了しました！"));
            setScene(Scene.BASE);
        }
    }

    /// <summary>
    /// When there is no network it shows a notice and returns false, and callers return before
    /// touching the scene.
    /// </summary>
    private bool isNet()
    {
        if (!w.isNet())
        {
            string text = Localize.GetLocalize("ネットワークに繋がっていません。電波の良い所で操作してください。");
            text = MyWork.SplitAndLine(text, 18);
            showNotice(text);
            return false;
        }
        return true;
    }

    private void showNotice(string text)
    {
        text_notice.text = text;
        ob_notice.SetActive(true);
    }

    public void buttonNoticeEnd()
    {
        ob_notice.SetActive(false);
    }
}
