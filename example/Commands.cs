// The example's commands: they feed the device's input to the engine stand-in, run frames and
// print the objects and what the last frame drew.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Commands
{
    /// <summary>
    /// Parses with the invariant culture, so "1.5" reads the same on any machine locale. Text that
    /// is not a number throws a FormatException.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // False on `quit`.
    public static bool Run(string line)
    {
        // Runs of spaces count as one separator. A blank line gives no words and returns true, so
        // the read loop goes on.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        // Everything after the command word, inner spaces kept, so names with spaces work for
        // click and show. For example, "click Main Camera" gives rest "Main Camera".
        string rest = line.Trim().Substring(w[0].Length).Trim();
        switch (w[0])
        {
            case "quit": return false;
            // A missing or non-numeric count throws out of Run instead of printing a message.
            case "frames": Host.Frames(int.Parse(w[1])); break;
            case "click": Click(rest); break;
            // Takes "drag x1 y1 x2 y2 steps" in screen coordinates. z stays 0.
            case "drag": Drag(new Vector3(F(w[1]), F(w[2])), new Vector3(F(w[3]), F(w[4])), int.Parse(w[5])); break;
            case "wheel":
                // One frame runs after the wheel value is set, so the scripts' Update sees it.
                Input.SetWheel(F(w[1]));
                Host.Frame();
                break;
            case "key":
                // Enum.Parse is case-sensitive and throws on a name that is not a KeyCode member.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                Host.Frame();
                break;
            case "show": Show(rest); break;
            case "dump":
                foreach (GameObject go in Host.Objects.ToArray()) Console.WriteLine(Describe(go));
                break;
            case "gui":
                foreach (string r in GUI.records) Console.WriteLine(r);
                Console.WriteLine("debug lines: " + UnityEngine.Debug.lines.Count);
                break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
        return true;
    }

    // Presses and releases the mouse over the object (its collider's centre where it has one).
    public static void Click(string name)
    {
        // Unity's GameObject.Find returns active objects only, which is why the message says
        // "active". Show falls back to Host.Objects for inactive ones.
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            Console.WriteLine("no active object " + name);
            return;
        }
        BoxCollider box = go.GetComponent<BoxCollider>();
        // The collider centre is in local space, so TransformPoint takes it to world space before
        // projecting through Camera.main.
        Vector3 p = Camera.main.WorldToScreenPoint(box == null ? go.transform.position : go.transform.TransformPoint(box.center));
        // A negative z means the point is behind the camera. x and y must fall within the screen
        // rectangle.
        if (p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height || p.z < 0)
        {
            Console.WriteLine(name + " is off the screen");
            return;
        }
        // With zero steps, Drag runs three frames at p: up, down, then up again.
        Drag(p, p, 0);
    }

    public static void Drag(Vector3 from, Vector3 to, int frames)
    {
        // A frame with the button up at the start point comes first, so the press happens where
        // the pointer already is. A drag takes frames + 3 frames; with frames 4, the held pointer
        // visits t = 0.25, 0.5, 0.75 and 1. With frames 0 the loop is skipped, so Lerp never
        // divides by zero.
        Input.SetMouse(from, false);
        Host.Frame();
        Input.SetMouse(from, true);
        Host.Frame();
        for (int i = 1; i <= frames; i++)
        {
            Input.SetMouse(Vector3.Lerp(from, to, (float)i / frames), true);
            Host.Frame();
        }
        Input.SetMouse(to, false);
        Host.Frame();
    }

    static void Show(string name)
    {
        // Find misses inactive objects, so the host's full object list is searched by exact name
        // next.
        GameObject go = GameObject.Find(name) ?? Host.Objects.FirstOrDefault(o => o.name == name);
        Console.WriteLine(go == null ? "no object " + name : Describe(go));
    }

    // Active state, place, components, and the plain public values of the game's scripts.
    public static string Describe(GameObject go)
    {
        Transform t = go.transform;
        string text = go.name + (go.activeInHierarchy ? "" : " (inactive)") + " tag " + go.tag + " position " + t.position
            + " rotation " + t.eulerAngles + " scale " + t.lossyScale;
        foreach (Component c in go.GetComponents<Component>())
        {
            // Describe is not the built-in Component API. A null result adds nothing for that
            // component.
            string d = c.Describe();
            if (d != null) text += "; " + d;
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Only fields declared in the game's assembly (the one holding DataManager) are
                // printed. Engine components and fields inherited from engine base types are
                // skipped.
                if (f.DeclaringType.Assembly != typeof(DataManager).Assembly) continue;
                object v = f.GetValue(c);
                // Only bool, int, float and string values are printed. A null string fails the
                // `is` test and is left out.
                if (v is bool || v is int || v is float || v is string) text += "; " + f.Name + " " + v;
            }
        }
        return text;
    }
}
