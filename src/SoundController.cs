using UnityEngine;

/// <summary>
/// Sets the volume of the audio sources on its object and under it. FlagEvent adds it by name and
/// sends MusicVolumeControll with the saved effect volume.
/// </summary>
public class SoundController : MonoBehaviour
{
    public void MusicVolumeControll(float volume)
    {
        foreach (AudioSource source in GetComponentsInChildren<AudioSource>(true))
        {
            source.volume = volume;
        }
    }
}
