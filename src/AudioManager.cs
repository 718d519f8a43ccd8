using System;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance; // The one AudioManager, set in Awake

    public Sound[] musicSounds; // Music clips, found by their name
    public AudioSource musicSource, sfxSource;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // The menu music. A name that is not in musicSounds plays nothing.
        Sound s = Array.Find(musicSounds, x => x.name == "Theme");
        if (s != null)
        {
            musicSource.clip = s.clip;
            musicSource.Play();
        }
    }

    public void ToggleMusic()
    {
        musicSource.mute = !musicSource.mute;
    }

    public void ToggleSFX()
    {
        sfxSource.mute = !sfxSource.mute;
    }

    public void MusicVolume(float volume)
    {
        musicSource.volume = volume;
    }

    public void SFXVolume(float volume)
    {
        sfxSource.volume = volume;
    }
}
