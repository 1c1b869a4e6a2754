/*
 * Names button actions; declaration order fixes each member's integer value, starting at zero.
 */
using UnityEngine;

public enum ButtonTypes
{
    left,right,shoot,jump,throughDoor,pauseGame,unpauseGame,restartLevel,nextLevel,backToLevelSelect,options,main_start,main_quit,terminal,noSound,noMusic,
    winWorldPanel,playMovieForExtraLife,rateInGameAtEnd
}
