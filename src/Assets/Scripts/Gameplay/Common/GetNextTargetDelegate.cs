/*
 * Delegate type that takes a path and a current position and returns an array of positions.
 */
using UnityEngine;

public delegate Vector3[] GetNextTargetDelegate(Pathfinding.Path p, Vector3 currentPosition);
