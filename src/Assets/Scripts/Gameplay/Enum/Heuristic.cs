/*
 * Distance heuristic choices with implicit values 0 to 3; None is last.
 */
using UnityEngine;

public enum Heuristic {
    Manhattan,
    DiagonalManhattan,
    Euclidean,
    None
}
