/*
 * Minimal event contract in which every event carries a settable integer eventID.
 */
using UnityEngine;

public interface IBaseEvent {
	int eventID  { get; set; }
}
