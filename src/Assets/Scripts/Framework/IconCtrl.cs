using UnityEngine;

// Loads icons into widgets: a texture widget gets the texture of that name, any other object
// its sprite of that name.
public class IconCtrl
{
    // is_async: on a device the texture may come later (downloaded); here every texture is at
    // hand, so it is set at once either way
    public static void LoadIcon(Transform trans, string icon_name, bool is_async = true)
    {
        UITexture[] texture_list = trans.GetComponents<UITexture>();
        if (texture_list.Length > 0)
        {
            // only the first texture widget is set, and the sprite is skipped even when no texture
            // of that name loads (mainTexture then becomes null)
            texture_list[0].mainTexture = Resources.Load(icon_name ?? string.Empty, typeof(Texture)) as Texture;
            return;
        }
        UISprite sprite = trans.GetComponent<UISprite>();
        if (sprite != null)
            sprite.spriteName = icon_name ?? string.Empty;
    }
}
