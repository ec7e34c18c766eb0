using UnityEngine;

// The camera the UI is drawn with: the UI root's.
public class UICameraManeger
{
    private static UICameraManeger s_instance = new UICameraManeger();

    public static UICameraManeger GetInstance()
    {
        return s_instance;
    }

    public Camera GetUICamera()
    {
        GameObject root = WindowManager.GetUIRoot();
        Camera camera = root.GetComponent<Camera>();
        return camera != null ? camera : root.AddComponent<Camera>();
    }
}
