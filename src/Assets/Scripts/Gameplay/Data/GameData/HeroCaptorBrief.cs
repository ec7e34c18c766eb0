using UnityEngine;

/// <summary>
/// A player held captive: who, when jailed, and when killable or auto-released.
/// </summary>
public struct HeroCaptorBrief
{
    //被关押玩家的uid
    public long m_uid;
    // 默认是玩家昵称，如果玩家加入联盟且被设置在联盟昵称，就会被替换为设置的昵称
    public string m_alliance_nickname;   
    // 玩家昵称
    public string m_player_name;
    public bool m_can_kill; // 该玩家是否可以被击杀
    public long m_join_time;  // 进牢的时间
    public long m_can_kill_time; // 可以击杀的时间
    public long m_auto_release_time; // 自动释放的时间
    public int m_pos_id;// 位置id
    public int m_sid;  //玩家sid
    public int m_ksid;  //玩家ksid
}
