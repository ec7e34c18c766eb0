// Stand-in for UnityEngine.Collider and BoxCollider: what NGUI's touches hit. A collider keeps
// whether it is enabled (a disabled one takes no clicks) and its box's size; nothing is hit-tested.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }
}
