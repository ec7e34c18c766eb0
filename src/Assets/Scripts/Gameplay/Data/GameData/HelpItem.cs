/// <summary>
/// In a default instance both strings are null rather than empty.
/// </summary>
public struct HelpItem
{
    public string m_title; //帮助的标题
    public string m_content; //帮助信息的内容
}
