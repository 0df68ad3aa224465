// Plain stand-in for part of the Unity engine (not the engine: no drawing, sound output or
// physics simulation). Time, Input, PlayerPrefs, Debug and plain types that do no work.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine;

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float unscaledDeltaTime { get; internal set; }
    public static float timeScale { get; set; } = 1f;
}

public enum KeyCode
{
    None = 0,
    Backspace = 8,
    Tab = 9,
    Return = 13,
    Escape = 27,
    Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
}

// Values are set by EngineHost for the coming frame.
public static class Input
{
    internal static Dictionary<string, float> Axes = new Dictionary<string, float>();
    internal static HashSet<KeyCode> KeysUp = new HashSet<KeyCode>();

    public static Vector3 acceleration { get; internal set; }

    /// <summary>
    /// An unset axis name reads as 0 here, while Unity throws an ArgumentException; the stored
    /// value also comes back without the smoothing Unity's GetAxis gives keyboard axes.
    /// </summary>
    public static float GetAxis(string axisName) => Axes.TryGetValue(axisName, out float AxisValue) ? AxisValue : 0f;

    /// <summary>
    /// So GetAxisRaw always equals GetAxis here.
    /// </summary>
    public static float GetAxisRaw(string axisName) => GetAxis(axisName);

    public static bool GetKeyUp(KeyCode key) => KeysUp.Contains(key);
}

// Kept in PlayerPrefs.txt in the working folder, one "type TAB key TAB value" line per entry
// (key and value as JSON strings, so tabs and line breaks in them are escaped).
public static class PlayerPrefs
{
    const string FileName = "PlayerPrefs.txt";
    static Dictionary<string, object> Values;

    static Dictionary<string, object> Data
    {
        get
        {
            if (Values == null)
            {
                Values = new Dictionary<string, object>();
                foreach (string Line in File.Exists(FileName) ? File.ReadAllLines(FileName) : new string[0])
                {
                    string[] Parts = Line.Split('\t');
                    string ValueText = JsonSerializer.Deserialize<string>(Parts[2]);
                    Values[JsonSerializer.Deserialize<string>(Parts[1])] = Parts[0] == "i" ? int.Parse(ValueText, CultureInfo.InvariantCulture) : (object)float.Parse(ValueText, CultureInfo.InvariantCulture);
                }
            }
            return Values;
        }
    }

    public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out object Stored) && Stored is int IntValue ? IntValue : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0f) => Data.TryGetValue(key, out object Stored) && Stored is float FloatValue ? FloatValue : defaultValue;
    public static void SetInt(string key, int value) => Data[key] = value;
    public static void SetFloat(string key, float value) => Data[key] = value;

    public static void Save()
    {
        var Contents = new StringBuilder();
        foreach (KeyValuePair<string, object> Entry in Data)
        {
            string TypeTag = Entry.Value is int ? "i" : "f";
            string ValueText = Convert.ToString(Entry.Value, CultureInfo.InvariantCulture);
            Contents.Append(TypeTag + "\t" + JsonSerializer.Serialize(Entry.Key) + "\t" + JsonSerializer.Serialize(ValueText) + "\n");
        }
        File.WriteAllText(FileName, Contents.ToString());
    }

    internal static void Clear()
    {
        Values = null;
        File.Delete(FileName);
    }
}

public enum LogType
{
    Error,
    Assert,
    Warning,
    Log,
    Exception
}

public static class Debug
{
    public static void Log(object message) => Console.Out.WriteLine(message);
    public static void Log(object message, Object context) => Log(message);
    public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
    public static void LogWarning(object message, Object context) => LogWarning(message);
    public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
    public static void LogError(object message, Object context) => LogError(message);
}

public sealed class AsyncOperation
{
    internal string SceneName;
    internal int StepsTaken;

    internal AsyncOperation(string SceneName)
    {
        this.SceneName = SceneName;
    }

    public float progress { get; internal set; }
    public bool isDone { get; internal set; }
}

public enum ThreadPriority
{
    Low,
    BelowNormal,
    Normal,
    High
}

public static class Application
{
    public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
}

public static class RenderSettings
{
    public static Material skybox { get; set; }
}

public class Camera : Behaviour
{
    public float farClipPlane = 1000f;

    /// <summary>
    /// Renders nothing and always reports success, while Unity's version renders the six cube faces
    /// and returns false when it fails.
    /// </summary>
    public bool RenderToCubemap(Cubemap cubemap) => true;
}

public class Cubemap : Object
{
}

public class Material : Object
{
    public Color color = Color.white;
}

public class Renderer : Component
{
    public bool enabled = true;
    public Material material;
}

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;

    /// <summary>
    /// withChildren is ignored and only this system's flag is cleared, whereas Unity also stops
    /// child particle systems when it is true.
    /// </summary>
    public void Stop(bool withChildren = true) => isPlaying = false;
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float pitch = 1f;
    public float volume = 1f;
    public bool loop;

    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;

    public void Stop() => isPlaying = false;
}

public class AudioClip : Object
{
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

public class TextAreaAttribute : Attribute
{
    public TextAreaAttribute(int minLines, int maxLines)
    {
    }
}

public class ContextMenuAttribute : Attribute
{
    public ContextMenuAttribute(string itemName)
    {
    }
}
