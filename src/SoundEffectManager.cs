using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays named sound effects.
/// </summary>
public class SoundEffectManager : MonoBehaviour
{
    public static SoundEffectManager Instance;

    public List<SoundEffect> soundEffects = new List<SoundEffect>();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void PlaySoundEffect(string soundName, Vector3 position)
    {
        SoundEffect soundEffect = soundEffects.Find(effect => effect.name == soundName);
        if (soundEffect == null)
        {
            Debug.LogWarning("No sound effect named " + soundName);
            return;
        }

        AudioSource.PlayClipAtPoint(soundEffect.clip, position);
    }

    /// <summary>
    /// Plays at the audio listener, so it is heard at full volume.
    /// </summary>
    public void PlaySoundEffect(string soundName)
    {
        PlaySoundEffect(soundName, FindObjectOfType<AudioListener>().transform.position);
    }
}
