/*
 * Lets the player pick a display language from a row of buttons and keeps the choice both in a
 * file and in a static field that other code queries. On Start it loads the file, or picks a
 * default when none exists. It then labels each button, wires its click to ButtonTap and tints the
 * active one. LanguageData holds the choice twice: the serialized language field, and
 * languageStatic, which IsLaunguage, IsJapanese and GetTale read. AfterLoad and SetLanguage keep
 * the two equal, and the file is written only when End closes the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageChange : MonoBehaviour
{
    public GameObject window;
    public Text mainButton;
    public Button[] buttons;
    public SystemLanguage[] langs;
    public UITextJpOrEn savedatamoveButton;
    private LanguageData d;
    private string SavePath = "Language.dat";

    void Start()
    {
        Load();
        ChangeMainButtonText(d.language);
        FirstSettingOfButtons();
        savedatamoveButton.up();
    }

    public void Open()
    {
        window.SetActive(true);
    }
    public void End()
    {
        Save();
        window.SetActive(false);
    }

    /// <summary>
    /// buttons and langs are paired by index, so langs needs at least as many entries as buttons. i
    /// is copied into hensuu because the lambda would otherwise capture the shared loop variable,
    /// and every button would pass buttons.Length.
    /// </summary>
    private void FirstSettingOfButtons()
    {
        for(int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponentInChildren<Text>().text = langs[i].ToString();
            int hensuu = i;
            buttons[i].onClick.AddListener(() => { ButtonTap(hensuu); });
        }

        UpColorOfButtons();
    }

    /// <summary>
    /// The static language changes at once, so savedatamoveButton.up and any later checks see it.
    /// The choice reaches the file only when End runs.
    /// </summary>
    public void ButtonTap(int index)
    {
        SystemLanguage l = langs[index];
        ChangeMainButtonText(l);
        d.SetLanguage(l);
        UpColorOfButtons();
        savedatamoveButton.up();
    }
    private void ChangeMainButtonText(SystemLanguage l)
    {
        mainButton.text = l.ToString();
    }

    /// <summary>
    /// The active language turns light blue and the rest white. Because IsLaunguage groups the
    /// Chinese variants, selecting any Chinese variant lights every Chinese button.
    /// </summary>
    private void UpColorOfButtons()
    {
        for(int i = 0; i < buttons.Length; i++)
        {
            UnityEngine.UI.Image img = buttons[i].GetComponent<UnityEngine.UI.Image>();
            if (LanguageData.IsLaunguage(langs[i]))
            {
                img.color = new Color(184/255f, 223 / 255f, 1);
            }
            else
            {
                img.color = Color.white;
            }
        }
    }


    private void Save()
    {
        MyWork.saveDmobileStatic(SavePath, Json.JsonMapper.ToJson(d));
    }
    /// <summary>
    /// With no file, AfterLoad first copies the system-language default into languageStatic. For
    /// example, a ChineseTraditional device gets Chinese, and an English device falls back to
    /// Japanese.
    /// </summary>
    private void Load()
    {
        if (!MyWork.isDFileStatic(SavePath))
        {
            d = new LanguageData();
            d.AfterLoad();
            if (LanguageData.IsLaunguage(SystemLanguage.Chinese))
            {
                d.SetLanguage(SystemLanguage.Chinese);
            }
            else
            {
                d.SetLanguage(SystemLanguage.Japanese);
            }
            return;
        }

        // Loading sets only the instance field, so AfterLoad copies it into the static field that
        // the rest of the code reads.
        d = Json.JsonMapper.ToObject<LanguageData>(MyWork.loadDmobileStatic(SavePath));
        d.AfterLoad();

    }
}

public class LanguageData
{
    public SystemLanguage language = Application.systemLanguage;
    private static SystemLanguage languageStatic = Application.systemLanguage;

    public LanguageData()
    {

    }
    public void AfterLoad()
    {
        languageStatic = this.language;
    }

    public void SetLanguage(SystemLanguage l)
    {
        language = languageStatic = l;
    }

    /// <summary>
    /// Chinese, ChineseSimplified and ChineseTraditional count as one. With languageStatic
    /// ChineseSimplified, IsLaunguage(Chinese) is true. Every other language must match exactly.
    /// </summary>
    public static bool IsLaunguage(SystemLanguage l)
    {
        if(l == SystemLanguage.ChineseSimplified ||
            l == SystemLanguage.ChineseTraditional ||
            l == SystemLanguage.Chinese)
        {
            if (languageStatic == SystemLanguage.ChineseSimplified ||
                languageStatic == SystemLanguage.ChineseTraditional ||
                languageStatic == SystemLanguage.Chinese)
            {
                return true;
            }
        }

        if (l == languageStatic) return true;
        return false;
    }
    public static bool IsJapanese()
    {
        if (languageStatic == SystemLanguage.Japanese)return true;
        return false;
    }
    public static string GetTale()
    {
        return GetTale(languageStatic);
    }
    /// <summary>
    /// Gives "_cn" for any Chinese variant and an empty suffix for Japanese and every other
    /// language.
    /// </summary>
    public static string GetTale(SystemLanguage l)
    {
        string civ = "_";
        switch (l)
        {
            case SystemLanguage.Japanese: return string.Empty;
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                return civ + "cn";
            default: return string.Empty;
        }
    }
}
