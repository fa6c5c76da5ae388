/*
 * Gender values: Unknown is 0 and so the default, then Male 1 and Female 2.
 */
using UnityEngine;

public enum GoogleGender {
    Unknown = 0,
    Male,
    Female
}
