/*
 * Achievement states with implicit values: unlocked is 0, revealed is 1, hidden is 2.
 */
using UnityEngine;

public enum GPAchievementState {
	STATE_UNLOCKED,
	STATE_REVEALED,
	STATE_HIDDEN
}
