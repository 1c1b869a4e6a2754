/*
 * Lists enemy kinds; members take integer values 0 through 7 in declaration order.
 */
using UnityEngine;

public enum BaseEnemyTypes
{
    Fly,
    Worm,
    Warrior,
    Beast,
    MineCart,
    Squid,
    laserplant,
    earthWorm
}
