// Stand-in for 2D Toolkit's tk2dCamera and tk2dTextMesh: they keep their settings and text, and draw nothing.
using System;
using UnityEngine;

[Serializable]
public class tk2dCameraResolutionOverride
{
    public enum AutoScaleMode { None, FitVisible }

    public AutoScaleMode autoScaleMode;
}

public class tk2dCamera : MonoBehaviour
{
    public int nativeResolutionWidth = 960;
    public int nativeResolutionHeight = 640;
    [SerializeField] tk2dCameraResolutionOverride resolutionOverride = new tk2dCameraResolutionOverride();

    public Vector2 NativeResolution { get { return new Vector2(nativeResolutionWidth, nativeResolutionHeight); } }
    // One override, in force at every screen size.
    public tk2dCameraResolutionOverride CurrentResolutionOverride { get { return resolutionOverride; } }
}

public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField] string _text = "";
    [SerializeField] Color _color = Color.white;

    public string text { get { return _text; } set { _text = value; } }
    public Color color { get { return _color; } set { _color = value; } }

    internal override string ScreenText() { return _text; }
}
