// Stand-in for the Unity engine's UI, written from the project's callers (not the engine's source).
// Graphics hold what the scripts set; CrossFadeAlpha moves color.a over game frames. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.UI;

public class Graphic : MonoBehaviour
{
    class Fade { public Graphic g; public float from, to, duration, elapsed; }
    static readonly List<Fade> fades = new();

    static Graphic()
    {
        EngineHost.Frame += TickFades;
        EngineHost.Resetting += fades.Clear;
    }

    public Color color { get; set; } = Color.white;
    public RectTransform rectTransform => (RectTransform)transform;
    public virtual void SetNativeSize() { }

    // Moves color.a to alpha over duration seconds of game time (0: at once).
    public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
    {
        fades.RemoveAll(f => f.g == this);
        if (duration <= 0f) SetAlpha(alpha);
        else fades.Add(new Fade { g = this, from = color.a, to = alpha, duration = duration });
    }

    void SetAlpha(float a) => color = new Color(color.r, color.g, color.b, a);

    static void TickFades()
    {
        foreach (var f in fades.ToArray())
        {
            if (f.g == null) { fades.Remove(f); continue; }
            f.elapsed += EngineHost.FrameTime;
            bool done = f.elapsed >= f.duration;
            f.g.SetAlpha(done ? f.to : f.from + (f.to - f.from) * f.elapsed / f.duration);
            if (done) fades.Remove(f);
        }
    }
}

public class Text : Graphic
{
    public string text { get; set; } = "";
    public int fontSize { get; set; } = 14;
}

public class Image : Graphic
{
    public Sprite sprite { get; set; }
    public float fillAmount { get; set; } = 1f;
}

public class RawImage : Graphic
{
    public Texture texture { get; set; }

    // The rect takes the texture's size.
    public override void SetNativeSize()
    {
        if (texture != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
    }
}

public class Selectable : MonoBehaviour
{
    public bool interactable { get; set; } = true;
}

public class Button : Selectable { }
