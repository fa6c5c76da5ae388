/*
 * Copies the inspector fields setFrames, prefix and loopStyle into the base animation's settings
 * in Start. When loopStyle is off, the object deactivates itself at the end of the animation. The
 * pixel-perfect hook is overridden with an empty body.
 */
using UnityEngine;

public class UICustomSpriteAnimation : UISpriteAnimation
{
    public int setFrames;
    public string prefix;

    public bool loopStyle;
    protected override void Start()
    {
        base.Start();

        framesPerSecond = setFrames;
        namePrefix = prefix;
        loop = loopStyle;
    }

    /// <summary>
    /// Updates the inspector copy as well, so the two prefixes stay the same.
    /// </summary>
    public void SetNamePrefix(string prefixName)
    {
        prefix = prefixName;
        namePrefix = prefix;
    }

    public void SetFramesPerSecond(int frame)
    {
		setFrames = frame;
        framesPerSecond = 0;
        framesPerSecond = frame;
    }

    protected override void AnimationComplete()
    {
        if (!loopStyle)
        {
            this.gameObject.SetActive(false);
        }
    
        base.AnimationComplete();
    }

    protected override void UseMakePixelPerfect()
    {

    }
}
