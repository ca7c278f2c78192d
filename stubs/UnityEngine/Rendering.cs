// Stand-in for the Unity engine, written from the project's callers (not the engine's source).
// Renderers, TextMesh, Material, Sprite and sound. Nothing is drawn: these hold the values the
// scripts set so that the screen printout and tests can read them. A sound that plays is
// written to the log as "[sound] <clip name>".
using System;

namespace UnityEngine;

public class Material : Object
{
    public Color color { get; set; } = Color.white;

    public Material() { }

    public Material(Material source)
    {
        name = source.name;
        color = source.color;
    }
}

public class Renderer : Component
{
    Material materialField;

    public bool enabled { get; set; } = true;
    public int sortingOrder { get; set; }

    // Per renderer (Instantiate gives the copy its own material).
    public Material material
    {
        get => materialField ??= new Material();
        set => materialField = value;
    }

    public Material sharedMaterial { get => material; set => materialField = value; }

    internal override void OnCloned()
    {
        if (materialField != null) materialField = new Material(materialField);
    }
}

public class MeshRenderer : Renderer { }

public class Sprite : Object
{
    public Texture2D texture { get; set; }
}

public class SpriteRenderer : Renderer
{
    public Sprite sprite { get; set; }
    public Color color { get; set; } = Color.white;
}

public class LineRenderer : Renderer
{
    Vector3[] positions = new Vector3[0];

    public Color startColor { get; set; } = Color.white;
    public Color endColor { get; set; } = Color.white;

    public int positionCount
    {
        get => positions.Length;
        set => Array.Resize(ref positions, Math.Max(0, value));
    }

    public void SetPosition(int index, Vector3 position) => positions[index] = position;
    public Vector3 GetPosition(int index) => positions[index];
}

// 3D text; like Unity it brings a MeshRenderer along.
[RequireComponent(typeof(MeshRenderer))]
public class TextMesh : Component
{
    public string text { get; set; } = "";
    public int fontSize { get; set; }
    public Color color { get; set; } = Color.white;
}

public class AudioClip : Object
{
    public AudioClip(string name) { this.name = name; }
}

public class AudioSource : Behaviour
{
    public AudioClip clip { get; set; }
    public int priority { get; set; } = 128;
    public bool loop { get; set; }
    public float volume { get; set; } = 1f;
    public bool mute { get; set; }

    // True from Play until Stop or Pause.
    public bool isPlaying { get; private set; }

    public void Play()
    {
        if (clip == null || !isActiveAndEnabled) return;
        isPlaying = true;
        if (!mute) EngineHost.Log("[sound] " + clip.name);
    }

    public void Stop() => isPlaying = false;
    public void Pause() => isPlaying = false;

    public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
    {
        if (clip != null) EngineHost.Log("[sound] " + clip.name);
    }
}
