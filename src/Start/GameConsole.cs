/*
 * Runs a text script against the built scene, one command a line. Run reads lines until the input
 * ends. Execute strips a '#' comment, echoes the line with "> ", dispatches on the first word to a
 * handler and then runs one Engine.Frame. Most handlers find their target through FindObject, by
 * name, by '/' path or by "[N]" index. Failures are written as lines on the same writer, which the
 * constructor also gives to Debug.Output, so logged messages fall in order among the echoed
 * commands.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start's console: one command a line, echoed, then one frame of play.
/// </summary>
public class GameConsole
{
    /// <summary>
    /// Receives every echo and every error line; the same writer is handed to Debug.Output.
    /// </summary>
    TextWriter output;

    public GameConsole(TextWriter output_)
    {
        output = output_;
        Debug.Output = output_;
    }

    public void Run(TextReader input_)
    {
        string line;
        // ReadLine gives null only at the end of the input, which ends the loop; empty lines still
        // reach Execute, which skips them without a frame.
        while ((line = input_.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    /// <summary>
    /// Runs one command line; a line holding only a comment or nothing runs no frame.
    /// </summary>
    public void Execute(string line_)
    {
        // Everything from the first '#' on is dropped: "click Play # start" gives the command
        // "click Play".
        string command = line_.Contains("#") ? line_.Substring(0, line_.IndexOf('#')) : line_;
        command = command.Trim();
        // The echo tests the whole line, not the command, so "# note" is echoed as "> # note" and
        // then returns at the next check without running a frame.
        if (line_.Trim().Length > 0)
        {
            output.WriteLine("> " + line_.Trim());
        }
        if (command.Length == 0)
        {
            return;
        }

        // At most two parts, the verb and the rest, so arguments may hold spaces: "set Name some
        // text" gives "set" and "Name some text".
        string[] words = command.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "wait":
                // Invariant culture so "1.5" parses the same on every locale; wait returns before
                // the closing Engine.Frame, so it adds no frame of its own.
                Engine.RunSeconds(float.Parse(argument, CultureInfo.InvariantCulture));
                return;
            case "click": Click(argument); break;
            case "call": Call(argument); break;
            case "set": Set(argument); break;
            case "enter": Meet(argument, true); break;
            case "exit": Meet(argument, false); break;
            case "hover": WithObject(argument, Engine.MouseEnter); break;
            case "unhover": WithObject(argument, Engine.MouseExit); break;
            case "press": WithObject(argument, Engine.MouseClick); break;
            case "key": Input.PressKey(ParseKey(argument)); break;
            case "hold": Input.HoldKey(ParseKey(argument)); break;
            case "release": Input.ReleaseKey(ParseKey(argument)); break;
            case "axis":
                // Exactly "name value" with single spaces: "axis Horizontal -1" sets Horizontal to
                // -1.
                string[] axis = argument.Split(' ');
                Input.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
                break;
            case "show": WithObject(argument, Show); break;
            default:
                // An unknown verb returns without a frame, like an empty line.
                output.WriteLine("unknown command: " + words[0]);
                return;
        }
        // Every known command except wait ends here with exactly one frame, even when its handler
        // only printed an error.
        Engine.Frame();
    }

    static KeyCode ParseKey(string name_)
    {
        // The ignoreCase argument is true, so "space" and "Space" both give KeyCode.Space.
        return (KeyCode)Enum.Parse(typeof(KeyCode), name_, true);
    }

    /// <summary>
    /// An object by its name anywhere in the scene, or by a path of names joined by '/'; an
    /// active one is preferred. "PATH[N]" is the Nth active object that PATH names (the clones of a list).
    /// </summary>
    public static GameObject FindObject(string path_)
    {
        // "Panel/Item[2]" loses its ']' and splits into "Panel/Item" and "2"; a path without
        // brackets gives a single part.
        string[] parts = path_.TrimEnd(']').Split('[');
        path_ = parts[0];
        // A plain name is compared with each object's name; a name holding '/' may also match as a
        // path through Engine.PathMatches. Matches keep the order of Engine.SceneObjects.
        GameObject[] matches = Engine.SceneObjects().Where(go => go.name == path_ || (path_.Contains("/") && Engine.PathMatches(go, path_))).ToArray();
        if (parts.Length > 1)
        {
            // An index that is not at the end of the path names no object.
            int index;
            // The index is 1-based over active matches only: "Item[1]" is the first active one,
            // "Item[0]" asks ElementAtOrDefault(-1) and gets null, and non-numeric text gives
            // null.
            return int.TryParse(parts[1], out index) ? matches.Where(go => go.activeInHierarchy).ElementAtOrDefault(index - 1) : null;
        }
        // Without an index, the first active match wins, else the first inactive one, else null.
        return matches.FirstOrDefault(go => go.activeInHierarchy) ?? matches.FirstOrDefault();
    }

    /// <summary>
    /// Shared lookup for commands that act on one object: a missing object is reported and the
    /// action is not run.
    /// </summary>
    void WithObject(string path_, Action<GameObject> action_)
    {
        GameObject target = FindObject(path_);
        if (target == null)
        {
            output.WriteLine("no object named " + path_);
            return;
        }
        action_(target);
    }

    void Click(string path_)
    {
        WithObject(path_, target =>
        {
            Button button = target.GetComponent<Button>();
            Toggle toggle = target.GetComponent<Toggle>();
            // An object with both a Button and a Toggle is treated as a Button; the common
            // Selectable base lets the checks below serve either.
            Selectable selectable = (Selectable)button ?? toggle;
            // The checks run in order and only the first failing reason is printed.
            if (selectable == null)
            {
                output.WriteLine("cannot click " + path_ + ": it has no Button");
            }
            else if (!target.activeInHierarchy)
            {
                output.WriteLine("cannot click " + path_ + ": it is inactive");
            }
            else if (!selectable.interactable || !selectable.enabled)
            {
                output.WriteLine("cannot click " + path_ + ": it is not interactable");
            }
            else if (button != null)
            {
                // Calls the onClick listeners directly rather than through pointer events.
                button.onClick.Invoke();
            }
            else if (!toggle.isOn || toggle.group == null || toggle.group.allowSwitchOff)
            {
                toggle.isOn = !toggle.isOn;
            }
        });
    }

    void Call(string argument_)
    {
        // Form "[path:]Type.Method [values]", e.g. "call Menu:MainMenuUI.Open 2".
        string[] words = argument_.Split(new[] { ' ' }, 2);
        string target = words[0];
        string value = words.Length > 1 ? words[1] : null;
        // With no ':', path stays null and LastIndexOf gives -1, so member is the whole target.
        string path = target.Contains(":") ? target.Substring(0, target.LastIndexOf(':')) : null;
        string member = target.Substring(target.LastIndexOf(':') + 1);
        int dot = member.LastIndexOf('.');
        if (dot < 0)
        {
            output.WriteLine("call needs Component.Method");
            return;
        }
        // The type is compared with GetType().Name, the short name without a namespace.
        string typeName = member.Substring(0, dot);
        string methodName = member.Substring(dot + 1);

        Component component = null;
        if (path != null)
        {
            GameObject holder = FindObject(path);
            component = holder == null ? null : holder.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == typeName);
        }
        else
        {
            // Without a path, components on inactive objects are found as well; one on an active
            // object is preferred.
            Component[] all = Resources.FindObjectsOfTypeAll<Component>().Where(c => c.GetType().Name == typeName).ToArray();
            component = all.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? all.FirstOrDefault();
        }
        if (component == null)
        {
            output.WriteLine("no component " + typeName + (path == null ? string.Empty : " on " + path));
            return;
        }

        // Each overload with that name, public or not, is tried in reflection order; the first one
        // that fits is invoked and the rest are skipped.
        foreach (MethodInfo method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == methodName))
        {
            ParameterInfo[] parameters = method.GetParameters();
            if (value == null && parameters.Length == 0)
            {
                Engine.Invoke(method, component, null);
                return;
            }
            // Several arguments are separated by spaces, the last one taking the rest.
            string[] values = value == null ? new string[0] : parameters.Length == 1 ? new[] { value } : value.Split(new[] { ' ' }, parameters.Length);
            // The counts must match: one value for a two-parameter method is skipped, and a value
            // for a parameterless method splits with count 0 into an empty array, also skipped.
            if (values.Length > 0 && values.Length == parameters.Length)
            {
                object[] converted = new object[values.Length];
                bool convertible = true;
                // Stops at the first value that fails, so that overload is dropped.
                for (int i = 0; i < values.Length && convertible; i++)
                {
                    convertible = TryConvert(values[i], parameters[i].ParameterType, out converted[i]);
                }
                if (convertible)
                {
                    Engine.Invoke(method, component, converted);
                    return;
                }
            }
        }
        // Reached when no overload fits, e.g. "no method PlayerController.AddScore(abc)".
        output.WriteLine("no method " + typeName + "." + methodName + (value == null ? "()" : "(" + value + ")"));
    }

    /// <summary>
    /// Strings pass as they are, enums parse by name ignoring case, and other types go through
    /// Convert.ChangeType with the invariant culture ("1.5" for float, "true" for bool). Any
    /// exception becomes false, so Call can try the next overload.
    /// </summary>
    static bool TryConvert(string value_, Type type_, out object result_)
    {
        result_ = null;
        try
        {
            if (type_ == typeof(string))
            {
                result_ = value_;
            }
            else if (type_.IsEnum)
            {
                result_ = Enum.Parse(type_, value_, true);
            }
            else
            {
                result_ = Convert.ChangeType(value_, type_, CultureInfo.InvariantCulture);
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    void Set(string argument_)
    {
        string[] words = argument_.Split(new[] { ' ' }, 2);
        // The value is everything after the first space, or an empty string when none is given.
        string value = words.Length > 1 ? words[1] : string.Empty;
        WithObject(words[0], target =>
        {
            // An object carrying several of these controls is set through the first in this order:
            // InputField, Toggle, Dropdown, Slider.
            if (target.GetComponent<InputField>() != null)
            {
                target.GetComponent<InputField>().text = value;
            }
            else if (target.GetComponent<Toggle>() != null)
            {
                target.GetComponent<Toggle>().isOn = bool.Parse(value);
            }
            else if (target.GetComponent<Dropdown>() != null)
            {
                // A Dropdown's value is the index of its option.
                target.GetComponent<Dropdown>().value = int.Parse(value, CultureInfo.InvariantCulture);
            }
            else if (target.GetComponent<Slider>() != null)
            {
                target.GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture);
            }
            else
            {
                output.WriteLine("cannot set " + words[0] + ": no InputField, Toggle, Dropdown or Slider");
            }
        });
    }

    void Meet(string argument_, bool enter_)
    {
        // Names are split on single spaces, so each must be one word; "enter a" alone meets a with
        // the object holding a NearnessController.
        string[] words = argument_.Split(' ');
        GameObject first = FindObject(words[0]);
        // FindObjectOfType is tried first; if it finds none, any loaded NearnessController,
        // inactive ones too, is used.
        GameObject second = words.Length > 1 ? FindObject(words[1]) : (UnityEngine.Object.FindObjectOfType<NearnessController>() ?? Resources.FindObjectsOfTypeAll<NearnessController>().FirstOrDefault())?.gameObject;
        if (first == null || second == null)
        {
            // Names whichever lookup failed, the first one before the second.
            output.WriteLine("no object named " + (first == null ? words[0] : words.Length > 1 ? words[1] : "with a NearnessController"));
            return;
        }
        Collider firstCollider = first.GetComponent<Collider>();
        Collider secondCollider = second.GetComponent<Collider>();
        if (firstCollider == null || secondCollider == null)
        {
            output.WriteLine("no collider on " + (firstCollider == null ? first.name : second.name));
        }
        else if (!Engine.Trigger(firstCollider, secondCollider, enter_))
        {
            output.WriteLine(first.name + " and " + second.name + " do not meet: a collider is disabled or inactive");
        }
    }

    void Show(GameObject target_)
    {
        ShowTree(target_, 0);
    }

    void ShowTree(GameObject target_, int depth_)
    {
        // Two spaces per depth. "(inactive)" follows activeSelf, so a child under an inactive
        // parent is not marked.
        string line = new string(' ', depth_ * 2) + target_.name + (target_.activeSelf ? string.Empty : " (inactive)");
        foreach (Component component in target_.GetComponents<Component>())
        {
            line += Describe(component);
        }
        output.WriteLine(line);
        // Enumerating a Transform yields its direct children; the recursion walks the whole
        // subtree.
        foreach (Transform child in target_.transform)
        {
            ShowTree(child.gameObject, depth_ + 1);
        }
    }

    /// <summary>
    /// A Graphic's color is noted only when it is not white. The first matching case wins; Text,
    /// Image and RawImage append that color note, and the other cases return without it.
    /// </summary>
    static string Describe(Component component_)
    {
        string details = string.Empty;
        if (component_ is Graphic graphic && graphic.color != Color.white)
        {
            details += " color=" + (Color32)graphic.color;
        }
        switch (component_)
        {
            // Newlines are escaped so each object stays on one output line.
            case Text text: return " text=\"" + text.text.Replace("\n", "\\n") + "\"" + details;
            case Image image: return (image.sprite != null ? " sprite=" + image.sprite.name : string.Empty) + details;
            case RawImage raw: return (raw.texture != null ? " texture=" + raw.texture.name : string.Empty) + details;
            case Button button: return button.interactable ? " [button]" : " [button, not interactable]";
            case Toggle toggle: return " [toggle " + (toggle.isOn ? "on" : "off") + (toggle.interactable ? string.Empty : ", not interactable") + "]";
            case InputField input: return " [input \"" + input.text + "\"]";
            // The index is checked against the option count before the lookup, so an out-of-range
            // value shows only the number.
            case Dropdown dropdown: return " [dropdown " + dropdown.value + (dropdown.value < dropdown.options.Count ? " \"" + dropdown.options[dropdown.value].text + "\"" : string.Empty) + "]";
            case Slider slider: return " [slider " + slider.value.ToString(CultureInfo.InvariantCulture) + "]";
            // UI objects (RectTransform) show no position. Other transforms show a non-zero local
            // position, and a rotation once |w| falls below 0.99999, that is, any turn that is not
            // identity.
            case Transform transform when !(transform is RectTransform):
                return (transform.localPosition != Vector3.zero ? " at " + transform.localPosition : string.Empty)
                    + (Mathf.Abs(transform.localRotation.w) < 0.99999f ? " turned " + (transform.localEulerAngles + Vector3.zero) : string.Empty);
        }
        // Any other component adds only its color note, which is usually empty.
        return details;
    }
}
