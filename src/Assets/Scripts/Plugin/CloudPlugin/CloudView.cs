/*
 * Runs a cloud-cover scene transition. The clouds tween in, the listed close actions are
 * broadcast, and any assets the target scene lacks are downloaded behind a progress bar. Then the
 * listed actions are broadcast, and the clouds stay until each action reports back through its
 * ':end' message; after that the view broadcasts its own close. PreAssetDownload and
 * ShowLoadProgress share m_load_total_size, m_load_cur_size and m_has_finish: the first fills in
 * the sizes, and the second turns them into the bar and sets m_has_finish once the bar reaches
 * 100%.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloudView : WindowBaseView
{
    /// <summary>
    /// Plays the whole window forward on open and backward on close; view_init points it at this
    /// view's own object.
    /// </summary>
    UIPlayTween m_tweener;
    NeedTrans m_need_trans = null;
    InstantianObjList list_item_list = new InstantianObjList();

    /// <summary>
    /// Longest unscaled duration among the cloud tweeners; multiplied by m_close_rate it gives the
    /// real length of the scaled animation.
    /// </summary>
    private float m_wait_time = 0f;
    /// <summary>
    /// Actions still running: view_open fills this list, ActionEnd removes one entry per ':end'
    /// message, and view_open waits until the list is empty.
    /// </summary>
    private List<string> m_last_action = new List<string>();

    private List<UITweener> m_cloud_line_tweener = new List<UITweener>();

    /// <summary>
    /// Factor applied to every cloud tweener duration. Example: a 2 s tween becomes 0.6 s, and
    /// view_open waits 2 * 0.3 = 0.6 s plus one frame.
    /// </summary>
    private float m_close_rate = 0.3f;

    /// <summary>
    /// One missing asset to fetch: its package, its name, and the info that carries its download
    /// size.
    /// </summary>
    struct PreAsset
    {
        public string m_pkg_name;
        public string m_asset_name;
        public AssetInfo m_ai;
    }

    private long m_load_total_size;
    private long m_load_cur_size;
    /// <summary>
    /// Set by ShowLoadProgress when the bar has finished or no download was needed;
    /// PreAssetDownload waits on it.
    /// </summary>
    private bool m_has_finish = false;

    /// <summary>
    /// Maps a scene name to an object of package names, each holding a list of asset names that
    /// should be present before that scene is entered.
    /// </summary>
    private JSONObject m_scene_resource_json = new JSONObject(JSONObject.Type.OBJECT);

    public override void view_init(Hashtable map)
    {
        Debuger.LogWarning("CloudView view_init.");
        m_ui_container.Prepare(new string[] { "cloud_left", "cloud_right", "cloud_under", "load_progress_root" });
        
        /// script表大小过大　解析json耗时较多　时间统一到1s以内
        TextAsset asset = (TextAsset)Resources.Load("Config/scene_resources");
        // Parsed once here, so each transition only reads the tree; the text asset is released
        // right after parsing.
        m_scene_resource_json = new JSONObject(asset.text);
        Resources.UnloadAsset(asset);

        Transform child_trans = m_ui_container["cloud_left"].transform;
        // Only direct children that carry a UITweener are collected, and m_wait_time keeps the
        // largest duration found on either side.
        for (int i = 0, icount = child_trans.childCount; i < icount; i++)
        {
            UITweener ut = child_trans.GetChild(i).GetComponent<UITweener>();
            if (ut != null)
            {
                m_cloud_line_tweener.Add(ut);
                if (ut.duration > m_wait_time)
                {
                    m_wait_time = ut.duration;
                }
            }
        }

        child_trans = m_ui_container["cloud_right"].transform;
        for (int i = 0, icount = child_trans.childCount; i < icount; i++)
        {
            UITweener ut = child_trans.GetChild(i).GetComponent<UITweener>();
            if (ut != null)
            {
                m_cloud_line_tweener.Add(ut);
                if (ut.duration > m_wait_time)
                {
                    m_wait_time = ut.duration;
                }
            }
        }

        m_tweener = GetComponent<UIPlayTween>();
        m_tweener.tweenTarget = m_trans.gameObject;
        // Shrinks every collected duration by m_close_rate after m_wait_time has been taken from
        // the unscaled values; calling this again would shrink them a second time.
        SetAnimationTime(false);

        window_depth = Const.LAYER_BASIC + 86;  //实际高度86-89. 9个层次范围. 比validate高1.
    }

    public override IEnumerator view_open(Hashtable map)
    {
        Debuger.LogWarning("CloudView view_open.");
        StopCoroutine("view_close");

        m_ui_container.root.active = true;
        m_ui_container["load_progress_root"].active = false;
        
        // action_param, action_list and action_close_list are required; if any is missing, the
        // view closes itself at once without playing the clouds.
        Hashtable action_param = (Hashtable)map["action_param"];
        if (action_param == null)
        {
            MsgManager.Broadcast(MsgHelper.Action("Cloud", "action_close"), new Hashtable());
            yield break;
        }

        //获取过渡要调用的action
        List<string> action_list = (List<string>)action_param["action_list"];
        if (action_list == null)
        {
            MsgManager.Broadcast(MsgHelper.Action("Cloud", "action_close"), new Hashtable());
            yield break;
        }
        //消息参数
        List<Hashtable> action_param_list = new List<Hashtable>();
        if(action_param.Contains("action_param_list"))
        {
            action_param_list = (List<Hashtable>)action_param["action_param_list"];
        }

        //回调消息
        Hashtable call_back_action = new Hashtable();
        if(action_param.Contains("call_back_action"))
        {
            call_back_action = (Hashtable)action_param["call_back_action"];
        }

        List<string> action_close_list = (List<string>)action_param["action_close_list"];
        if (action_close_list == null)
        {
            MsgManager.Broadcast(MsgHelper.Action("Cloud", "action_close"), new Hashtable());
            yield break;
        }

        m_last_action.Clear();
        m_last_action.AddRange(action_list);
        m_tweener.Play(true);
        m_ui_container["cloud_under"].clickable = true;

        // Waits for the scaled cloud animation plus one frame before the close actions are
        // broadcast.
        yield return new WaitForSeconds(m_wait_time * m_close_rate + Time.deltaTime);

        for (int j = 0; j < action_close_list.Count; j++)
        {
            MsgManager.Broadcast(action_close_list[j], new Hashtable());
        }

        string new_scene = (string)action_param["new_scene"];

        // Runs before any action is broadcast, and returns only after the progress bar has
        // finished.
        yield return StartCoroutine(PreAssetDownload(new_scene));

        // If the lake table for the current map server is not loaded, the map server id is set
        // again to its current value.
        if (new_scene == "WorldMap")
        {
            int svr_id = MapModel.GetMapSvrId();
            var dt = DataManager.GetTable("op_" + svr_id + "_all_lake");
            if (dt == null)
            {
                MapModel.SetMapSvrId(MapModel.GetMapSvrId());
            }
        }

        // Each ':end' listener is added before its action is broadcast, so an action that ends
        // during the broadcast still reaches ActionEnd.
        for (int i = 0; i < action_list.Count; i++)
        {
            Hashtable new_param = new Hashtable();
            if (action_param_list.Count > 0)
            {
                new_param = action_param_list[i];
            }
            MsgManager.AddListener(action_list[i] + ":end", new Callback<Hashtable>(ActionEnd));
            MsgManager.Broadcast(action_list[i], new_param);
        }

        yield return new WaitForSeconds(Time.deltaTime);

        // Polls every frame until ActionEnd has removed every action; an action that never sends
        // ':end' keeps the clouds up.
        while (m_last_action.Count > 0)
        {
            yield return null;
        }

        yield return new WaitForSeconds(Time.deltaTime);
        
        MsgManager.Broadcast(MsgHelper.Action("Cloud", "action_close"), new Hashtable());

        yield return false;
    }

    /// <summary>
    /// Plays the clouds backward and waits the same scaled duration as view_open before hiding the
    /// root.
    /// </summary>
    public override IEnumerator view_close(Hashtable map)
    {
        m_tweener.Play(false);
        m_ui_container["cloud_under"].clickable = false;
        yield return new WaitForSeconds(m_wait_time * m_close_rate);
        Debuger.Log("CloudView active false.");
        m_ui_container.root.active = false;
    }

    /// <summary>
    /// Matches by prefix: the first pending action whose name starts with map["plugin"] is dropped
    /// and its listener removed. If two pending actions share that prefix, each ':end' clears one
    /// of them in list order.
    /// </summary>
    void ActionEnd(Hashtable map)
    {
        string plugin = (string)map["plugin"];

        for (int i = 0; i < m_last_action.Count; i++)
        {
            string item = m_last_action[i];

            if (item.StartsWith(plugin))
            {
                MsgManager.RemoveListener(item + ":end", new Callback<Hashtable>(ActionEnd));
                m_last_action.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// forward divides the durations by m_close_rate, undoing the scaling; the false path
    /// multiplies, e.g. 1.5 s * 0.3 = 0.45 s.
    /// </summary>
    void SetAnimationTime(bool forward = true)
    {
        for (int i = 0; i < m_cloud_line_tweener.Count; i++)
        {
            UITweener ut = m_cloud_line_tweener[i];

            if (forward)
            {
                ut.duration = ut.duration / m_close_rate;
            }
            else
            {
                ut.duration = ut.duration * m_close_rate;
            }
        }
    }

    /// <summary>
    /// Collects the assets not yet downloaded and starts all their downloads. It then polls every
    /// 0.2 s, adding each finished asset's size to m_load_cur_size, and returns only once
    /// ShowLoadProgress has set m_has_finish.
    /// </summary>
    IEnumerator PreAssetDownload(string new_scene)
    {
        m_load_total_size = 0;
        m_load_cur_size = 0;
        List<PreAsset> resource_list = new List<PreAsset>();
        if (m_scene_resource_json.HasField(new_scene))
        {
            var scene_pkg_json = m_scene_resource_json[new_scene];
            for (int j = 0, jmax = scene_pkg_json.keys_count; j < jmax; j++)
            {
                string pkg_name = scene_pkg_json.keys_at(j);
                var scene_json = scene_pkg_json[pkg_name];
                for (int k = 0, kmax = scene_json.list_count; k < kmax; k++)
                {
                    string resource_name = scene_json[k].str;

                    // Assets already downloaded are skipped. An asset with no info is logged and
                    // left out, so it neither counts toward the total nor blocks the wait.
                    if (AssetUpdateManager.IsAssetDownloaded(pkg_name, resource_name) == false)
                    {
                        PreAsset pa = new PreAsset();
                        pa.m_pkg_name = pkg_name;
                        pa.m_asset_name = resource_name;
                        pa.m_ai = AssetUpdateManager.GetAssetInfo(pa.m_pkg_name, pa.m_asset_name);
                        if (pa.m_ai != null)
                            resource_list.Add(pa);
                        else
                            Debug.LogError("PreAssetDownload Error:" + pkg_name + ", " + resource_name);
                    }
                }
            }
        }

        // WorldMap also needs the lake file for the current map server, and the throne prefab plus
        // its 'a1' variant, built from the resource type, the icon type and the throne id.
        if (new_scene == "WorldMap")
        {
            int svr_id = MapModel.GetMapSvrId();
            string lake_file = "op_" + svr_id + "_all_lake.bytes" + ".txt";
            if (AssetUpdateManager.IsAssetDownloaded("static_files", lake_file) == false)
            {
                PreAsset pa = new PreAsset();
                pa.m_pkg_name = "static_files";
                pa.m_asset_name = lake_file;
                pa.m_ai = AssetUpdateManager.GetAssetInfo(pa.m_pkg_name, pa.m_asset_name);
                if (pa.m_ai != null)
                    resource_list.Add(pa);
            }

            int throne_id = ServerModel.GetSerManorResId(MapModel.GetMapSvrId());
            string asset_path = "prefab/scene/WorldMap/Prefab/";
            string rst = "" + (int)RESOURCE_MAIN_TYPE.THRONE + "-" + (int)ICON_TYPE.BUILDING + "-" + throne_id;
            if (AssetUpdateManager.IsAssetDownloaded("asset_bundle", asset_path + rst) == false)
            {
                PreAsset pa = new PreAsset();
                pa.m_pkg_name = "asset_bundle";
                pa.m_asset_name = asset_path + rst;
                pa.m_ai = AssetUpdateManager.GetAssetInfo(pa.m_pkg_name, pa.m_asset_name);
                if (pa.m_ai != null)
                    resource_list.Add(pa);
            }
            string rst_anim = "" + (int)RESOURCE_MAIN_TYPE.THRONE + "-" + (int)ICON_TYPE.BUILDING + "-" + throne_id + "a1";

            if (AssetUpdateManager.IsAssetDownloaded("asset_bundle", asset_path + rst_anim) == false)
            {
                PreAsset pa = new PreAsset();
                pa.m_pkg_name = "asset_bundle";
                pa.m_asset_name = asset_path + rst_anim;
                pa.m_ai = AssetUpdateManager.GetAssetInfo(pa.m_pkg_name, pa.m_asset_name);
                if (pa.m_ai != null)
                    resource_list.Add(pa);
            }
        }
        // The total is summed before ShowLoadProgress starts, because that coroutine reads it on
        // its first step to decide whether to show the bar.
        foreach (PreAsset pa in resource_list)
        {
            m_load_total_size += pa.m_ai.m_size;
            AssetUpdateManager.TryDownLoadAsset(pa.m_ai, 11);
        }

        // StartCoroutine runs ShowLoadProgress up to its first yield right here, so m_has_finish
        // is reset, or already true for an empty list, before the wait loop below reads it.
        StartCoroutine(ShowLoadProgress());

        while (resource_list.Count > 0)
        {
            // Walks the list backward so that RemoveAt does not skip the next entry.
            for(int i = resource_list.Count - 1; i >= 0; i--)
            {
                PreAsset pa = resource_list[i];
                if (AssetUpdateManager.IsAssetDownloaded(pa.m_pkg_name, pa.m_asset_name))
                {
                    m_load_cur_size += pa.m_ai.m_size;
                    resource_list.RemoveAt(i);
                }
            }
            yield return new WaitForSeconds(0.2f);
        }

        while (m_has_finish == false)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Each frame, moves the bar 40% of the way toward the downloaded fraction and rounds up to a
    /// whole percent. Example: the bar is at 0 and half the bytes are in, so ceil(100 * 0.2) = 20%.
    /// Rounding up lets the bar reach exactly 100 once all bytes are in; it is then hidden after
    /// 0.1 s and m_has_finish is set.
    /// </summary>
    IEnumerator ShowLoadProgress()
    {
        m_has_finish = false;

        if (m_load_total_size > 0)
        {
            m_ui_container["load_progress_root"].active = true;
            m_ui_container["load_progress_root"].sliderValue = 0;
            m_ui_container["load_progress_root"].text = "0%";

            while (m_has_finish == false)
            {
                int slider = Mathf.CeilToInt(100 * Mathf.Lerp(m_ui_container["load_progress_root"].sliderValue, (1.0f * m_load_cur_size) / m_load_total_size, 0.4f));
                m_ui_container["load_progress_root"].sliderValue = slider / 100.0f;

                string extra_info = string.Empty;
                /// 发布版本中删除这个信息
                if (!Const.IS_RELEASE)
                {
                    // Builds other than release append the downloaded and total sizes in
                    // megabytes.
                    extra_info += "     " + (m_load_cur_size / 1024.0f / 1024.0f).ToString("f2") + "MB" + "/" + (m_load_total_size / 1024.0f / 1024.0f).ToString("f2") + "MB";
                }
                m_ui_container["load_progress_root"].text = DocmData.GetEscLabel(138, slider.ToString()) + extra_info;

                if (slider == 100)
                {
                    yield return new WaitForSeconds(0.1f);
                    m_ui_container["load_progress_root"].active = false;
                    m_has_finish = true;
                }
                else
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }
        else
        {
            // Nothing to download, so the bar stays hidden and PreAssetDownload can continue at
            // once.
            m_has_finish = true;
        }
    }
}
