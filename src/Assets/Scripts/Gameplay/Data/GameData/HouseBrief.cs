/// <summary>
/// Own and total bonus, capacity, own and total train speed, and current troop attack.
/// </summary>
public struct HouseBrief
{
    public int m_self_bonus;
    public int m_total_bonus;
    public int m_total_capacity;
    public float m_self_train_speed;
    public float m_total_train_speed;
    public float m_cur_troop_attack;
}
