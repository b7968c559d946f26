/*
 * Drives the game from text commands on standard input. It loads the scene, then runs each
 * non-blank line as one command against the PlayerLoop host. After each command it prints the log
 * lines gathered since the previous command, followed by a dump of the active object tree. Run
 * parses the command word and argument, Click resolves a Type.Member target by reflection over the
 * active components, and Screen walks PlayerLoop.roots depth-first. PlayerLoop.log is shared state
 * that Run drains and clears each time, so anything logged between commands shows up in the next
 * command's output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads the scene, then runs typed commands, one a line, and prints what the SDK was
/// asked and what errors were logged since the last command, then the screen.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Scene.Load();
        string line;
        // Stops at end of input or once PlayerLoop.quit is set, for example by the SDK's exit
        // call.
        while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
        {
            // Blank lines are skipped without an echo or a screen dump.
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            Console.Write(Run(line));
        }
    }

    /// <summary>Runs one command; returns the log lines since the last one and the screen.</summary>
    public static string Run(string command)
    {
        // The split happens at the first space only, so "type hello world" gives the argument
        // "hello world".
        string[] words = command.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        var output = new StringBuilder();
        switch (words[0])
        {
            case "click": Click(arg, output); break;
            // The argument must be a KeyCode name such as Escape.
            case "key": PlayerLoop.Key(Enum.Parse<KeyCode>(arg)); break;
            case "tap": PlayerLoop.Tap(); break;
            // Writes to the first active InputField in screen order.
            case "type": Active(typeof(InputField)).Cast<InputField>().First().text = arg; break;
            case "wait": PlayerLoop.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "back": PlayerLoop.Pause(false); break;
            // Expects name=value; for example "sdk showBuy=false" sets switches["showBuy"] to
            // "false".
            case "sdk": AndroidJavaObject.switches[arg.Split('=')[0]] = arg.Split('=')[1]; break;
            case "net": Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
            case "screen": break;
            default: output.AppendLine("unknown command: " + words[0]); break;
        }
        // Repeated lines in a row are counted, not printed again.
        for (int i = 0; i < PlayerLoop.log.Count; )
        {
            // n counts the run of equal lines that starts at i, so the lines a, a, a, b print as
            // "a (x3)" and then "b".
            int n = 1;
            while (i + n < PlayerLoop.log.Count && PlayerLoop.log[i + n] == PlayerLoop.log[i]) n++;
            output.AppendLine(PlayerLoop.log[i] + (n > 1 ? " (x" + n + ")" : string.Empty));
            i += n;
        }
        // Cleared so that the next command prints only the lines logged after this point.
        PlayerLoop.log.Clear();
        output.Append(Screen());
        return output.ToString();
    }

    // click Type.Member [arg] or Type[n].Member: a frame with the screen touched, then the
    // button's listeners or the method run.
    static void Click(string arg, StringBuilder output)
    {
        // Group 1 is the type name, group 2 an optional index, group 3 the member and group 4 the
        // rest as its argument. For example, "ChooseLevel[1].OnClickedConfigType 1" picks the
        // second active ChooseLevel and passes 1.
        Match m = Regex.Match(arg, @"^(\w+)(?:\[(\d+)\])?\.(\w+)\s*(.*)$");
        // The type is looked up by its bare name in the game's assembly, so only types outside a
        // namespace resolve.
        Type type = m.Success ? typeof(MainMono).Assembly.GetType(m.Groups[1].Value) : null;
        // ElementAtOrDefault gives null when the index is past the last active match, and this
        // lands in the same message as an unknown type.
        Component target = type == null ? null : Active(type).ElementAtOrDefault(m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0);
        if (target == null)
        {
            output.AppendLine("nothing active to click: " + arg);
            return;
        }
        PlayerLoop.Tap();
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        FieldInfo field = type.GetField(m.Groups[3].Value, all);
        try
        {
            // A Button field takes precedence over a method of the same name: its onClick
            // listeners run and no method is looked up.
            if (field != null && field.FieldType == typeof(Button))
            {
                ((Button)field.GetValue(target)).onClick.Invoke();
                return;
            }
            MethodInfo method = type.GetMethod(m.Groups[3].Value, all);
            ParameterInfo[] ps = method.GetParameters();
            string word = m.Groups[4].Value;
            // Only the first parameter is filled. An int parameter gets int.Parse of the rest of
            // the line, and any other parameter type gets the raw string.
            object[] args = ps.Length == 0 ? new object[0] : new object[] { ps[0].ParameterType == typeof(int) ? int.Parse(word) : (object)word };
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            // Exceptions thrown inside the invoked member are logged as errors, so they appear in
            // this command's output instead of ending the loop.
            Debug.LogError(e.InnerException);
        }
    }

    /// <summary>The active components of a type, in screen order.</summary>
    public static IEnumerable<Component> Active(Type type)
    {
        // Visits every object depth-first, parents before children, and keeps those active in the
        // hierarchy, so Click's index counts in the same order the screen prints.
        return PlayerLoop.roots.SelectMany(Tree).Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<Component>()).Where(type.IsInstanceOfType);
    }

    static IEnumerable<GameObject> Tree(GameObject go)
    {
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
            foreach (GameObject g in Tree(go.transform.GetChild(i).gameObject)) yield return g;
    }

    /// <summary>One line per active object, children indented, with what its widgets show.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        foreach (GameObject root in PlayerLoop.roots) Print(root, 0, screen);
        return screen.ToString();
    }

    static void Print(GameObject go, int depth, StringBuilder screen)
    {
        // An object that is inactive itself hides its whole subtree, the same objects Active drops
        // through activeInHierarchy.
        if (!go.activeSelf) return;
        screen.Append(new string(' ', depth * 2)).Append(go.name);
        foreach (Component c in go.GetComponents<Component>())
        {
            // Each component adds at most one marker: text in quotes, input in brackets, a slider
            // value after =, a sprite name in parentheses, an animator state in angle brackets, or
            // audio after ♪.
            if (c is Text text) screen.Append(" \"" + text.text + "\"");
            else if (c is InputField input) screen.Append(" [" + input.text + "]");
            else if (c is Slider slider) screen.Append(" =" + slider.value.ToString(CultureInfo.InvariantCulture));
            else if (c is Image image && image.sprite != null) screen.Append(" (" + image.sprite.name + ")");
            else if (c is Animator animator && animator.state != null) screen.Append(" <" + animator.state + ">");
            else if (c is AudioSource audio)
                screen.Append(string.Format(CultureInfo.InvariantCulture, " ♪{0} vol={1} pitch={2}", audio.clip == null ? string.Empty : audio.clip.name, audio.volume, audio.pitch));
        }
        screen.AppendLine();
        for (int i = 0; i < go.transform.childCount; i++) Print(go.transform.GetChild(i).gameObject, depth + 1, screen);
    }
}
