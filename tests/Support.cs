// Shared test set-up: a fresh persistent folder and settings per test, the start's scenes and
// commands, and the web stand-in for the tests that need a connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string Dir = Path.Combine(Path.GetTempPath(), "slot-tests-" + Guid.NewGuid().ToString("N"));
    WebStandIn web;

    protected GameTest()
    {
        Directory.CreateDirectory(Dir);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Dir, "persistent"));
        foreach (string name in new[] { "GAMESPARKS_DATA", "ADS_NO_FILL", "UNITY_PLATFORM" })
        {
            Environment.SetEnvironmentVariable(name, null);
        }
        Environment.SetEnvironmentVariable("RANDOM_SEED", "7");
        Offline();
    }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        web?.Dispose();
        Offline();
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }

    // No connection: the proxy points at a closed port of this machine.
    protected static void Offline() => UseProxy("http://127.0.0.1:9");

    static void UseProxy(string url)
    {
        Environment.SetEnvironmentVariable("http_proxy", url);
        WebRequest.DefaultWebProxy = new WebProxy(url);
    }

    // A connection through the web stand-in, answering the settings text and the files given.
    protected void Online(string settings, params (string name, byte[] data)[] files)
    {
        string folder = Path.Combine(Dir, "web");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(Dir, "settings.txt"), settings);
        foreach (var f in files)
        {
            File.WriteAllBytes(Path.Combine(folder, f.name), f.data);
        }
        web = WebStandIn.Start(0, Path.Combine(Dir, "settings.txt"), folder);
        UseProxy("http://127.0.0.1:" + web.Port);
    }

    // The backend stand-in's data file.
    protected void Backend(string json)
    {
        string file = Path.Combine(Dir, "gamesparks.json");
        File.WriteAllText(file, json.Replace('\'', '"'));
        Environment.SetEnvironmentVariable("GAMESPARKS_DATA", file);
    }

    protected static byte[] Png(int width, int height)
    {
        var texture = new Texture2D(width, height);
        return texture.EncodeToPNG();
    }

    // The start, then the main menu after the ad data has loaded.
    protected string Boot(float seconds = 5)
    {
        Commands.Start();
        return Run("wait " + seconds);
    }

    protected string Play(float seconds = 3)
    {
        Run("play");
        return Run("wait " + seconds);
    }

    protected static string Run(string command) => Commands.Run(command);

    protected static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();

    protected static SlotManagerScript Game => Find<SlotManagerScript>();

    protected static List<string> Log => EngineHost.LogLines;

    protected static int Count(string line) => Log.Count(l => l == line);
}
