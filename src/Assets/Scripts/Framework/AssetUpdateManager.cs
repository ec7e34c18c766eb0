using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The assets the game downloads when it needs them. The manifest is the static table game_asset
// ({"pkg": {"name": size}}); a downloaded asset is kept in the cache, persistentDataPath/<pkg>/<name>.
// Queued assets are fetched one at a time, the highest priority first; a failed one is queued again.
public class AssetUpdateManager : MonoBehaviour
{
    // seconds before the queue goes on after a failed download
    private const float RETRY_WAIT = 1f;

    private static AssetUpdateManager s_instance;
    /// <summary>
    /// Kept in descending priority, first come first served within equal priority.
    /// </summary>
    private static List<KeyValuePair<AssetInfo, int>> s_queue = new List<KeyValuePair<AssetInfo, int>>();
    private static AssetInfo s_loading;
    /// <summary>
    /// True while the download coroutine runs, so a second one is never started beside it.
    /// </summary>
    private static bool s_is_running = false;

    // an asset's entry in the manifest; null when it is not listed
    public static AssetInfo GetAssetInfo(string pkg_name, string asset_name)
    {
        DataTable table = DataManager.GetTable("game_asset");
        if (table == null || !JSONObject.IsValid(table.m_data))
            return null;
        JSONObject pkg = table.m_data[pkg_name];
        if (pkg == null || !pkg.HasField(asset_name))
            return null;
        AssetInfo ai = new AssetInfo();
        ai.m_pkg_name = pkg_name;
        ai.m_asset_name = asset_name;
        ai.m_size = pkg[asset_name].l;
        return ai;
    }

    // where an asset is kept once downloaded
    public static string GetAssetPath(string pkg_name, string asset_name)
    {
        return Path.Combine(Application.persistentDataPath, pkg_name, asset_name);
    }

    public static bool IsAssetDownloaded(string pkg_name, string asset_name)
    {
        return File.Exists(GetAssetPath(pkg_name, asset_name));
    }

    // queues an asset for download once (a queued, loading or downloaded one is left alone)
    public static void TryDownLoadAsset(AssetInfo ai, int priority)
    {
        // The asset being downloaded counts as queued, so it is not queued twice.
        if (ai == null || IsAssetDownloaded(ai.m_pkg_name, ai.m_asset_name) || IsSame(s_loading, ai))
            return;
        if (s_queue.Exists(pair => IsSame(pair.Key, ai)))
            return;
        Enqueue(ai, priority);
        if (s_instance == null)
        {
            GameObject go = new GameObject("AssetUpdateManager");
            // The manager outlives scene loads, so its coroutine is not stopped by a scene change.
            DontDestroyOnLoad(go);
            s_instance = go.AddComponent<AssetUpdateManager>();
        }
        if (!s_is_running)
        {
            s_is_running = true;
            s_instance.StartCoroutine(s_instance.DownLoadQueue());
        }
    }

    private static bool IsSame(AssetInfo a, AssetInfo b)
    {
        return a != null && b != null && a.m_pkg_name == b.m_pkg_name && a.m_asset_name == b.m_asset_name;
    }

    // behind the queued assets of the same or a higher priority
    private static void Enqueue(AssetInfo ai, int priority)
    {
        // The new asset goes before the first one of lower priority. For example, with priorities
        // [5, 3, 3, 1] a new 3 goes at index 3, after both 3s.
        int pos = s_queue.FindIndex(pair => pair.Value < priority);
        if (pos < 0)
            pos = s_queue.Count;
        s_queue.Insert(pos, new KeyValuePair<AssetInfo, int>(ai, priority));
    }

    private IEnumerator DownLoadQueue()
    {
        while (s_queue.Count > 0)
        {
            KeyValuePair<AssetInfo, int> next = s_queue[0];
            // It leaves the queue before the download; while loading, s_loading is what marks it
            // as taken.
            s_queue.RemoveAt(0);
            s_loading = next.Key;
            WWW www = new WWW(Const.s_static_url + "asset=" + s_loading.m_pkg_name + "/" + s_loading.m_asset_name);
            yield return www;
            if (www.error != null)
            {
                Debug.LogError("[AssetUpdateManager] " + s_loading.m_pkg_name + "/" + s_loading.m_asset_name + " failed: " + www.error);
                // A failed asset goes back at its own priority, behind equals, and stays queued
                // until it downloads.
                Enqueue(s_loading, next.Value);
                s_loading = null;
                // The pause keeps a failing asset from being retried at once, again and again.
                yield return new WaitForSeconds(RETRY_WAIT);
                continue;
            }
            string path = GetAssetPath(s_loading.m_pkg_name, s_loading.m_asset_name);
            // The package folder is made on its first asset.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, www.bytes);
            s_loading = null;
        }
        // Reset only once the queue is empty; a later TryDownLoadAsset starts a new coroutine.
        s_is_running = false;
    }
}
