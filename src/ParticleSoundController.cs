/*
 * Waits delay seconds, then plays audioClipName through the AudioManager singleton five times, 0.2
 * s apart, restarting this sequence each time the object is enabled.
 */
using UnityEngine;
using System.Collections;

public class ParticleSoundController : MonoBehaviour {

    public string audioClipName;
    public float delay;

    void OnEnable()
    {
        StartCoroutine("PlaySound");
    }

    IEnumerator PlaySound()
    {
        yield return new WaitForSeconds(delay);
        int currentCount = 0;
        int maxCount = 5;
        while (currentCount < maxCount)
        {
            UnitySingleton<AudioManager>.instance.PlaySound(audioClipName, false, 0.0f);
            yield return new WaitForSeconds(0.2f);
            currentCount++;
        }

    }
}
