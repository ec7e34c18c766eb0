// How many buttons a PromptInfo window shows ("button_num").
public enum INFORM_BUTTON_NUM_TYPE
{
    /// <summary>
    /// The value is the count itself: two buttons.
    /// </summary>
    DOUBLE_BUTTON = 2,
}
