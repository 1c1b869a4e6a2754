/*
 * Four movement states, numbered 0 to 3 in declaration order.
 */
using UnityEngine;

public enum MovementState
{
    idle,
    walking,
    shooting,
    die
}
