// A transform a window keeps for a guide to point at.
public class NeedTrans
{
}
