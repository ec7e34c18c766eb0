// A dragon as the Hero window shows it (svr_dragon, game_dragon_level).
public struct DragonDetail
{
    public long m_user_id; // its owner
    public string m_name;
    public int m_level;
    public int m_top_level; // the highest level a dragon reaches
    public long m_cur_level_exp; // the exp gained in the level
    public long m_next_level_exp; // the exp the level needs
    public int m_status; // HERO_STATUS
    public int m_plan_id; // the combat plan it uses; 0: none
    public int m_target_sid; // where it marches to
    public int m_target_pos_id;
    public HeroCaptorBrief m_hero_captor_brief; // who holds it
}
