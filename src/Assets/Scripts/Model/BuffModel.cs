// The player's buffs, from svr_buff ({buff_id: {"base": n, "bonus": n}}).
public class BuffModel
{
    // the buff's bonus, and its base value too when with_base
    public static int GetTotalBuff(int buff_id, bool with_base)
    {
        DataTable table = DataManager.GetTable("svr_buff");
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField(buff_id.ToString()))
            return 0;
        JSONObject buff = table.m_data[buff_id.ToString()];
        int total = buff.HasField("bonus") ? buff["bonus"].i : 0;
        if (with_base && buff.HasField("base"))
            total += buff["base"].i;
        return total;
    }
}
