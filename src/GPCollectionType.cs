using UnityEngine;

/// <summary>
/// GLOBAL is 0 and FRIENDS is 1, by declaration order.
/// </summary>
public enum GPCollectionType {
	//
	// Summary:
	//     All scores from all players
	GLOBAL,
	//
	// Summary:
	//     Your score plus all your friends' scores
	FRIENDS
}
