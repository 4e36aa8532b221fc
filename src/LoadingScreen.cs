using TMPro;
using UnityEngine;

/// <summary>
/// Shows the weapon and ability swap between levels, then counts down in game time and fires
/// OnComplete once.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public static System.Action OnComplete;

    public TextMeshProUGUI weaponText;
    public TextMeshProUGUI abilityText;
    public float duration = 2f;

    private float timeLeft;
    private bool isCounting;

    public void Show(WeaponData oldWeapon, WeaponData newWeapon, AbilityData oldAbility, AbilityData newAbility)
    {
        weaponText.text = oldWeapon.WeaponPublicName + " -> " + newWeapon.WeaponPublicName;
        abilityText.text = oldAbility.AbilityClassName + " -> " + newAbility.AbilityClassName;

        timeLeft = duration;
        isCounting = true;
    }

    private void Update()
    {
        if (!isCounting)
        {
            return;
        }

        // Time.deltaTime follows Time.timeScale, so the countdown pauses with the game.
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            isCounting = false;
            if (OnComplete != null) OnComplete.Invoke();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
