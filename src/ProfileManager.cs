/*
 * Loads the player's name and sensitivity from PlayerPrefs on Awake, and writes each change back
 * and saves it at once.
 */
using System;
using UnityEngine;

public class ProfileManager : MonoBehaviour
{
    public static ProfileManager Instance;

    internal string PlayerName;

    internal float Sensitivity = 5;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // This runs even when another instance already holds Instance.
        Initialize();
    }

    void Initialize()
    {
        if (PlayerPrefs.HasKey("PlayerName"))
        {
            PlayerName = PlayerPrefs.GetString("PlayerName");
        }
        else
        {
            // On a first launch the name is 8 characters cut from the Base64 text of a new GUID.
            // It is saved at once so later launches keep it.
            PlayerName = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).Substring(0, 8);
            PlayerPrefs.SetString("PlayerName", PlayerName);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.HasKey("Sensitivity"))
        {
            Sensitivity = PlayerPrefs.GetFloat("Sensitivity");
        }
    }

    public void ChangeName(string name)
    {
        PlayerName = name;
        PlayerPrefs.SetString("PlayerName", PlayerName);
        PlayerPrefs.Save();
    }

    public void ChangeSensitivity(float sensitivity)
    {
        Sensitivity = sensitivity;
        PlayerPrefs.SetFloat("Sensitivity", Sensitivity);
        PlayerPrefs.Save();
    }
}
