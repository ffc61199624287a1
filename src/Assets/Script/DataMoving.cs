/*
 * Keeps a transfer ID, password and last issue time in a local file, and runs the three server
 * requests of a save-data transfer: issue ("pass"), fetch ("move") and the follow-up "move2". Each
 * request method calls setScene to clear the previous reply and error code, then posts a form
 * through w. The caller polls isError and isEnd every frame until one answers. isEnd reads the
 * reply's "code". On success under ENTRY it stores the new ID, pass and time and rewrites the
 * file; under MOVE it writes the received bytes into the save folder.
 */
using System;
using UnityEngine;

public class DataMoving {

    private MyWork w;
    private string ID;
    private string pass;
    private string url;
    public Data data;
    private string rankingname;
    private string path_savefolder;

    private string data_file_name = "systemdm.dat";

    private Scene scene = Scene.NONE;

    private Json getjson = null;
    private ErrorCode errorcode = ErrorCode.NONE;

    /// <summary>
    /// ID and pass go into every form through makeCommonForm. A null rankingname becomes empty so
    /// the "n" field can still be added. path_savefolder is the folder that is packed for upload on
    /// ENTRY and written on MOVE.
    /// </summary>
    public DataMoving(string ID,string pass,string phpURL, string rankingname,string path_savefolder){

        w = new MyWork();

        this.ID = ID;
        this.pass = pass;
        this.url = phpURL;
        this.rankingname = rankingname;
        if (this.rankingname == null) this.rankingname = string.Empty;
        this.path_savefolder = path_savefolder;

        loadData();
    }

    private string getAngoPass()
    {
        return "REPLACE_WITH_32_CHAR_KEY________";
    }
    private string getAngoIV()
    {
        return "REPLACE_WITH_32_CHAR_IV_________";
    }



    /// <summary>
    /// Turns data into JSON, runs it through w.ango with the pass/IV pair and writes it under
    /// data_file_name. loadData reverses these steps with the same pair, so the two methods must
    /// change together.
    /// </summary>
    private void saveData()
    {
        w.saveDmobile(data_file_name,w.ango(Json.JsonMapper.ToJson(data), getAngoPass(), getAngoIV()));
    }
    private void loadData()
    {
        // With no file yet, a new Data has an empty ID and pass and lasttime MinValue, so
        // isPassedEntryTime is true and the first issue is allowed.
        if (!w.isDFileMobile(data_file_name)){
            data = new Data();
            return;
        }

        data = Json.JsonMapper.ToObject<Data>(w.trimSuper(w.hukugo(w.loadDmobile(data_file_name), getAngoPass(), getAngoIV())));
    }


    /// <summary>
    /// True once at least one hour has passed since the last successful issue. For example, after
    /// an issue at 10:00 it is false at 10:59 and true at 11:00.
    /// </summary>
    public bool isPassedEntryTime(){
        return data == null || (System.DateTime.Now - data.lasttime).TotalHours >= 1;
    }

    /// <summary>
    /// Indexed by the ErrorCode value cast to int, so the order must match the enum. The first
    /// seven entries line up with NONE through DONOTMAKENEWIDPASS, and the trailing empty strings
    /// cover codes 7 to 10. Localize runs when this static field is first initialized.
    /// </summary>
    private static string[] errorcodetext = new string[]{
        string.Empty,   /*NONE*/
        "error!!",      /*ACCESSIDPASS*/
        "error!!",      /*FILESIZE*/
        "error!!",      /*MOVEIDPASS*/
        Localize.GetLocalize("IDかパスワードが違います！"),            /*MOVEIDPASS_INPUT*/
        Localize.GetLocalize("一週間経過しているのでパスワードが使えません"),      /*PASSEDWEEK*/
        Localize.GetLocalize("新規パスワードを発行できません"),      /*DONOTMAKENEWIDPASS*/
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
    };
    public static string getErrorText(ErrorCode e)
    {
        return errorcodetext[(int)e];
    }

    /// <summary>
    /// Clearing getjson and errorcode here means isError and getErrorCode report only on the
    /// request about to start, not on an earlier one.
    /// </summary>
    private void setScene(Scene s)
    {
        scene = s;

        getjson = null;
        errorcode = ErrorCode.NONE;
    }

