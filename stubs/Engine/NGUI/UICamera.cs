// Replacement for NGUI's UICamera event system: a click on an object sends it OnClick and
// raises the global onClick event, as NGUI's own click path does; an object whose collider is
// disabled takes no click.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public static VoidDelegate onClick;
    public static GameObject selectedObject;
    public static GameObject hoveredObject;

    /// <summary>The player clicks go (what a touch on it does in NGUI).</summary>
    public static void Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return;
        // NGUI's touches hit colliders: an object whose collider is disabled takes no click
        foreach (Collider c in go.GetComponents<Collider>())
            if (!c.enabled) return;
        selectedObject = go;
        hoveredObject = go;
        go.SendMessage("OnClick");
        if (onClick != null) onClick(go);
    }
}
