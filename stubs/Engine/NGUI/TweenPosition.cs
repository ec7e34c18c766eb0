// Replacement for NGUI's TweenPosition: a tween that would move its object; here it only keeps
// what every UITweener keeps (enabled, the direction it was played in, its factor).
public class TweenPosition : UITweener
{
}
