/*
 * Fills the dialog from the opener's parameters: each label takes the first of its keys that is
 * set, and either the one-button row or the two-button row is shown.
 */
using System.Collections;

// The dialog: its title, content, and one button (ok_btn) or two (left_btn, right_btn).
public class ErrorView : WindowBaseView
{
    /// <summary>
    /// Returns the text of the first key whose value is not null, so err_title wins over title;
    /// empty when none is set.
    /// </summary>
    private static string Text(Hashtable hash_param, params string[] keys)
    {
        foreach (string key in keys)
        {
            if (hash_param[key] != null)
                return hash_param[key].ToString();
        }
        return string.Empty;
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        m_trans.gameObject.SetActive(true);
        m_ui_container["title_lb"].text = Text(hash_param, "err_title", "title");
        m_ui_container["content_lb"].text = Text(hash_param, "content");

        // Two buttons when button_num is 2 or status is 1, so status 1 alone shows left_btn and
        // right_btn; both values must be boxed ints for these casts.
        bool two_buttons = (hash_param["button_num"] != null && (int)hash_param["button_num"] == 2)
            || (hash_param["status"] != null && (int)hash_param["status"] == 1);
        m_ui_container["one_btn_root"].active = !two_buttons;
        m_ui_container["two_btn_root"].active = two_buttons;
        m_ui_container["one_btn_root"]["ok_btn"]["btn_lb"].text = Text(hash_param, "center_lb", "center_btn_lb");
        m_ui_container["two_btn_root"]["left_btn"]["btn_lb"].text = Text(hash_param, "left_btn_lb");
        m_ui_container["two_btn_root"]["right_btn"]["btn_lb"].text = Text(hash_param, "right_btn_lb");
        yield break;
    }
}
