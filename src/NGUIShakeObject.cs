/*
 * Jiggles a transform by applying one offset from a fixed table per frame, relative to the
 * position recorded when the coroutine starts: X and Y for Roll, Y only for Vertical. When the run
 * ends, or ShakeStop cuts it short, the position is restored, the stored callback fires once and
 * the component destroys itself. The callback, base positions and active type are fields shared by
 * the start methods, the coroutines and ShakeStop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

public class NGUIShakeObject : MonoBehaviour {
    System.Action shakeCallBack;

    Vector3 rollingBasePos;
    Vector3 VerticalBasePos;

    CameraShakeType cameraType;

    public void ShakeObject(CameraShakeType cameraShakeType, bool isLoop, System.Action callBack = null)
    {
        // A null callback keeps one stored by an earlier call.
        if (callBack != null)
            shakeCallBack = callBack;
        
        switch (cameraShakeType)
        {
            case CameraShakeType.Roll:
                cameraType = CameraShakeType.Roll;
                StartCoroutine(ShakeRolling(isLoop, transform));
                break;

            case CameraShakeType.Vertical:
                cameraType = CameraShakeType.Vertical;
                StartCoroutine(ShakeVertical(isLoop, transform, false));
                break;
        }
    }

    /// <summary>
    /// isCustom only switches the Vertical table.
    /// </summary>
    public void ShakeObject(CameraShakeType cameraShakeType, bool isLoop, bool isCustom, System.Action callBack = null)
    {
        if (callBack != null)
            shakeCallBack = callBack;

        switch (cameraShakeType)
        {
            case CameraShakeType.Roll:
                cameraType = CameraShakeType.Roll;
                StartCoroutine(ShakeRolling(isLoop, transform));
                break;

            case CameraShakeType.Vertical:
                cameraType = CameraShakeType.Vertical;
                StartCoroutine(ShakeVertical(isLoop, transform, isCustom));
                break;
        }
    }


    /// <summary>
    /// The restore position is the one the current type's coroutine recorded, so it holds meaning
    /// only once a shake has started.
    /// </summary>
    public void ShakeStop()
    {
        StopAllCoroutines();

        switch (cameraType)
        {
            case CameraShakeType.Roll:
                transform.position = rollingBasePos;
                break;

            case CameraShakeType.Vertical:
                transform.position = VerticalBasePos;
                break;
        }

        if (shakeCallBack != null)
        {
            shakeCallBack();
            shakeCallBack = null;
        }

        Destroy(this);
    }

    IEnumerator ShakeRolling(bool isLoop, Transform target)
    {
        // Twelve X/Y pairs, in world units added to the start position.
        float[] X = { 0.001f, -0.011f, 0.011f, 0.001f, -0.011f, 0.011f, 0.001f, -0.011f, 0.011f, 0.001f, -0.011f, 0.011f };
        float[] Y = { -0.007f, 0.007f, 0.001f, -0.005f, 0.007f, 0.001f, -0.007f, 0.007f, 0.001f, -0.007f, 0.007f, 0.001f };

        int MaxReCount = 2;
        int reCount = 0;

        int MaxCount = X.Length;
        int count = 0;
        rollingBasePos = target.position;

        while(true)
        {
            target.position = rollingBasePos + Vector3.up * Y[count % MaxCount] + Vector3.right * X[count % MaxCount];
            
            yield return null;

            // Without isLoop the pattern runs MaxReCount times: 24 frames here, and 44 for the
            // 22-entry vertical tables. With isLoop it runs until ShakeStop.
            if (++count == MaxCount)
            {
                if (isLoop == true)
                    count = 0;
                else if (MaxReCount == ++reCount)
                    break;
                else
                    count = 0;
            }
        }

        target.position = rollingBasePos;
        
        if (shakeCallBack != null)
        {
            shakeCallBack();
            shakeCallBack = null;
        }

        Destroy(this);
    }

    IEnumerator ShakeVertical(bool isLoop, Transform target, bool isCustom)
    {
        // The list only ever holds one table, read at index 0.
        List<float[]> YList = new List<float[]>();
        YList.Clear();

        if (isCustom)
        {
            float[] YCustom = { -0.007f, 0.005f, 0.015f, -0.001f, 0.015f, 0.002f, -0.0025f, 0.0017f, 0.0015f, -0.0012f, 0.001f, 0.0007f, -0.0005f, 0.0003f, 0.004f, -0.0021f, 0.0017f, 0.0032f, -0.0008f, 0.0003f, 0.0003f, -0.0001f };
            YList.Add(YCustom);
        }
        else
        {
            float[] YBase = { -0.03f, 0.02f, 0.019f, -0.015f, 0.015f, 0.0012f, -0.011f, 0.007f, 0.006f, -0.005f, 0.004f, 0.003f, -0.002f, 0.001f, 0.0015f, -0.0095f, 0.0075f, 0.0072f, -0.0032f, 0.0012f, 0.0011f, -0.0001f };
            YList.Add(YBase);
        }

        int MaxReCount = 2;
        int reCount = 0;

        int MaxCount = YList[0].Length;
        int count = 0;
        VerticalBasePos = target.position;

        while (true)
        {
            target.position = VerticalBasePos + Vector3.up * YList[0][count % MaxCount];

            yield return null;

            if (++count == MaxCount)
            {
                if (isLoop == true)
                    count = 0;
                else if (MaxReCount == ++reCount)
                    break;

                // Reached when looping or after the first pass; break skips it.
                count = 0;
            }
        }

        // Restoring first means the callback runs with the original position in place.
        target.position = VerticalBasePos;
        
        if (shakeCallBack != null)
        {
            shakeCallBack();
            shakeCallBack = null;
        }

        Destroy(this);
    }
}
