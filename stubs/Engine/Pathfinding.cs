// Stand-in for the A* Pathfinding Project's Path: a path the seeker found, as a list of points.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();
    }
}
