// The typed commands that stand in for the player's hand, one a line (see README):
// click Type.Method [args] | press NAME [n] | set Type.field VALUE | key KEY | axis NAME VALUE |
// look NAME | enter NAME | exit NAME | file PATH | cancel | wait SECONDS | show | scene NAME | quit
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Crosstales.FB;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Commands
{
    /// <summary>
    /// Receives all command output and error lines; the constructor also points Debug.Output at it,
    /// so logs and results appear in one stream.
    /// </summary>
    readonly TextWriter output;

    public Commands(TextWriter output)
    {
        this.output = output;
        Debug.Output = output;
    }

    /// <summary>Registers the scenes and loads build index 0, as the player starts.</summary>
    public void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        // Runs two frames after the load, before any command.
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>Runs one command line; false once the run should end.</summary>
    public bool Execute(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with "#" are skipped and keep the run going.
        if (line.Length == 0 || line.StartsWith("#")) return true;
        // Splits at the first space only: "click A.B x y" gives cmd "click" and rest "A.B x y".
        var parts = line.Split(' ', 2);
        // The command word is case-insensitive; the arguments keep their case.
        string cmd = parts[0].ToLowerInvariant(), rest = parts.Length > 1 ? parts[1].Trim() : "";
        try
        {
            switch (cmd)
            {
                case "quit": return false;
                // Parses seconds with the invariant culture ("0.5"), runs the engine that long,
                // and ends the run if a quit was requested meanwhile.
                case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return !Engine.QuitRequested;
                // show, quit, wait and unknown commands return before the frame at the end, so
                // they advance no extra frame.
                case "show": Show(); return true;
                case "click": Click(rest); break;
                case "press": Press(rest); break;
                case "set": Set(rest); break;
                case "key": Input.PressKey(Enum.Parse<KeyCode>(rest, true)); break;
                case "axis":
                    // Splits at the last space: "Mouse X 0.5" gives axis "Mouse X" and value 0.5;
                    // with no space k is -1 and Substring throws, which the catch reports.
                    int k = rest.LastIndexOf(' '); // axis names may hold a space ("Mouse X")
                    Input.SetAxis(rest.Substring(0, k), float.Parse(rest.Substring(k + 1), CultureInfo.InvariantCulture));
                    break;
                // "none" clears the look target.
                case "look": Physics.LookTarget = rest == "none" ? null : rest; break;
                case "enter": Trigger(rest, "OnTriggerEnter"); break;
                case "exit": Trigger(rest, "OnTriggerExit"); break;
                case "file": Answer(rest); break;
                case "cancel": Answer(null); break;
                // Loads the scene and runs one frame, then the shared frame below runs another.
                case "scene": SceneManager.LoadScene(rest); Engine.Frame(); break;
                default: output.WriteLine("? unknown command: " + cmd); return true;
            }
        }
        catch (Exception e) when (!(e is OutOfMemoryException))
        {
            // Any failure is printed as "? message" and the run goes on; a
            // TargetInvocationException is unwrapped so the invoked method's own message shows.
            output.WriteLine("? " + (e is TargetInvocationException t ? t.InnerException : e).Message);
        }
        // Every command reaching here, failed ones included, advances one frame.
        Engine.Frame();
        return !Engine.QuitRequested;
    }

    static Component FindActive(string typeName)
    {
        // Takes the first component, in depth-first order over all roots, on an active object
        // whose type's simple name matches; namespaces are ignored, and none found throws.
        var found = Engine.Roots.SelectMany(Walk).Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == typeName);
        return found ?? throw new Exception("no active " + typeName);
    }

    static System.Collections.Generic.IEnumerable<GameObject> Walk(GameObject g)
    {
        // Pre-order: a parent comes before its children.
        yield return g;
        foreach (Transform c in g.transform) foreach (var d in Walk(c.gameObject)) yield return d;
    }

    static object Convert(string s, Type t) =>
        t == typeof(string) ? s : t.IsEnum ? Enum.Parse(t, s, true) : System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);

    void Click(string rest)
    {
        var parts = rest.Split(' ', 2);
        // The target must be written Type.Method; without a dot tm[1] is out of range.
        var tm = parts[0].Split('.');
        var target = FindActive(tm[0]);
        string args = parts.Length > 1 ? parts[1] : "";
        var methods = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == tm[1]).ToList();
        if (methods.Count == 0) throw new Exception($"{tm[0]} has no public {tm[1]}");
        var words = args.Length == 0 ? new string[0] : args.Split(' ');
        // Prefers the first public overload whose parameter count equals the word count, else one
        // taking a single string; First throws when neither exists.
        var m = methods.FirstOrDefault(x => x.GetParameters().Length == words.Length)
                ?? methods.First(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(string));
        var ps = m.GetParameters();
        // A single-string method gets the whole argument text: "click A.Say hello world" calls
        // Say("hello world") even though there are two words.
        object[] values = ps.Length == 1 && ps[0].ParameterType == typeof(string) ? new object[] { args }
            : ps.Select((p, i) => Convert(words[i], p.ParameterType)).ToArray();
        m.Invoke(target, values);
    }

    void Press(string rest)
    {
        var parts = rest.Split(' ');
        int n = 1;
        string name = rest;
        // A trailing integer is the occurrence: "press Btn Ok 2" gives name "Btn Ok" and n 2;
        // otherwise the whole text is the name and n is reset to 1, since a failed TryParse leaves
        // it 0.
        if (parts.Length > 1 && int.TryParse(parts[^1], out n)) name = string.Join(" ", parts.Take(parts.Length - 1));
        else n = 1;
        // n counts active objects with that name in pre-order, starting at 1.
        var go = Engine.Roots.SelectMany(Walk).Where(g => g.activeInHierarchy && g.name == name).Skip(n - 1).FirstOrDefault()
                 ?? throw new Exception($"no active object {name} #{n}");
        // Only the first matching kind is used, in this order: Button, Toggle, CardIDHelper,
        // UIClickable3D.
        if (go.GetComponents<Button>().FirstOrDefault() is Button b)
        {
            // A non-interactable button prints a note instead of failing.
            if (b.interactable) b.onClick.Invoke(); else output.WriteLine($"({name} is not interactable)");
        }
        else if (go.GetComponents<Toggle>().FirstOrDefault() is Toggle t)
        {
            if (!t.interactable) output.WriteLine($"({name} is not interactable)");
            else if (!(t.isOn && t.group != null && !t.group.allowSwitchOff)) t.isOn = !t.isOn;
        }
        else if (go.GetComponents<CardIDHelper>().FirstOrDefault() is CardIDHelper c) c.Onclick();
        else if (go.GetComponents<UIClickable3D>().FirstOrDefault() is UIClickable3D u) u.Interact();
        else throw new Exception(name + " has nothing to press");
    }

    void Set(string rest)
    {
        var parts = rest.Split(' ', 2);
        var tf = parts[0].Split('.');
        string value = parts.Length > 1 ? parts[1] : "";
        var target = FindActive(tf[0]);
        // Public or private instance fields are searched, but a private field declared on a base
        // class is not found.
        var f = target.GetType().GetField(tf[1], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                ?? throw new Exception($"{tf[0]} has no field {tf[1]}");
        // Switches on the field's current value: if it holds a UI control, that control's value is
        // set; otherwise the field itself gets the converted text, including when it is null.
        switch (f.GetValue(target))
        {
            // Input fields also fire onEndEdit with the new text, as ending an edit by hand would.
            case TMP_InputField i: i.text = value; i.onEndEdit.Invoke(value); break;
            case InputField i: i.text = value; i.onEndEdit.Invoke(value); break;
            // The dropdown value is the option index.
            case TMP_Dropdown d: d.value = int.Parse(value); break;
            case Toggle t: t.isOn = bool.Parse(value); break;
            case Slider s: s.value = float.Parse(value, CultureInfo.InvariantCulture); break;
            default: f.SetValue(target, Convert(value, f.FieldType)); break;
        }
    }

    static void Trigger(string name, string message)
    {
        // The player is the first active object tagged "Player".
        var player = Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.CompareTag("Player")) ?? throw new Exception("no player");
        var other = Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name) ?? throw new Exception("no active object " + name);
        var playerCollider = player.GetComponent<Collider>();
        var otherCollider = other.GetComponent<Collider>();
        // Sends the message to the other object's scripts with the player's collider, then to the
        // player's scripts with the other's collider, as both sides of a trigger receive it;
        // either collider is null if the object has none.
        foreach (var mb in other.GetComponents<MonoBehaviour>()) Engine.Call(mb, message, playerCollider);
        foreach (var mb in player.GetComponents<MonoBehaviour>()) Engine.Call(mb, message, otherCollider);
    }

    static void Answer(string path)
    {
        // The native picker is answered first; the FileBrowser gets an absolute path; a null path
        // answers cancel.
        if (NativeFilePicker.IsPicking) NativeFilePicker.Answer(path);
        else if (FileBrowser.Instance.Pending != FileBrowser.Dialog.None) FileBrowser.Instance.Answer(path == null ? null : Path.GetFullPath(path));
        else throw new Exception("no file dialog is open");
    }

    /// <summary>Prints the scene as a person would see it: each active object with its text, input, image, toggle, slider.</summary>
    public void Show()
    {
        // Header with the active scene's name and the time to two decimals.
        output.WriteLine($"== {SceneManager.GetActiveScene().name} (t={Time.time:F2}s)");
        // Only roots active themselves are printed; ShowTree checks activeSelf again, so an
        // inactive object hides its whole subtree.
        foreach (var root in Engine.Roots.Where(r => r.activeSelf)) ShowTree(root, 0);
    }

    void ShowTree(GameObject g, int depth)
    {
        if (!g.activeSelf) return;
        // Two spaces of indent per depth level, then the name and each component's description.
        output.WriteLine(new string(' ', depth * 2) + g.name + Describe(g));
        foreach (Transform c in g.transform) ShowTree(c.gameObject, depth + 1);
    }

    static string Describe(GameObject g)
    {
        var s = "";
        // Each component adds its own part, so an object with a Button and an Image shows both.
        foreach (var c in g.GetComponents<Component>())
            switch (c)
            {
                case TMP_Text t: s += $" \"{t.text}\""; break;
                case Text t: s += $" \"{t.text}\""; break;
                case TMP_InputField i: s += $" [input \"{i.text}\"{(i.interactable ? "" : " locked")}]"; break;
                case InputField i: s += $" [input \"{i.text}\"]"; break;
                case TMP_Dropdown d: s += $" [dropdown {string.Join(" | ", d.options.Select((o, k) => k == d.value ? "*" + o.text + "*" : o.text))}]"; break;
                case Toggle t: s += t.isOn ? " [x]" : " [ ]"; break;
                case Slider sl: s += $" [slider {sl.value:0.##}]"; break;
                // A RawImage is always described, as "none" without a texture; Image and
                // SpriteRenderer only when they have a sprite.
                case RawImage r: s += $" [image {r.texture?.name ?? "none"}]"; break;
                case Image i when i.sprite != null: s += $" [image {i.sprite.name}]"; break;
                case SpriteRenderer r when r.sprite != null: s += $" [image {r.sprite.name}]"; break;
                case Button b: s += b.interactable ? " [button]" : " [button, disabled]"; break;
            }
        return s;
    }
}
