// The host's part of a Unity scene: what the editor and the scene file would make. Builds objects with
// blank placeholder art and finds objects by name or path, for the example host and the tests.
using System.Linq;
using System.Reflection;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

public static class Scene
{
    static readonly Texture2D blankTexture = new Texture2D(100, 100);

    /// <summary>
    /// A blank placeholder sprite of one unit.
    /// </summary>
    public static Sprite Blank(string name)
    {
        Sprite sprite = Sprite.Create(blankTexture, new Rect(0, 0, 100, 100), new Vector2(.5f, .5f));
        sprite.name = name;
        return sprite;
    }

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// An object that shows a blank sprite.
    /// </summary>
    public static SpriteRenderer Image(string name, Transform parent = null, float x = 0, float y = 0)
    {
        SpriteRenderer sr = Obj(name, parent, x, y).AddComponent<SpriteRenderer>();
        sr.sprite = Blank(name);
        return sr;
    }

    /// <summary>
    /// An image with a collider, for an object that the game hands a mouse system.
    /// </summary>
    public static GameObject Button(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = Image(name, parent, x, y).gameObject;
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    /// <summary>
    /// An ObjectSequence with one image child a name; the first child shows.
    /// </summary>
    public static ObjectSequence Seq(string name, Transform parent, float x, float y, params string[] children)
    {
        GameObject go = Obj(name, parent, x, y);
        foreach (string child in children)
        {
            Image(child, go.transform).gameObject.SetActive(go.transform.childCount == 1);
        }
        return go.AddComponent<ObjectSequence>();
    }

    /// <summary>
    /// A digit sequence: child n shows n.
    /// </summary>
    public static ObjectSequence Digits(string name, Transform parent = null, float x = 0, float y = 0) =>
        Seq(name, parent, x, y, "0", "1", "2", "3", "4", "5", "6", "7", "8", "9");

    public static AudioClip Clip(string name, float seconds = .5f)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static LifeHUD Lives(int count)
    {
        GameObject go = Obj("Lives", null, -8, 4.5f);
        for (int i = 0; i < count; i++)
        {
            Image("Life" + i, go.transform, i, 0);
        }
        return go.AddComponent<LifeHUD>();
    }

    /// <summary>
    /// A prefab of stars that clean themselves up when they are done.
    /// </summary>
    public static ParticleSystemCleaner Stars()
    {
        GameObject go = Obj("Stars");
        go.AddComponent<ParticleSystem>().duration = .5f;
        ParticleSystemCleaner cleaner = go.AddComponent<ParticleSystemCleaner>();
        EngineHost.MarkPrefab(go);
        return cleaner;
    }

    /// <summary>
    /// Sets a private serialized field, as the editor's inspector does.
    /// </summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);

    public static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    /// <summary>
    /// The first active object whose path or name is the given one, or null.
    /// </summary>
    public static GameObject Find(string pathOrName)
    {
        Transform[] active = Object.FindObjectsOfType<Transform>();
        Transform found = active.FirstOrDefault(t => Path(t) == pathOrName) ?? active.FirstOrDefault(t => t.name == pathOrName);
        return found == null ? null : found.gameObject;
    }

    public static void Click(string pathOrName) => EngineHost.Click(Find(pathOrName));

    /// <summary>
    /// Every active object that has a SpriteRenderer: its path, position, rotation, alpha and sprite.
    /// </summary>
    public static void Show()
    {
        foreach (SpriteRenderer sr in Object.FindObjectsOfType<SpriteRenderer>())
        {
            Vector3 p = sr.transform.position;
            System.Console.WriteLine("{0} ({1:0.##}, {2:0.##}) rotation {3:0.#} alpha {4:0.##} {5}", Path(sr.transform), p.x, p.y,
                sr.transform.eulerAngles.z, sr.color.a, sr.sprite == null ? "" : sr.sprite.name);
        }
    }
}
