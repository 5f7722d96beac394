// Test support: each test gets a fresh engine, fresh singletons, its own persistent-data folder,
// the console captured, and (when asked) the promotion-server stand-in and the example's scene.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class World : IDisposable
{
    readonly TextWriter m_pOut = Console.Out, m_pErr = Console.Error;
    public readonly StringWriter Output = new StringWriter();
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "menu-tests-" + Guid.NewGuid().ToString("N"));
    public readonly Host Host;
    public PromotionServer Server;
    public MenuScene Scene;

    public World()
    {
        Console.SetOut(Output);
        Console.SetError(Output);
        Host = new Host(Output);
        Restart();
        AndroidDevice.InstalledPackages.Clear();
    }

    /// <summary>As a new process: no objects, no singletons, PlayerPrefs read again from the same folder.</summary>
    public void Restart()
    {
        Engine.Reset();
        Application.persistentDataPath = DataPath;
        foreach (Type t in typeof(MainMenu).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters && !t.IsDefined(typeof(CompilerGeneratedAttribute))))
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsLiteral || f.IsInitOnly || f.FieldType == typeof(string) || f.Name.StartsWith("<")) continue;
                bool bEvent = typeof(UnityEvent).IsAssignableFrom(f.FieldType);
                f.SetValue(null, bEvent || f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
        }
    }

    public static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>The menu scene; with the server up unless told otherwise (a closed port then stands for a server that is down).</summary>
    public MenuScene Menu(bool bServerUp = true)
    {
        int port = Server?.Port ?? FreePort();
        if (bServerUp && Server == null) Server = new PromotionServer(port, Path.Combine(AppContext.BaseDirectory, "data.json"));
        return Scene = MenuScene.Build("http://127.0.0.1:" + port + "/api/");
    }

    /// <summary>The scene once the project and the apps have loaded.</summary>
    public MenuScene LoadedMenu()
    {
        Menu();
        Until(() => DHCrossPromotion.Instance.m_bIsDataReady);
        return Scene;
    }

    public void Until(Func<bool> done, double seconds = 10)
    {
        Assert.True(Host.RunUntil(done, seconds), "timed out; log:\n" + Output);
    }

    public void Frames(float seconds, float dt = 1f / 30)
    {
        for (float t = 0; t < seconds - 1e-4f; t += dt) Engine.Step(dt);
    }

    public void Do(params string[] commands)
    {
        foreach (string c in commands) Host.Execute(c);
    }

    /// <summary>An object by name, or by PARENT/NAME.</summary>
    public static GameObject Find(string name)
    {
        string[] p = name.Split('/');
        return Engine.AllObjects().First(g => g.name == p[^1] && (p.Length == 1 || g.transform.parent.name == p[0]));
    }
    public static bool Shown(string name) { return Host.FindActive(name) != null; }

    public void Dispose()
    {
        Server?.Dispose();
        Console.SetOut(m_pOut);
        Console.SetError(m_pErr);
        Engine.Reset();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
