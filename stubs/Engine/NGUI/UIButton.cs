// Replacement for NGUI's UIButton: a button that keeps whether it is enabled. A disabled
// button shows its disabled look, as the chosen button of a tab button group does.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}
