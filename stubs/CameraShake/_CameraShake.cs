// Stand-in for the camera-shake asset the game names _CameraShake: shakes its own transform back and forth for a while, then restores it.
using System;
using UnityEngine;

public class _CameraShake : MonoBehaviour
{
    // Settings for DoShake() and DoShake(callback); prefab data may set them.
    public int numberOfShakes = 2;
    public Vector3 shakeAmount = Vector3.one;
    public Vector3 rotationAmount = Vector3.one;
    public float distance = 0.1f;
    public float speed = 50f;
    public float decay = 0.2f;
    public float guiShakeModifier = 1f;
    public bool multiplyByTimeScale = true;

    bool shaking, scaled;
    int shakes;
    Vector3 amount, turn, offset;
    float perShake, falloff, elapsed;
    Quaternion rest;
    Action onDone;

    public bool IsShaking() { return shaking; }

    public void DoShake() { DoShake(null); }
    public void DoShake(Action callback)
    {
        DoShake(numberOfShakes, shakeAmount, rotationAmount, distance, speed, decay, guiShakeModifier, multiplyByTimeScale, callback);
    }

    // Each of the shakes swings the position by amount * distance (and the rotation by rotationAmount degrees) out
    // and back in distance / speed seconds, alternating sides and shrinking by decay each time. There is no GUI to
    // shake, so guiShakeModifier is not used.
    public void DoShake(int numberOfShakes, Vector3 shakeAmount, Vector3 rotationAmount, float distance, float speed, float decay, float guiShakeModifier, bool multiplyByTimeScale, Action callback)
    {
        DoCancelShake();
        shakes = Math.Max(numberOfShakes, 1);
        amount = shakeAmount * distance;
        turn = rotationAmount;
        perShake = speed > 0f ? Math.Abs(distance) / speed : 0f;
        falloff = Mathf.Clamp01(1f - decay);
        scaled = multiplyByTimeScale;
        onDone = callback;
        elapsed = 0f;
        rest = transform.localRotation;
        shaking = true;
    }

    public void DoCancelShake()
    {
        if (!shaking) return;
        shaking = false;
        transform.localPosition -= offset;
        transform.localRotation = rest;
        offset = Vector3.zero;
    }

    void Update()
    {
        if (!shaking) return;
        elapsed += scaled ? Time.deltaTime : Time.unscaledDeltaTime;
        int i = perShake > 0f ? (int)(elapsed / perShake) : shakes;
        if (i >= shakes)
        {
            Action done = onDone;
            onDone = null;
            DoCancelShake();
            if (done != null) done();
            return;
        }
        float swing = Mathf.Sin((elapsed / perShake - i) * Mathf.PI) * Mathf.Pow(falloff, i) * (i % 2 == 0 ? 1f : -1f);
        Vector3 next = amount * swing;
        transform.localPosition += next - offset;
        offset = next;
        transform.localRotation = rest * Quaternion.Euler(turn * swing);
    }
}
