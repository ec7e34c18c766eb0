/*
 * Base choice with implicit values: MAINBASE 0, BRANCHBASE 1, BOTH 2.
 */
using UnityEngine;

public enum GUIDEBASE
{
    MAINBASE = 0,
    BRANCHBASE,
    BOTH,
}
