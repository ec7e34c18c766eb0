// The fields of the player's config file.
public enum ConfigType
{
    URL_TYPE,
    LANGUAGE,
    FirstStartGame,
    FORGE_SCROLL_NUM,
    BLOG_LAST_READ_TIME_LIST,
    MEAU_SERVER_URL,
    MEAU_SOCKET_URL,
}
