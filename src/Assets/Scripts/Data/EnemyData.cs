/*
 * Lists enemy type values, numbered 0 to 5 in declaration order.
 */
using UnityEngine;

public enum EnemyTypes
{
    basicShoot,
    hitAndRun,
    basicWalk,
    leftRightNoShoot, //Worm
    alienFly,
    earthWorm,
}
