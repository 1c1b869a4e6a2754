/*
 * Four directions and none; none has integer value 4.
 */
using UnityEngine;

public enum Direction
{
    left,
    right,
    up,
    down,
    none
}
