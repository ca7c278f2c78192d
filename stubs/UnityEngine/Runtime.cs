// Stand-in for the Unity engine, written from the project's callers (not the engine's source).
// Application (scene loads, quit and URLs go to the host and the log; persistentDataPath and
// platform come from the PERSISTENT_DATA_PATH and UNITY_PLATFORM settings, read on every
// access), Time, Input, Debug, GUI and the script attributes.
using System;
using System.IO;

namespace UnityEngine;

public enum RuntimePlatform
{
    OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
    Android = 11, LinuxPlayer = 13, LinuxEditor = 16,
}

public static class Application
{
    public static void LoadLevel(string name) => EngineHost.RequestLoad(name);
    public static string loadedLevelName => EngineHost.SceneName;

    public static void Quit()
    {
        EngineHost.Log("[quit]");
        EngineHost.HasQuit = true;
    }

    public static void OpenURL(string url) => EngineHost.Log("[url] " + url);

    // PERSISTENT_DATA_PATH, else "persistent" in the working directory; made when missing.
    public static string persistentDataPath
    {
        get
        {
            var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
            if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static RuntimePlatform platform =>
        Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), true, out RuntimePlatform p) ? p : RuntimePlatform.LinuxPlayer;
}

public static class Time
{
    public static float deltaTime => EngineHost.FrameTime;
    public static float time => EngineHost.Time;
}

public enum KeyCode
{
    None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
    UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319,
}

public static class Input
{
    // True during the frame after EngineHost.PressKeyUp(key).
    public static bool GetKeyUp(KeyCode key) => EngineHost.KeyUp(key);
}

public static class Debug
{
    public static void Log(object message) => EngineHost.Log(message?.ToString() ?? "Null");
    public static void LogWarning(object message) => EngineHost.Log("[warning] " + message);
    public static void LogError(object message) => EngineHost.Log("[error] " + message);
    public static void LogException(Exception e) => EngineHost.Report(e);
}

// Immediate-mode GUI: nothing is drawn.
public static class GUI
{
    public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
    public static void EndScrollView() { }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

[AttributeUsage(AttributeTargets.Field)]
public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

// AddComponent adds the named components first when they are missing.
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0, m_Type1, m_Type2;
    public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    public RequireComponent(Type a, Type b) { m_Type0 = a; m_Type1 = b; }
    public RequireComponent(Type a, Type b, Type c) { m_Type0 = a; m_Type1 = b; m_Type2 = c; }
}
