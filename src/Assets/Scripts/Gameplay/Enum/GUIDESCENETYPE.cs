/*
 * Scene choice with implicit values: MAINSCENE 0, WORLDMAP 1, BOTH 2.
 */
using UnityEngine;

public enum GUIDESCENETYPE
{
    MAINSCENE = 0,
    WORLDMAP,
    BOTH,
}
