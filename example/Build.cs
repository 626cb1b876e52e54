using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers that build a scene's objects in code. Art and sounds are blank placeholders:
/// a sprite is only its name, and a sound only its length.
/// </summary>
static class Build
{
    /// <summary>The inactive holder of the current scene's prefabs: they are neither awake nor found.</summary>
    public static GameObject Prefabs;

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>A prefab: an object kept under the scene's inactive holder.</summary>
    public static GameObject Prefab(string name, string tag = null)
    {
        if (Prefabs == null) { Prefabs = Obj("Prefabs"); Prefabs.SetActive(false); }
        return Obj(name, Prefabs, 0, 0, tag);
    }

    public static GameObject Hidden(this GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    public static T Add<T>(this GameObject go) where T : Component, new() => go.AddComponent<T>();

    /// <summary>A UI object: it has a RectTransform.</summary>
    public static GameObject UI(string name, GameObject parent, float x = 0, float y = 0)
    {
        var go = Obj(name, parent);
        go.Add<RectTransform>();
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static Text Text(string name, GameObject parent, string text = "", float x = 0, float y = 0)
    {
        var t = UI(name, parent, x, y).Add<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, GameObject parent, string sprite = null, float x = 0, float y = 0)
    {
        var i = UI(name, parent, x, y).Add<Image>();
        i.sprite = sprite == null ? null : Sprite(sprite);
        return i;
    }

    public static Button Button(string name, GameObject parent, string sprite = null, float x = 0, float y = 0)
    {
        var b = Image(name, parent, sprite ?? name, x, y).gameObject.Add<Button>();
        return b;
    }

    public static Sprite Sprite(string name) => new Sprite(name);

    /// <summary>Sprites named prefix + 1 .. prefix + count.</summary>
    public static Sprite[] Sprites(string prefix, int count) =>
        Enumerable.Range(1, count).Select(i => Sprite(prefix + i)).ToArray();

    public static SpriteRenderer Renderer(this GameObject go, string sprite = null)
    {
        var r = go.Add<SpriteRenderer>();
        r.sprite = sprite == null ? null : Sprite(sprite);
        return r;
    }

    public static AnimationClip Clip(string name, float length = 0.5f, params (float, string)[] events) =>
        new AnimationClip(name, length, events);

    /// <summary>A clip whose event calls the function at its end.</summary>
    public static AnimationClip ClipEnd(string name, string function, float length = 0.5f) =>
        new AnimationClip(name, length, (length, function));

    /// <summary>An Animation with these clips; the first is the default clip.</summary>
    public static Animation Clips(this GameObject go, params AnimationClip[] clips)
    {
        var a = go.GetComponent<Animation>() ?? go.Add<Animation>();
        foreach (var c in clips) a.AddClip(c);
        return a;
    }

    public static AudioSource Sound(string name, GameObject parent, bool loop = false)
    {
        var s = Obj(name, parent).Add<AudioSource>();
        s.loop = loop;
        return s;
    }
}
