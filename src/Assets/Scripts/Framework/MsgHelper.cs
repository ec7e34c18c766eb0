/// <summary>
/// Joins plugin and action into message names that MsgManager splits at the colon.
/// </summary>
public class MsgHelper
{
    // "Plugin" + "action_x" -> "Plugin:action_x"
    public static string Action(string plugin, string action)
    {
        return plugin + ":" + action;
    }
}