    /// <summary>
    /// Sends the stored ID and pass (empty on the first issue) with mode "pass" and the save folder
    /// packed as bytes in Base64 field "d". isEnd then saves the returned ID and pass under ENTRY.
    /// </summary>
    public void entry()         // ID/パス発行
    {
        setScene(Scene.ENTRY);

        WWWForm form = makeCommonForm();

        form.AddField("moveid", data.moveid);
        form.AddField("movepass", data.movepass);
        form.AddField("mode", "pass");
        form.AddField("n", this.rankingname);

        byte[] bytes;
        if (MyWork.isPhone())
        {
            bytes = MyBinaryFile.MakeMobile(path_savefolder);
        }
        else
        {
            bytes = MyBinaryFile.Make(path_savefolder);
        }
        form.AddField("d", Convert.ToBase64String(bytes));

        w.www(url, form);
    }
    /// <summary>
    /// Mode "move" asks for the data held under the given ID and pass. On an ok reply, isEnd
    /// decodes field "d" and writes it into the save folder.
    /// </summary>
    public void moving(string moveid,string movepass){
            // ID/パスから各情報の取得(引き継ぎ1)
                setScene(Scene.MOVE);

        WWWForm form = makeCommonForm();
        form.AddField("moveid", moveid);
        form.AddField("movepass", movepass);
        form.AddField("mode", "move");

        w.www(url, form);
    }
    /// <summary>
    /// Mode "move2" with the same ID and pass. Under MOVE2, isEnd does nothing beyond checking the
    /// code.
    /// </summary>
    public void moving2(string moveid,string movepass){
            // 各情報のサーバーから削除(引き継ぎ2)
                setScene(Scene.MOVE2);

        WWWForm form = makeCommonForm();
        form.AddField("moveid", moveid);
        form.AddField("movepass", movepass);
        form.AddField("mode", "move2");

        w.www(url, form);
    }

    /// <summary>
    /// Only an "error" field equal to int.MaxValue counts, which is the value ErrorJson carries. A
    /// missing field or a failed read is caught and gives false, so a normal server reply is never
    /// an error here.
    /// </summary>
    public static bool isErrorJson(Json json)
    {
        try
        {
            int errorcode = json.getInt("error");
            if (errorcode == int.MaxValue) return true;
        }
        catch (Exception e) { }
        return false;
    }

    /// <summary>
    /// Returns true once the request has finished, whether the server said ok or not, so callers
    /// must read getErrorCode afterwards. A code other than "ok" is parsed after the "error"
    /// prefix; for example, "error4" becomes 4, MOVEIDPASS_INPUT.
    /// </summary>
    public bool isEnd()
    {
        if (w.wwwIsEnd())
        {
            getjson = new Json(w.wwwGetText());

            if (!getjson.getStr("code").Equals("ok"))
            {
                errorcode = (ErrorCode)int.Parse(getjson.getStr("code")
                    .Substring("error".Length));
                return true;
            }

            if(scene == Scene.ENTRY)        //発行
            {
                data.moveid = getjson.getStr("id");
                data.movepass = getjson.getStr("pass");
                // Stamping lasttime and saving here makes the one-hour limit survive a restart. A
                // failed issue leaves lasttime unchanged.
                data.lasttime = DateTime.Now;
                saveData();
            }else if(scene == Scene.MOVE)   //引継1
            {
                byte[] bytes = Convert.FromBase64String(getjson.getStr("d"));
                if(MyWork.isPhone())
                    MyBinaryFile.saveMobile(bytes, path_savefolder);
                else
                    MyBinaryFile.save(bytes, path_savefolder);
            }
            else if(scene == Scene.MOVE2)   //引継2
            {

            }
            return true;
        }
        else if (w.wwwIsError())
        {
            // On a transport failure it returns false but stores an ErrorJson reply, so isError
            // turns true on the caller's next check.
            getjson = new Json(Json.JsonMapper.ToJson(new ErrorJson()));        // Jsonで返す
            return false;
        }
        return false;
    }

    public ErrorCode getErrorCode()
    {
        return errorcode;
    }

    /// <summary>
    /// True only after isEnd has stored the ErrorJson reply for a transport failure. Server-side
    /// error codes come through getErrorCode instead.
    /// </summary>
    public bool isError()
    {
        if(getjson != null)
        {
            if (isErrorJson(getjson))
                return true;
        }
        return false;
    }


    private WWWForm makeCommonForm(){
        WWWForm form = new WWWForm();
        form.AddField("ID", this.ID);
        form.AddField("pass", this.pass);
        return form;
    }


    //データ
    public class Data{
        public string moveid = string.Empty;
        public string movepass = string.Empty;
        /// <summary>
        /// MinValue marks "never issued", so the hour check passes.
        /// </summary>
        public System.DateTime lasttime = DateTime.MinValue;
    }
    public enum Scene
    {
        NONE,
        ENTRY,
        MOVE,
        MOVE2,
    }
    public enum ErrorCode
    {
        NONE,
        ACCESSIDPASS,
        FILESIZE,
        MOVEIDPASS,
        MOVEIDPASS_INPUT,
        PASSEDWEEK,
        DONOTMAKENEWIDPASS,
    }
    public class ErrorJson
    {
        /// <summary>
        /// int.MaxValue is the marker isErrorJson looks for.
        /// </summary>
        public int error = int.MaxValue;
    }
}
