// The host program: plays Unity's part for the game in src/. It builds scene 0, runs frames at 60 a
// second, hands typed commands to the game as input and prints what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;

public static class Program
{
    /// <summary>
    /// Length of one frame in seconds; "wait" divides its seconds by this to get a frame count.
    /// </summary>
    const float Frame = 1f / 60f;

    public static void Main()
    {
        // Hands Scene.Build to Engine as its scene builder before scene 0 is built here directly.
        Engine.SceneBuilder = Scene.Build;
        Scene.Build(0);
        Console.WriteLine("Scene 0 loaded. Commands: start, end, input ACTION [X [Y]], aim X Z, hold KEY, release KEY, wait SECONDS, menu NAME, status.");
        string line;
        // The loop ends when ReadLine returns null at the end of input.
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A line that is empty or holds only spaces splits into no words and is skipped.
            if (words.Length == 0) continue;
            try
            {
                // Only a FormatException from a bad number is caught; the loop then reads the next
                // line.
                Run(words);
            }
            catch (FormatException)
            {
                Console.WriteLine("Bad number in: " + line);
            }
        }
    }

    /// <summary>
    /// A missing argument reads as 0, so "input Fire" sends 0. The invariant culture makes '.' the
    /// decimal mark whatever the machine's locale.
    /// </summary>
    static float Number(string[] words, int index) =>
        words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : 0f;

    static void Run(string[] words)
    {
        // Everything after the command, rejoined with single spaces, so key and menu names may
        // hold spaces.
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "start":
                GameManager.Instance.StartGame();
                break;
            case "end":
                GameManager.Instance.EndGame();
                // One frame is stepped right after EndGame, so updates that react to it run before
                // the next command is read.
                Engine.Step(Frame);
                break;
            case "input":
                SendAction(words[1], Number(words, 2), Number(words, 3));
                break;
            case "aim":
                // X and Z are ground-plane world coordinates at height 0, projected to the screen
                // point where the mouse is placed.
                Engine.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(Number(words, 1), 0, Number(words, 2))));
                break;
            case "hold":
            case "release":
                // Key names match KeyCode without regard to case, so "hold space" gives
                // KeyCode.Space.
                if (!Enum.TryParse(rest, true, out KeyCode key))
                {
                    Console.WriteLine("Unknown key: " + rest);
                    break;
                }
                Engine.SetKey(key, words[0] == "hold");
                break;
            case "wait":
                // Seconds become whole frames: "wait 1" steps round(1 / (1/60)) = 60 frames, and
                // "wait 0.001" rounds to 0 and steps none.
                for (int frames = (int)Math.Round(Number(words, 1) / Frame); frames > 0; frames--)
                {
                    Engine.Step(Frame);
                }
                break;
            case "menu":
                Menu(rest);
                break;
            case "status":
                Status();
                break;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>The Input System's part: the action's message to the joined player's object.</summary>
    static void SendAction(string action, float x, float y)
    {
        // Input goes only to the first joined player.
        PlayerInput player = LobbyManager.Instance.Players.FirstOrDefault();
        if (player == null)
        {
            Console.WriteLine("No player has joined yet: start first.");
            return;
        }
        // The three stick actions get the Vector2 (x, y); any other action gets x alone as a
        // float, so "input Fire 1" sends OnFire with 1.
        bool isStick = action == "Move" || action == "Aim" || action == "AimMouse";
        player.gameObject.SendMessage("On" + action, new InputValue(isStick ? new Vector2(x, y) : (object)x));
    }

    static void Menu(string name)
    {
        // Searches active MonoBehaviours for an instance method whose ContextMenu item equals the
        // name and invokes the first match with no arguments.
        foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.GetCustomAttribute<ContextMenu>()?.menuItem == name)
                {
                    method.Invoke(behaviour, null);
                    return;
                }
            }
        }
        Console.WriteLine("No menu item: " + name);
    }

    static void Status()
    {
        HeroUI ui = HeroUI.Instance;
        // The dead screen wins over the loading screen, which wins over the start screen; with
        // none shown the screen is "game".
        string screen = ui.deadScreen.activeSelf ? "dead screen" : ui.loadingScreen.gameObject.activeSelf ? "loading screen" : ui.startScreen.activeSelf ? "start screen" : "game";
        Console.WriteLine("Screen: " + screen);
        if (ui.loadingScreen.gameObject.activeSelf)
        {
            Console.WriteLine("  Weapon: " + ui.loadingScreen.weaponText.text + "   Ability: " + ui.loadingScreen.abilityText.text);
        }
        GameManager game = GameManager.Instance;
        Console.WriteLine($"Level {game.currentLevel}, difficulty x{game.difficultyMultiplier:F2}");
        PlayerEntity hero = ReferenceManager.Instance.playerEntity;
        if (hero != null)
        {
            string weapon = hero.currentWeapon == null ? "none" : $"{hero.currentWeapon.weaponData.WeaponPublicName} (clip {hero.currentWeapon._bulletsInClip}/{hero.currentWeapon.clipSize})";
            // The cooldown fraction is shown as a percent, so 0.5 prints as "ready 50%".
            string ability = hero.currentAbility == null ? "none" : $"{hero.currentAbility.abilityData.AbilityClassName} (ready {hero.currentAbility.GetCooldownLerp() * 100:F0}%)";
            Console.WriteLine($"Hero: health {hero.CurrentHealth:F0}/{hero.MaxHealth:F0} at {hero.transform.position} facing {hero.transform.eulerAngles.y:F0}°, weapon {weapon}, ability {ability}");
        }
        Console.WriteLine("Camera at " + Camera.main.transform.position);
        foreach (EnemyEntity bot in game.activeEnemies)
        {
            // The "(Clone)" suffix from instantiation is dropped, and health is clamped at 0 so
            // overkill never prints negative.
            Console.WriteLine($"Bot {bot.name.Replace("(Clone)", "")}: health {Math.Max(bot.CurrentHealth, 0):F0}/{bot.MaxHealth:F0} at {bot.transform.position}{(bot.IsDead ? " (dead)" : "")}");
        }
    }
}
