// Replacement for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture): they keep their state
// (text, font size and style, sprite, colour, size, depth); nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public int fontSize = 16;
    public FontStyle fontStyle = FontStyle.Normal;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
