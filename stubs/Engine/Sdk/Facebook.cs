// Stand-in for the Facebook SDK that FlurryStat starts: it only records that it was started.
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static int s_activate_count;

        public static void Init(Action on_init_complete)
        {
            IsInitialized = true;
            if (on_init_complete != null) on_init_complete();
        }

        public static void ActivateApp() { s_activate_count++; }
    }
}
