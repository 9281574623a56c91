/*
 * Passes the given value unchanged to the mixer parameter exposed as masterVolume.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SettingsMenu : MonoBehaviour
{
    public AudioMixer audioMixer;

    public void SetVolume (float volume)
    {
        audioMixer.SetFloat("masterVolume", volume);
    }
}
