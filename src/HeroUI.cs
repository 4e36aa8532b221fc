using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hero's screens and the icons of the current weapon and ability.
/// </summary>
public class HeroUI : MonoBehaviour
{
    public static HeroUI Instance;

    public GameObject deadScreen;
    public GameObject startScreen;
    public LoadingScreen loadingScreen;
    public Image weaponIcon;
    public Image abilityIcon;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void SetWeaponIcon(Sprite sprite)
    {
        weaponIcon.sprite = sprite;
    }

    public void SetAbilityIcon(Sprite sprite)
    {
        abilityIcon.sprite = sprite;
    }
}
