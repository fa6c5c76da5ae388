/*
 * Popup button layouts with explicit values: SINGLE is 0 and DOUBLE is 1.
 */
using UnityEngine;

public enum POPUP_BUTTON_TYPE {
    SINGLE = 0,
    DOUBLE = 1,
};
