// Stand-in for Unity's static services: Time, Input, KeyCode, Debug, Random, Screen, LayerMask,
// Resources, PlayerPrefs, Gizmos (a renderer: draws nothing) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        None,
        C,
        X,
        Z,
        Mouse0,
        Mouse1,
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>True only in the frame the key went down.</summary>
        public static bool GetKeyDown(string name) => Enum.TryParse(name, true, out KeyCode key) && down.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        /// <summary>A renderer's job: draws nothing here.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        /// <summary>min included, max excluded (counting down from min when max is below it).</summary>
        public static int Range(int minInclusive, int maxExclusive) => minInclusive + (int)(random.NextDouble() * (maxExclusive - minInclusive));

        /// <summary>Both ends included.</summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)(random.Next(int.MaxValue) / (double)(int.MaxValue - 1)) * (maxInclusive - minInclusive);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, unlike Unity, which reports the real screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default" };

        /// <summary>A name gets its own layer number the first time it is used.</summary>
        public static int NameToLayer(string layerName)
        {
            // An unknown name is registered as a new layer here, unlike Unity, which returns -1
            // for a layer name not defined in the project settings.
            if (!names.Contains(layerName)) names.Add(layerName);
            return names.IndexOf(layerName);
        }

        public static string LayerToName(int layer) => layer >= 0 && layer < names.Count ? names[layer] : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames) mask |= 1 << NameToLayer(layerName);
            return mask;
        }
    }

    public static class Resources
    {
        /// <summary>The file Resources/&lt;path&gt;.* beside the program as a TextAsset, null when missing.</summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(folder)) return null;
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
            {
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept as JSON in this file, relative to the working directory, instead of
        /// Unity's registry or preference files.
        /// </summary>
        const string FileName = "PlayerPrefs.json";
        internal static Dictionary<string, JsonElement> values;

        static Dictionary<string, JsonElement> Values()
        {
            values ??= File.Exists(FileName)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FileName))
                : new Dictionary<string, JsonElement>();
            return values;
        }

        public static bool HasKey(string key) => Values().ContainsKey(key);

        public static string GetString(string key) => Values().TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";

        public static float GetFloat(string key) => Values().TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : 0f;

        public static void SetString(string key, string value) => Values()[key] = JsonSerializer.SerializeToElement(value);

        public static void SetFloat(string key, float value) => Values()[key] = JsonSerializer.SerializeToElement(value);

        public static void Save() => File.WriteAllText(FileName, JsonSerializer.Serialize(Values()));
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { this.header = header; }

        public readonly string header;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { menuItem = itemName; }

        public readonly string menuItem;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
