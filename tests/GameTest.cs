// Drives the game through the host example, as commands typed at the start command would.
using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        PlayerPrefs.File = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        PlayerLoop.quit = false;
        Console.SetOut(output);
        Host.Register();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.File);
    }

    protected static void Load(string scene, params (string key, int value)[] saved)
    {
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        PlayerLoop.LoadScene(scene);
    }

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands) Host.Command(command);
    }

    // What the speakers and the screen printed since the last look.
    protected string Printed()
    {
        var text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    // Reads the value back from the saved file.
    protected static int Saved(string key)
    {
        PlayerPrefs.File = PlayerPrefs.File;
        return PlayerPrefs.GetInt(key, -1);
    }

    protected static string Scene => PlayerLoop.sceneName;
    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static string Text(string label) => Find<TMP_Text>(label).text;
}
