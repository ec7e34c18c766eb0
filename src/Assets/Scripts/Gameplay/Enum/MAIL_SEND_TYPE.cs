// whom MailWrite sends a mail to
public enum MAIL_SEND_TYPE
{
    /// <summary>
    /// One player's mail to others, as MailWrite sends it.
    /// </summary>
    PLAYER_TO_PLAYERS = 1,
}
