using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the clips of Resources/Sounds by name; the background music loops from the start.
/// </summary>
public class AudioController
{
    private AudioSource effects;
    private AudioSource background;
    private AudioLowPassFilter backgroundFilter;

    public AudioController()
    {
        GameObject effectsObject = new GameObject("AudioEffects");
        Object.DontDestroyOnLoad(effectsObject);
        effects = effectsObject.AddComponent<AudioSource>();

        GameObject backgroundObject = new GameObject("BackgroundMusic");
        Object.DontDestroyOnLoad(backgroundObject);
        background = backgroundObject.AddComponent<AudioSource>();
        backgroundFilter = backgroundObject.AddComponent<AudioLowPassFilter>();
        background.clip = Resources.Load<AudioClip>("Music/background");
        background.loop = true;
        background.Play();
    }

    public void Play(string name) => effects.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name));

    public int CalculateSoundCount(string prefix) => Resources.LoadAll<AudioClip>("Sounds").Count(clip => clip.name.StartsWith(prefix));

    public bool IsBackgroundPlaying() => background.isPlaying;

    /// <summary>
    /// Sets the volume at once; nothing here runs a fade over the given seconds.
    /// </summary>
    public void SetBackgroundVolume(float volume, float seconds) => background.volume = volume;

    public void SetBackgroundLowPassFilter(float cutoffFrequency) => backgroundFilter.cutoffFrequency = cutoffFrequency;
}
