// Stand-in for 2D Toolkit's sprite animation (tk2dSpriteAnimator, tk2dSpriteAnimation, clips and frames): plays clips from plain data over scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class tk2dSpriteAnimationFrame
{
    public tk2dSpriteCollectionData spriteCollection;
    public int spriteId;
    public bool triggerEvent;
    public string eventInfo = "";
    public int eventInt;
    public float eventFloat;

    internal tk2dSpriteAnimationFrame Copy() { return (tk2dSpriteAnimationFrame)MemberwiseClone(); }
}

[Serializable]
public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, LoopSection, Once, PingPong, Single, ClampForever }

    public string name = "";
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
    public float fps = 30f;
    public int loopStart;
    public WrapMode wrapMode = WrapMode.Loop;

    public bool Empty { get { return string.IsNullOrEmpty(name) || frames == null || frames.Length == 0; } }

    public void CopyFrom(tk2dSpriteAnimationClip source)
    {
        name = source.name;
        fps = source.fps;
        loopStart = source.loopStart;
        wrapMode = source.wrapMode;
        frames = source.frames == null ? null : Array.ConvertAll(source.frames, f => f?.Copy());
    }

    // Clip frame shown at step n counted from the clip's start (n >= 0).
    internal int FrameAt(int n)
    {
        int count = frames.Length;
        switch (wrapMode)
        {
            case WrapMode.Loop: return n % count;
            case WrapMode.LoopSection:
                int start = Mathf.Clamp(loopStart, 0, count - 1);
                return n < count ? n : start + (n - start) % (count - start);
            case WrapMode.PingPong:
                if (count == 1) return 0;
                int m = n % (2 * count - 2);
                return m < count ? m : 2 * count - 2 - m;
            default: return Math.Min(n, count - 1);
        }
    }
}

public class tk2dSpriteAnimation : MonoBehaviour
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    [SerializeField] tk2dSpriteAnimation library;
    [SerializeField] int defaultClipId;
    public bool playAutomatically;

    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

    [HideInInspector] tk2dSpriteAnimationClip currentClip;
    float clipTime;
    int lastStep, frame, playId;
    bool playing, paused;
    Dictionary<string, tk2dSpriteAnimationClip> placeholders;

    public tk2dSpriteAnimation Library { get { return library; } set { library = value; } }
    public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }
    public tk2dSpriteAnimationClip DefaultClip
    {
        get { return library != null && library.clips != null && defaultClipId >= 0 && defaultClipId < library.clips.Length ? library.clips[defaultClipId] : null; }
    }
    public tk2dSpriteAnimationClip CurrentClip { get { return currentClip; } }
    public int CurrentFrame { get { return frame; } }
    public bool Playing { get { return playing; } }
    public bool Paused { get { return paused; } }

    // The running rate is the clip's own fps, read every frame, so a change to CurrentClip.fps or ClipFps takes effect at once.
    public float ClipFps
    {
        get { return currentClip != null ? currentClip.fps : 0f; }
        set { if (currentClip != null) currentClip.fps = value; }
    }

    public tk2dSpriteAnimationClip GetClipByName(string name)
    {
        if (library == null || library.clips == null) return null;
        foreach (tk2dSpriteAnimationClip c in library.clips)
            if (c != null && c.name == name) return c;
        return null;
    }

    public bool IsPlaying(string name) { return playing && currentClip != null && currentClip.name == name; }

    public void Play() { Play(currentClip ?? DefaultClip ?? ClipOrPlaceholder("")); }
    public void Play(string name) { Play(ClipOrPlaceholder(name)); }

    // Playing the clip that is already playing goes on where it is, so callers may repeat Play every frame.
    public void Play(tk2dSpriteAnimationClip clip)
    {
        if (clip == null || (playing && clip == currentClip)) return;
        Begin(clip, 0);
    }

    public void PlayFromFrame(int frame) { Begin(currentClip ?? DefaultClip ?? ClipOrPlaceholder(""), frame); }
    public void PlayFromFrame(string name, int frame) { Begin(ClipOrPlaceholder(name), frame); }

    public void Stop() { playing = false; }
    public void Pause() { paused = true; }
    public void Resume() { paused = false; }

    // Shows the frame without starting or stopping and without its event.
    public void SetFrame(int frame)
    {
        if (currentClip == null) currentClip = DefaultClip;
        if (currentClip == null || currentClip.frames == null || currentClip.frames.Length == 0) return;
        lastStep = Mathf.Clamp(frame, 0, currentClip.frames.Length - 1);
        clipTime = lastStep;
        Show(lastStep);
    }

    // A clip that no data names (by that name, or no clip at all for Play()) plays as a blank placeholder: one frame
    // (the sprite as it is, no event), once, at 10 fps, so code waiting for its AnimationCompleted goes on 0.1 s later.
    tk2dSpriteAnimationClip ClipOrPlaceholder(string name)
    {
        tk2dSpriteAnimationClip clip = GetClipByName(name);
        if (clip != null) return clip;
        if (placeholders == null) placeholders = new Dictionary<string, tk2dSpriteAnimationClip>();
        name = name ?? "";
        if (!placeholders.TryGetValue(name, out clip))
        {
            tk2dBaseSprite s = Sprite;
            clip = new tk2dSpriteAnimationClip { name = name, fps = 10f, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once };
            clip.frames = new[] { new tk2dSpriteAnimationFrame { spriteId = s != null ? s.spriteId : 0 } };
            placeholders[name] = clip;
        }
        return clip;
    }

    void Begin(tk2dSpriteAnimationClip clip, int start)
    {
        if (clip == null) return;
        playId++;
        currentClip = clip;
        paused = false;
        int count = clip.frames == null ? 0 : clip.frames.Length;
        start = Mathf.Clamp(start, 0, Math.Max(count - 1, 0));
        clipTime = start;
        lastStep = start - 1;
        frame = start;
        if (count > 0) Show(start);
        // A single-frame clip shows its frame and stops at once.
        playing = clip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Single;
    }

    void Show(int f)
    {
        frame = f;
        tk2dSpriteAnimationFrame fr = currentClip.frames[f];
        tk2dBaseSprite s = Sprite;
        if (fr != null && s != null) s.SetSprite(fr.spriteCollection ?? s.Collection, fr.spriteId);
    }

    void Start()
    {
        if (playAutomatically && currentClip == null) Play(DefaultClip);
    }

    // Advances by scaled time; each frame reached raises its event (the start frame too, on the first update, so a
    // callback set just after Play still hears it). A Once clip completes when its last frame has had its 1/fps.
    void Update()
    {
        if (!playing || paused || currentClip == null) return;
        tk2dSpriteAnimationClip clip = currentClip;
        int id = playId;
        int count = clip.frames == null ? 0 : clip.frames.Length;
        bool once = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once, clamp = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.ClampForever;
        clipTime += Time.deltaTime * clip.fps;
        int step = Mathf.FloorToInt(clipTime);
        if (count > 0)
        {
            if (once || clamp) step = Math.Min(step, count - 1);
            while (lastStep < step)
            {
                int f = clip.FrameAt(++lastStep);
                Show(f);
                tk2dSpriteAnimationFrame fr = clip.frames[f];
                if (fr != null && fr.triggerEvent && AnimationEventTriggered != null)
                {
                    AnimationEventTriggered(this, clip, f);
                    if (id != playId || !playing || paused || this == null) return;
                }
            }
        }
        if (once && clipTime >= count)
        {
            playing = false;
            if (AnimationCompleted != null) AnimationCompleted(this, clip);
        }
    }
}
