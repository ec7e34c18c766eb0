// the kinds of mail MailWrite writes straight to someone
public enum DIRECT_MAIL_TYPE
{
    /// <summary>
    /// The explicit number is what is stored and compared, not the order.
    /// </summary>
    DIRECT_MAIL_TYPE_SYS_CONTACT_SUPPORT = 1, // to the game's support
}
