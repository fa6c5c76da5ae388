// UniWebView's own enum (the plug-in is not available); it sits with the UniWebView stand-in, whose delegate needs it.
using UnityEngine;

#if UNITY_IPHONE
#endif

public enum UniWebViewOrientation {
    Portrait,
    LandScape
};
