using System.Collections.Generic;

// The troops of a march.
public class ActionParamMarch
{
    public int m_total_num;
    public List<TroopSize> m_troop_list = new List<TroopSize>();
}
