using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start's scene through the engine stand-in's loop, as `dotnet run --project player` does,
/// on a data folder of the test's own. Each Launch is a new run of the program on that folder.
/// </summary>
public sealed class Session : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public Session() { Console.SetOut(output); }

    /// <summary>The scripts' static fields as a new process has them.</summary>
    static readonly (FieldInfo, object)[] Statics = typeof(GameManager).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t =>
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        })
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null))).ToArray();

    /// <summary>A new process: the scripts' static state as loaded, then the start's launch.
    /// before runs on the stand-in first, where a test sets its data (PlayerPrefs, ad readiness).</summary>
    public Session Launch(Action before = null)
    {
        foreach (var (field, value) in Statics)
            field.SetValue(null, value is Array array ? array.Clone() : value);
        Engine.Reset(folder);
        UnityEngine.Random.InitState(7);
        before?.Invoke();
        Program.Launch();
        Assert.True(Engine.errors == 0, Output);
        return this;
    }

    /// <summary>A launch after the first, so no tutorial waits, with the best time, coins and launch
    /// count given; before adds a test's own data.</summary>
    public static Session Returning(float best = 0, int cash = 0, int launches = 0, Action before = null)
    {
        return new Session().Launch(() =>
        {
            PlayerPrefs.SetInt("ShowTutorial", 0);
            PlayerPrefs.SetFloat("BestTime", best);
            PlayerPrefs.SetInt("CashValue", cash);
            PlayerPrefs.SetInt("NumStartGames", launches);
            before?.Invoke();
        });
    }

    /// <summary>Runs the start's commands; answers what they printed.</summary>
    public string Do(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands)
            Program.Run(command);
        Assert.True(Engine.errors == 0, Output);
        return output.ToString().Substring(from);
    }

    public string Output { get { return output.ToString(); } }

    public static T Get<T>(string path) where T : Component { return Program.Find(path).GetComponent<T>(); }

    /// <summary>Presses the switch under the lowest crossing, as a player reading the weave would.</summary>
    public string Untie()
    {
        Transform lowest = null;
        foreach (Transform s in Get<WeaveManager>("Weave").GetComponentsInChildren<Transform>())
            if (s.rotation.z != 0 && s.localScale.y > 1 && (lowest == null || s.position.y < lowest.position.y))
                lowest = s;
        if (lowest == null)
            return Do("wait 0.2");
        int gap = Mathf.RoundToInt((lowest.position.x + 4) / 2) - (lowest.rotation.z < 0 ? 0 : 1);
        return Do("key Alpha" + (gap + 1), "wait 0.2");
    }

    /// <summary>Keeps the weave untied until the clock reaches the time or the round is lost.</summary>
    public void PlayUntil(float time)
    {
        do
            Untie();
        while (GameManager.inGame && GameManager.globalTime < time);
    }

    /// <summary>Runs frames until the condition holds, for at most a minute.</summary>
    public void WaitFor(Func<bool> done)
    {
        for (int i = 0; i < 600 && !done(); i++)
            Do("wait 0.1");
        Assert.True(done());
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(folder, true);
    }
}
