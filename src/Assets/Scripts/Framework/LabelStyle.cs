/*
 * Eight fixed text styles, each built once when the class is first used, with its hex colour
 * turned into a Color by UiUtil.IntToColor; Apply copies the colour, size and weight onto a label.
 */
using UnityEngine;

// A text style of the windows' labels: colour, font size and weight (Brown24B: brown, 24, bold;
// Red20N: red, 20, normal).
public class LabelStyle
{
    public static readonly LabelStyle Brown24B = new LabelStyle("#4B340E", 24, true);
    public static readonly LabelStyle Brown24N = new LabelStyle("#4B340E", 24, false);
    public static readonly LabelStyle Green20N = new LabelStyle("#127807", 20, false);
    public static readonly LabelStyle Green24N = new LabelStyle("#127807", 24, false);
    public static readonly LabelStyle Red20N = new LabelStyle("#B50D00", 20, false);
    public static readonly LabelStyle Red24B = new LabelStyle("#B50D00", 24, true);
    public static readonly LabelStyle Red24N = new LabelStyle("#B50D00", 24, false);
    public static readonly LabelStyle White24N = new LabelStyle("#FFFFFF", 24, false);

    private Color m_color;
    private int m_font_size;
    private bool m_bold;

    /// <summary>
    /// Private, so the styles above are the only instances.
    /// </summary>
    private LabelStyle(string color, int font_size, bool bold)
    {
        m_color = UiUtil.IntToColor(color);
        m_font_size = font_size;
        m_bold = bold;
    }

    public void Apply(UILabel label)
    {
        label.color = m_color;
        label.fontSize = m_font_size;
        // Setting fontStyle replaces any italic the label had with plain Bold or Normal.
        label.fontStyle = m_bold ? FontStyle.Bold : FontStyle.Normal;
    }
}
