// Stand-in for the native edit box plugin (NativeEditBox): on a device it lays a native text field
// over an input. Here no native field exists; it records the text it was given.
using UnityEngine;

public class NativeEditBox : MonoBehaviour
{
    public string textNative = string.Empty;

    public void SetTextNative(string new_text)
    {
        textNative = new_text ?? string.Empty;
    }
}
