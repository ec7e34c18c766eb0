/*
 * Bootstraps the game: Start hooks Unity's log stream so exceptions are forwarded, then runs the
 * StartNow coroutine, which sets up tweening, crash reporting, font glyphs, server endpoints,
 * managers, message listeners and the socket, in that order. Reload tears the managers down and
 * calls Start again, so every step in that path must tolerate running more than once.
 * OnApplicationPause stores the time the app went to the background and, on return, uses the
 * elapsed time to choose between a full reload, a socket reconnect or a data refresh. A polling
 * coroutine watches for a Game Center user change and triggers the same reload.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class GameStart : MonoBehaviour
{
    /// <summary>
    /// Set from TimerManager.UnixTime when the app goes to the background and subtracted on return,
    /// so the elapsed time uses whatever unit UnixTime returns.
    /// </summary>
    private long m_pause_time;

    /// <summary>
    /// Loaded once and kept across reloads, because SetFontTexture only reads the resource while
    /// this is null.
    /// </summary>
    private string m_font_texture_str;

    /// <summary>
    /// Every entry is dereferenced in SetFontTexture, so a null slot throws there.
    /// </summary>
    public Font[] m_base_font;

    private void Start()
    {
        // Removing before adding keeps a single subscription when Reload calls Start again;
        // removing a handler that is not subscribed does nothing.
        Application.logMessageReceived -= HandleLog;
        Application.logMessageReceived += HandleLog;
        StatModel.SetValidLoad(true);
        StatModel.SetLoadBeginTime(Time.realtimeSinceStartup);

        StopCoroutine("StartNow");
        StartCoroutine("StartNow");
    }

    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        // Plain logs, warnings and errors are ignored; only exceptions are sent.
        if (type == LogType.Exception)
        {
            LogManager.CBLog(logString, true, true);
            string msg = logString + "~~" + stackTrace;
            // Newlines become "~~" so the message and its stack trace travel as a single line.
            msg = msg.Replace("\n", "~~");
            // Caps the payload at 2000 characters: a 2500-character message is cut to its first
            // 2000, and a 300-character one is sent whole.
            int length = msg.Length <= 2000 ? msg.Length : 2000;
            msg = msg.Substring(0, length);
            UDPSender.sendMessageOnlyDeviceid(msg);
        }
    }

    private IEnumerator StartNow()
    {
        DOTween.Init(false, true, null);
        // Runs on every reload too, so tweens left over from the previous session do not survive
        // into the new one.
        DOTween.Clear(true);

        yield return new WaitForEndOfFrame();

        // Runs before any Const value below is read, including the version and app id passed to
        // Bugly.
        Const.SetContent();
        BuglyAgent.ConfigDebugMode(!Const.IS_RELEASE);
        BuglyAgent.ConfigDefault("Bugly", Const.CLIENT_AD_VERSION.ToString(), Util.GetDeviceId(), 0);
        // Bugly reports automatically only at exception severity.
        BuglyAgent.ConfigAutoReportLogLevel(LogSeverity.LogException);
        BuglyAgent.InitWithAppId(Const.BUGLY_APP_ID);
        BuglyAgent.EnableExceptionHandler();

        FlurryStat.InitFacebook();

        LogManager.CBLog("[Stats]StartLoad", true, true);

        SetFontTexture();

        Debuger.LogWarning("[Game Start].");
        Debuger.s_log_console = true;
        // The single flag Const.LOG_CLOSE drives all three close switches.
        Debuger.s_log_close = Const.LOG_CLOSE;
        Debuger.s_logerror_close = Const.LOG_CLOSE;
        Debuger.s_logwarning_close = Const.LOG_CLOSE;

        // This must come before SetHost, because SetHost branches on WITH_ENCRYPT; in the Windows
        // editor it therefore always takes the unencrypted branch.
        if (Application.platform == RuntimePlatform.WindowsEditor)
            Const.WITH_ENCRYPT = false;

        SetHost();

        // This runs after SetHost, so its value replaces the true that SetHost assigns in
        // non-release builds.
        DataManager.WRITE_PROTOCOL = Const.WRITE_PROTOCOL;
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            Const.WITH_GAME_CENTER = false;
        
        GamePlugin.PluginRegister();

        Manager.ManagerInit();

        MsgManager.AddListener(MsgHelper.Action("system", "reload"), new Callback(Reload));
        // Removes the login window only once its close action reports that it has ended.
        MsgManager.AddListener("Login_uiwindow:action_close:end", new Callback<Hashtable>(DestroyLogin));
        
        SocketNet.Init("socket.example",27500);

        // Started last and restarted by name, so after a reload only one poller is running.
        StopCoroutine("CheckIsUserChange");
        StartCoroutine("CheckIsUserChange");
    }

    /// <summary>
    /// Chooses endpoint URLs from three inputs: the release flag, the encryption flag and, in
    /// non-release builds, the URL_TYPE config value. A field a branch leaves unset keeps its
    /// previous value; the release unencrypted branch, for example, sets only the static URL. In a
    /// non-release build with encryption on and a URL_TYPE other than 0 or 1, no server URLs
    /// change, but the help and blog URLs are still set.
    /// </summary>
    private void SetHost()
    {
        if (Const.IS_RELEASE)
        {
            if (Const.WITH_ENCRYPT)
            {
                Const.s_server_url = "http://api.example/module=bob_hu/";
                Const.m_rank_url = "http://api.example/module=bob_rank/";
                Const.s_static_url = "http://static.example/pro_sys/index_android_en.php?";

                Const.s_iap_url = "http://api.example/module=bob_purchase_check/";
                Const.s_chat_url = "http://api.example/module=bob_chat_svr/";
                Const.s_account_url = "http://account.example/account/index_en.php?";
            }
            else
            {
                Const.s_static_url = "http://static.example/pro_sys/index_android_de.php?";
            }
     
            Const.s_help_url = "https://help.example/blazeofbattle?";
            Const.s_socket_url = "203.0.113.10:27000";
            Const.s_blog_url = "https://blog.example?";
        }
        else
        {
            DataManager.WRITE_PROTOCOL = true;

            if (Const.WITH_ENCRYPT)
            {
                if (ConfigUtil.GetIntField(ConfigType.URL_TYPE) == 0)
                {
                    Const.s_server_url = "http://dev.example:9090/module=bob_dev_group_hu/";
                    Const.m_rank_url = "http://dev.example:9090/module=bob_dev_group_rank/";
                    Const.s_static_url = "http://dev-static.example:9090/op.example/bob_dev_group_op_sys/pro_sys/index_android_en.php?";
                    Const.s_iap_url = "http://dev.example:9090/module=bob_dev_group_purchase_check/";
                    Const.s_chat_url = "http://dev.example:9090/module=bob_dev_group_chat_svr/";
                    Const.s_account_url = "http://dev-account.example:9090/op.example/bob_dev_group_account_sys/account/index_en.php?";
                }
                else if (ConfigUtil.GetIntField(ConfigType.URL_TYPE) == 1)
                {
                    Const.s_server_url = "http://203.0.113.20:12500/bitnami@ip-172-31-3-93:/data1/wa_data_hu?";
                    Const.m_rank_url = "http://test.example:14500?";
                    Const.s_static_url = "http://test.example:9090/op.example/gt_test_op_sys/pro_sys/index_android_en.php?";
                    Const.s_iap_url = "http://test.example:1818/gt_iap_check?";
                    Const.s_account_url = "http://test.example:9090/op.example/account_sys/account/index_en.php?";
                }
            }
            else
            {
                Const.s_server_url = "http://dev.example:9090/module=bob_dev_group_hu_op/";
                Const.m_rank_url = "http://dev.example:9090/module=bob_dev_group_rank/";
                Const.s_static_url = "http://dev-static.example:9090/op.example/bob_dev_group_op_sys/pro_sys/index_android_de.php?";
                Const.s_iap_url = "http://dev.example:9090/module=bob_dev_group_purchase_check/";
                
                Const.s_chat_url = "http://dev.example:9090/module=bob_dev_group_chat_svr/";
                Const.s_account_url = "http://dev-account.example:9090/op.example/bob_dev_group_account_sys/account/index_de.php?";
            }
            Const.s_help_url = "https://test-account.example:9100/blazeofbattle/?";

            Const.s_blog_url = "https://dev-blog.example:9101/?";

            // Replaces six endpoints after the defaults above are written; the help and blog URLs
            // keep the values set above.
            if (Meau.USE_MEAU_PARAM)
            {
                Const.s_server_url = Meau.s_server_url;
                Const.m_rank_url = Meau.m_rank_url;
                Const.s_static_url = Meau.s_static_url;
                Const.s_iap_url = Meau.s_iap_url;
                Const.s_chat_url = Meau.s_chat_url;
                Const.s_account_url = Meau.s_account_url;
            }
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause == true)
        {
            // On the way to the background only the time is stored; all decisions are made on
            // return.
            m_pause_time = TimerManager.UnixTime();
            if (DataManager.LoginOver)
                LogManager.CBLog("game_background:" + Time.realtimeSinceStartup, true);

            BuglyAgent.PrintLog(LogSeverity.LogError, "game_background:{0}, {1}", TimerManager.GameTime(),Time.realtimeSinceStartup);

            MsgManager.Broadcast("system:game_background", new Hashtable());
        } else {
            MsgManager.Broadcast("system:game_return", new Hashtable());
			Prime31.GoogleCloudMessaging.cancelAll();

            // Elapsed background time, compared against several thresholds below.
            long diff = TimerManager.UnixTime() - m_pause_time;

            string str = "OnApplicationPause Time:" + diff + ", " + TimerManager.UnixTime() + ", " + m_pause_time;
            Debug.LogError(str);
            UDPSender.sendMessageOnlyDeviceid(str);

            BuglyAgent.PrintLog(LogSeverity.LogError, str);

            // Nothing is refreshed before login finishes or while the guide is running.
            if (DataManager.LoginOver && !GuideModel.IsGuiding())
            {
                // A long absence forces a full reload. Server and kingdom are set to -1 before the
                // broadcast, so the reload does not carry the old selection over.
                if (diff > Const.RELOAD_INTERVAL)
                {
                    UserData.SwitchServer(-1);
                    UserData.SwitchKindom(-1);
                    MsgManager.Broadcast(MsgHelper.Action("system", "reload"), null);
                }
                else
                {
                    // The thresholds below are checked independently, so one return can trigger
                    // the IAP pop, the chat reset and the reconnect together.
                    if (diff > IapModel.GetBackgroundPopInterval())
                    {
                        StopCoroutine("CheckPopIapWindow");
                        StartCoroutine("CheckPopIapWindow");
                    }

                    if (diff > Const.BACKGROUND_INTERVAL)
                    {
                        Hashtable map = new Hashtable();
                        map.Add("chat_type", 0);
                        MsgManager.Broadcast("Main:action_set_chat_channel", map);
                    }

                    // Exactly one of these runs: a new socket connection after a long gap,
                    // otherwise a full data refresh request over the existing one.
                    if (diff > Const.BACKGROUND_NET_RECONNECT_INTERVAL)
                    {
                        StartCoroutine(SocketNet.Connect("", 0, false));
                    }
                    else
                    {
                        Hashtable refresh_map = new Hashtable();
                        refresh_map.Add("is_all",true);
                        MsgManager.Broadcast(MsgHelper.Action("socket", "action_data_need_refresh"), refresh_map);
                    }

                    // The map cache is cleared before the map is requested again, so the
                    // foreground fetch cannot be served from stale entries.
                    MapModel.ClearCache();
                    Hashtable foreground_map = new Hashtable();
                    foreground_map.Add("is_foreground", true);
                    MsgManager.Broadcast("system:action_logic_get_map", foreground_map);
                }
            }
            if (DataManager.LoginOver)
            {
                LogManager.CBLog("game_return:" + Time.realtimeSinceStartup, true);
                UDPSender.sendMessage("game_return:" + Time.realtimeSinceStartup);
            }

            // Runs on every return, whether or not the player is logged in.
            FlurryStat.InitFacebook();
        }
    }

    /// <summary>
    /// Polls every 0.02 s for up to about 5 real seconds, measured with realtimeSinceStartup so
    /// time scale does not affect it. It stops at the first poll where a pop is allowed. If the IAP
    /// or promote window is already open it opens nothing; otherwise it sends close and then open,
    /// so the promote window is opened fresh.
    /// </summary>
    IEnumerator CheckPopIapWindow()
    {
        float start_time = Time.realtimeSinceStartup;

        while (true)
        {
            if ((Time.realtimeSinceStartup - start_time) > 5.0f)
            {
                break;
            }

            if (MdUtil.CanPopIapWindow())
            {
                if (!WindowManager.GetActive("Iap") && !WindowManager.GetIapPromoteActive())
                {
                    MsgManager.Broadcast(MsgHelper.Action("IapPromote", "action_close"), null);
                    MsgManager.Broadcast(MsgHelper.Action("IapPromote", "action_open"), null);
                }
                break;
            }

            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// Marks the session as no longer playing so other code reading this flag can stop.
    /// </summary>
    private void OnApplicationQuit()
    {
        DataManager.IsPlaying = false;
    }

    /// <summary>
    /// Checks once a second. A user change seen before login completes does not end the loop; it
    /// breaks only after a change with login done. The reload it triggers restarts this coroutine
    /// from StartNow.
    /// </summary>
    private IEnumerator CheckIsUserChange()
    {

        Debug.LogError("[GameStart CheckIsUserChange]");

        while (true)
        {
            if (CGameCenter.IsUserChanged())
            {
                Debug.LogError("[GameStart] :yes");
                if (DataManager.LoginOver)
                {
                    Debug.LogError("[GameStart] LoginOver :yes");
                    UserData.SwitchServer(-1);
                    UserData.SwitchKindom(-1);
                    MsgManager.Broadcast(MsgHelper.Action("system", "reload"), null);
                    break;
                }
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    private void DestroyLogin(Hashtable map)
    {
        WindowManager.RemoveWindow("Login_uiwindow");
    }
  
  

    /// <summary>
    /// Resets the load statistics, uninitialises the managers and then calls Start directly, which
    /// re-runs the whole startup path, including re-hooking the log handler.
    /// </summary>
    private void Reload()
    {
        Debuger.LogWarning("Reload");

        StatModel.SetValidLoad(true);
        StatModel.SetLoadBeginTime(Time.realtimeSinceStartup);  

        Manager.ManagerUnInit();
        Start();
    }

    void SetFontTexture()
    {
        if (m_font_texture_str == null)
        {
            string loading_text_path = "loading_";
            // With a config file present, the saved language is used; otherwise the device's
            // system language is mapped to a language id.
            if (ConfigUtil.HasConfigFile())
            {
                loading_text_path += LoginModel.GetCurLanguageString();
            }
            else
            {
                int lan_id = LoginModel.GetLangId(Application.systemLanguage);
                loading_text_path += LoginModel.GetCurLanguageString(lan_id);
            }

            // Loads Resources/Config/loading_<language>; the text is copied before the asset is
            // unloaded, so the cached string stays valid.
            TextAsset addAsset = Resources.Load("Config/" + loading_text_path) as TextAsset;
            m_font_texture_str = addAsset.text;
            Resources.UnloadAsset(addAsset);
        }

        for (int i = 0; i < m_base_font.Length; i++)
        {
            Texture tex = m_base_font[i].material.mainTexture;
            Debug.Log(string.Format("texture:{0}   {1}", tex.width, tex.height));

            // Adds every character of the loading text to the font's dynamic atlas. The texture
            // size is logged before and after so any growth of the atlas shows in the log.
            m_base_font[i].RequestCharactersInTexture(m_font_texture_str);

            tex = m_base_font[i].material.mainTexture;
            Debug.Log(string.Format("texture:{0}   {1}", tex.width, tex.height));
        }

    }

    private void GetAdsAttribute(string message)
    {
        // Acts only while FirstStartGame is true and clears it at the end, so any later call does
        // nothing.
        if (ConfigUtil.GetBoolField(ConfigType.FirstStartGame))
        {
            Debug.LogError(message);
            string ios_query_json_only = string.Empty;
            // EncryptUrl fills ios_query_json_only through the ref argument, and that result is
            // what gets logged.
            ExternalLib.EncryptUrl(message, ref ios_query_json_only);
            LogManager.CBLog("iad_json:"+ios_query_json_only,true,true);
            ConfigUtil.ModifyField(ConfigType.FirstStartGame, new JSONObject(false));
        }
    }
}
