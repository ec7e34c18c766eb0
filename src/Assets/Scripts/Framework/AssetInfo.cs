// An asset the game downloads on demand (game_asset): its package, name and size in bytes.
public class AssetInfo
{
    public string m_pkg_name;
    public string m_asset_name;
    public long m_size;
}
