/*
 * Shows one of three inspector strings in the Text on this object, chosen from the language that
 * LanguageData reports. up can be called again to refresh the text after the language changes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 文字に日本語メッセージを英語メッセージを指定しておき、配置したゲームオブジェクトの言語設定を見てメッセージを切り替える。
/// </summary>
public class UITextJpOrEn : MonoBehaviour
{

    [Multiline]
    public string japanese = string.Empty;
    [Multiline]
    public string english = string.Empty;
    [Multiline]
    public string chinese = string.Empty;


    private Text text;
    private bool englishstate = false;
    private int skip = 200;
    private int skip_c = 0;

    // Use this for initialization
    void Start()
    {
        if (text == null)
        {
            text = gameObject.GetComponent<Text>();
        }
        up();
    }
    
    public void up()
    {
        // Looked up here as well, so up works if it is called before Start.
        if (text == null)
        {
            text = gameObject.GetComponent<Text>();
        }

        //中国優先
        if (LanguageData.IsLaunguage(SystemLanguage.Chinese))
        {
            text.text = chinese;
            // An empty Chinese string falls back to English.
            if (text.text.Length == 0)
            {
                text.text = english;
            }
        }
        else
        {
            if (LanguageData.IsJapanese() == false)
            {

                text.text = english;
            }
            else
            {
                text.text = japanese;
            }
        }
        // True for every non-Japanese language, Chinese included.
        englishstate = !LanguageData.IsJapanese();
    }
}
