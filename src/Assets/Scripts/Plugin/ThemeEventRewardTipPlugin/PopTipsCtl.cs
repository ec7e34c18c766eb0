// The tips that pop up over the game (an event's reward, ...): one at a time.
public class PopTipsCtl
{
    // a popped tip is showing; the tip clears it when it closes
    public static bool PopTipsShowing = false;
}
