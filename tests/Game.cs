using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the host does: a freshly loaded scene 0, frames of 1/60 s, the buttons,
/// Input System actions, keys and mouse.
/// </summary>
public abstract class GameTest
{
    protected const float Frame = 1f / 60f;

    protected GameTest()
    {
        Engine.Reset();
        Engine.SceneBuilder = Scene.Build;
        Scene.Build(0);
        Engine.Step(Frame);
    }

    protected static void Wait(float seconds)
    {
        for (int frames = (int)Math.Round(seconds / Frame); frames > 0; frames--)
        {
            Engine.Step(Frame);
        }
    }

    protected static PlayerEntity Hero => ReferenceManager.Instance.playerEntity;

    /// <summary>Presses the start button and waits until level 0's bots stand.</summary>
    protected static void StartRun(int seed = 1)
    {
        UnityEngine.Random.InitState(seed);
        GameManager.Instance.StartGame();
        Wait(2.5f);
    }

    protected static void SendAction(string action, object value) =>
        LobbyManager.Instance.Players[0].gameObject.SendMessage("On" + action, new InputValue(value));

    /// <summary>The mouse over that floor point.</summary>
    protected static void Aim(Vector3 point) => Engine.SetMousePosition(Camera.main.WorldToScreenPoint(point));

    protected static void Hold(KeyCode key, float seconds)
    {
        Engine.SetKey(key, true);
        Wait(seconds);
        Engine.SetKey(key, false);
    }

    /// <summary>Makes the hero's weapon the one with that public name.</summary>
    protected static WeaponBase Equip(string weaponName)
    {
        int index = Hero.weapons.FindIndex(w => w.weaponData.WeaponPublicName == weaponName);
        Hero.ChangeWeapon(index);
        return Hero.currentWeapon;
    }

    /// <summary>Gives the hero the ability with that class name.</summary>
    protected static AbilityBase Give(string abilityClassName)
    {
        AbilityData data = DataManager.Instance.GetAbilityDatas().Values.First(a => a.AbilityClassName == abilityClassName);
        Hero.ChangeCurrentAbility(data);
        Engine.Step(Frame);
        return Hero.currentAbility;
    }

    /// <summary>Everything the game prints while the action runs.</summary>
    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter captured = new StringWriter();
        Console.SetOut(captured);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return captured.ToString();
    }
}
