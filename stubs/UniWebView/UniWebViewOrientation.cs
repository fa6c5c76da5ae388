// UniWebView's own enum (the plug-in is not available), moved here from src/ because the UniWebView stand-in's delegate needs it.
using UnityEngine;

#if UNITY_IPHONE
#endif

public enum UniWebViewOrientation {
    Portrait,
    LandScape
};
