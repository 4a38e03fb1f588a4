using System;
using System.IO;
using Servers;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One client as the player builds it, against stand-in servers started in process on free ports.
/// </summary>
public sealed class Harness : IDisposable
{
    public readonly StandInServers Servers = new StandInServers();

    public Harness(params string[] accounts)
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        foreach (string a in accounts)
        {
            string[] p = a.Split(':');
            Servers.State.AddAccount(p[0], ServerState.Md5(p[1]));
        }
        Servers.Start(0, 0, 0);
        Define.LOGIN_SERVER_PORT = Servers.LoginPort;
        Define.Web_server = Servers.WebBase;
        Define.OSS_ADD = Servers.WebBase + "/oss/";
        Global.IsChangeID = false;
    }

    public void Start() { Scene.Build(); }

    /// <summary>Starts the client and logs in through the login panel, into the lobby.</summary>
    public void LogIn(string name, string password)
    {
        Start();
        Assert.True(Shows("btnWeChatLogin"));
        Type("iptLoginUsername", name);
        Type("iptLoginPassword", password);
        Click("btnLogin");
        Assert.True(Shows("MainPanel(Clone)"));
    }

    public bool Until(Func<bool> condition, float seconds = 10) { return EngineLoop.RunUntil(condition, seconds); }

    /// <summary>Waits for the object, then one more frame, so that what opened it has started.</summary>
    public bool Shows(string path)
    {
        bool shown = Until(() => Scene.Find(path) != null);
        EngineLoop.Tick();
        return shown;
    }

    public bool Gone(string path) { return Until(() => Scene.Find(path) == null); }

    public string Text(string path) { return Scene.Find(path).GetComponent<UILabel>().text; }

    /// <summary>A frame passes first, as it does before a person can touch what just opened.</summary>
    public void Click(string path) { EngineLoop.Tick(); Assert.True(UICamera.Click(Scene.Find(path)), "click " + path); }

    public void Type(string path, string text) { EngineLoop.Tick(); Scene.Find(path).GetComponent<UIInput>().value = text; }

    public void Dispose()
    {
        EngineLoop.Reset();
        Servers.Stop();
        try { Directory.Delete(Application.persistentDataPath, true); } catch (IOException) { }
    }
}
