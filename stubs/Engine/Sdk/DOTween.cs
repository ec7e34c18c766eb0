// Stand-in for DOTween (DG.Tweening), the tween engine: nothing is animated; it records that it
// was set up and cleared.
namespace DG.Tweening
{
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public static class DOTween
    {
        public static bool s_initialized;
        public static int s_clear_count;

        public static void Init(bool recycle_all_by_default, bool use_safe_mode, LogBehaviour? log_behaviour)
        {
            s_initialized = true;
        }

        public static void Clear(bool destroy)
        {
            s_clear_count++;
        }
    }
}
