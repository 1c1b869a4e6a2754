/*
 * Names twenty-four levels; level_01 has integer value 0, so each value is one less than its level
 * number.
 */
using UnityEngine;

public enum LevelNumberType
{
    level_01,
    level_02,
    level_03,
    level_04,
    level_05,
    level_06,
    level_07,
    level_08,
    level_09,
    level_10,
    level_11,
    level_12,
    level_13,
    level_14,
    level_15,
    level_16,
    level_17,
    level_18,
    level_19,
    level_20,
    level_21,
    level_22,
    level_23,
    level_24,
}
