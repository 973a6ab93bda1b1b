// Helpers for the scene builders: make objects, add components, link inspector fields (private
// ones too), and fill a component's still-unlinked UI fields with fresh child objects named after
// the field, as a scene would hold them.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class B
{
    const BindingFlags Fields = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component =>
        Obj(name, parent, active).AddComponent<T>();

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        var t = Add<TextMeshProUGUI>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>A button wired (as the inspector wires it) to a method of the scene, with a label child.</summary>
    public static Button Button(string name, Transform parent, UnityAction onClick, string label = null, bool active = true)
    {
        var b = Add<Button>(name, parent, active);
        if (onClick != null) b.onClick.AddListener(onClick);
        if (label != null) Text("Label", b.transform, label);
        return b;
    }

    public static TMP_InputField Input(string name, Transform parent, string text = "")
    {
        var i = Add<TMP_InputField>(name, parent);
        i.text = text;
        return i;
    }

    static FieldInfo Field(Type t, string field)
    {
        for (var k = t; k != null; k = k.BaseType)
        {
            var f = k.GetField(field, Fields | BindingFlags.DeclaredOnly);
            if (f != null) return f;
        }
        throw new ArgumentException($"{t.Name} has no field {field}");
    }

    /// <summary>Sets an inspector field, private or public.</summary>
    public static void Set(object target, string field, object value) => Field(target.GetType(), field).SetValue(target, value);
    public static T Get<T>(object target, string field) => (T)Field(target.GetType(), field).GetValue(target);

    /// <summary>
    /// Gives each unlinked serialized field of a UI type (GameObject, Transform, text, input, button,
    /// toggle, slider, image, dropdown...) a new child of `under` (default: the component's object)
    /// named after the field. GameObject fields (panels) start inactive unless named in `active`.
    /// Fields of the game's own script types are left for the builder to link.
    /// </summary>
    public static void Fill(Component c, Transform under = null, params string[] active)
    {
        under ??= c.transform;
        for (var k = c.GetType(); k != null && k != typeof(MonoBehaviour); k = k.BaseType)
            foreach (var f in k.GetFields(Fields | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                if (f.GetValue(c) is UnityEngine.Object o && o) continue;
                var t = f.FieldType;
                if (t == typeof(GameObject)) f.SetValue(c, Obj(f.Name, under, active.Contains(f.Name)));
                else if (t == typeof(Transform)) f.SetValue(c, Obj(f.Name, under).transform);
                else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && IsEngineType(t))
                    f.SetValue(c, Obj(f.Name, under).AddComponent(t));
            }
    }

    static bool IsEngineType(Type t) => t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace == "TMPro");

    /// <summary>Makes an object of the world something the player's camera ray can use (UIClickable3D).</summary>
    public static UIClickable3D Clickable(GameObject o, string tip, UnityAction action)
    {
        var c = o.AddComponent<UIClickable3D>();
        c._interactToolip = tip;
        Get<UIClickable3D.OnInteract>(c, "_OnInteract").AddListener(action);
        o.AddComponent<BoxCollider>();
        return c;
    }

    /// <summary>A blank placeholder for missing art.</summary>
    public static Texture2D Art(string name, int w = 8, int h = 8) => new Texture2D(w, h) { name = name };
    public static Sprite Sprite(string name) => new Sprite { name = name };
}
