using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

// The engine's world is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world and empty PlayerPrefs, and fails when an error was logged.
/// </summary>
public abstract class World : IDisposable
{
    readonly StringBuilder output = new StringBuilder();

    protected World()
    {
        PlayerLoop.Reset();
        PlayerPrefs.DeleteAll();
    }

    /// <summary>The scene and prefabs of the start, as `dotnet run --project example` loads them.</summary>
    protected void Start()
    {
        Scene.Load();
    }

    /// <summary>The game ends and starts again; PlayerPrefs are read back from playerprefs.txt.</summary>
    protected void Restart()
    {
        Flush();
        PlayerLoop.Reset();
        Scene.Load();
    }

    /// <summary>One command of the start; returns its log lines and screen.</summary>
    protected string Run(params string[] commands)
    {
        string text = string.Concat(commands.Select(Program.Run));
        output.Append(text);
        return text;
    }

    protected static ConfigControl Config { get { return SingletonMono<ConfigControl>.instance; } }
    protected static UIPanelManager Panels { get { return SingletonMono<UIPanelManager>.instance; } }
    protected static string Lang(string id) { return SingletonMono<LanguageManager>.instance.GetTextById(id); }

    /// <summary>The n-th active T in screen order, as the start's click finds it.</summary>
    protected T Find<T>(int n = 0) where T : Component
    {
        return Program.Active(typeof(T)).Cast<T>().ElementAtOrDefault(n);
    }

    protected static object Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    protected static string[] Sdk()
    {
        return PlayerLoop.log.Where(l => l.StartsWith("sdk: ")).Select(l => l.Substring(5)).ToArray();
    }

    void Flush()
    {
        output.AppendLine(string.Join("\n", PlayerLoop.log));
        PlayerLoop.log.Clear();
    }

    public void Dispose()
    {
        Flush();
        Assert.DoesNotContain("error: ", output.ToString());
    }
}
