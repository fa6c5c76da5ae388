/*
 * Connection states with explicit values, from 0 for unconfigured up to 3 for connected.
 */
using UnityEngine;

public enum GPConnectionState  {
    STATE_UNCONFIGURED = 0,
    STATE_DISCONNECTED = 1,
    STATE_CONNECTING = 2,
    STATE_CONNECTED = 3    
}
