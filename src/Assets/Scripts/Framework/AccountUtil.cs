// The player's account: the mail it is bound to, from the server's svr_account table.
public class AccountUtil
{
    public static string AccountMail
    {
        get
        {
            DataTable table = DataManager.GetTable("svr_account");
            if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField("mail"))
                return string.Empty;
            return table.m_data["mail"].AsString();
        }
    }
}
