/*
 * Battle outcome from the attacker's or the defender's side, either a win or a loss.
 */
using UnityEngine;

public enum WAR_STATUS
{
    ATTACK_WIN = 0,
    ATTACK_LOSE,
    DEFEND_WIN,
    DEFEND_LOSE

}
