using UnityEngine;

#if UNITY_IPHONE
#endif

public enum UniWebViewOrientation {
    Portrait,
    LandScape
};
