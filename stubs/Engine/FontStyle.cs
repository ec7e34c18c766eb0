// Stand-in for UnityEngine.FontStyle: the style a dynamic font's label is printed in.
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic,
    }
}
