using UnityEngine;

/// <summary>
/// A clip that SoundEffectManager plays by name.
/// </summary>
[System.Serializable]
public class SoundEffect
{
    public string name;
    public AudioClip clip;
}
