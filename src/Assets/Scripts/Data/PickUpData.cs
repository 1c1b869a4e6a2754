/*
 * Seven pickup kinds; gem is 0 and boxOCrystals is 6.
 */
using UnityEngine;

public enum PickUpTypes
{
    gem,
    pickaxe,
    bullets,
    apple,
    cherry,
    cookie,
    boxOCrystals
}
