// Stand-in for the Unity player: builds the scene, runs the frame loop at
// Application.targetFrameRate and takes typed commands in place of a screen and touches.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

/// <summary>
/// Reads console lines into a queue on a background thread, and each frame ticks the engine, sleeps
/// one frame's time, then runs at most one queued command unless a wait is pending; a command that
/// throws only prints the exception.
/// </summary>
public static class Program
{
    const string Help = "commands: show | click PATH | type PATH TEXT (or a slider's value) | touch PATH began|ended|canceled | focus on|off | native OBJECT METHOD TEXT | wait SECONDS | quit";

    public static void Main(string[] args)
    {
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
        Scene.Build();
        Console.WriteLine(Help);
        float waitUntil = 0;
        while (!Application.quitRequested)
        {
            EngineLoop.Tick();
            Thread.Sleep(1000 / Math.Max(1, Application.targetFrameRate));
            if (Time.realtimeSinceStartup < waitUntil) continue;
            string line;
            if (lines.IsCompleted) break;
            if (!lines.TryTake(out line)) continue;
            string[] p = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) continue;
            try
            {
                switch (p[0])
                {
                    case "show": Console.Write(Scene.Show()); break;
                    case "wait": waitUntil = Time.realtimeSinceStartup + float.Parse(p[1]); break;
                    case "quit": return;
                    case "focus": Scene.Focus(p[1] == "on"); break;
                    case "native": GameObject.Find(p[1]).SendMessage(p[2].Split(' ')[0], p[2].Substring(p[2].IndexOf(' ') + 1)); break;
                    default:
                        GameObject go = p.Length > 1 ? Scene.Find(p[1]) : null;
                        if (go == null) { Console.WriteLine(p.Length > 1 ? "no active object " + p[1] : Help); break; }
                        if (p[0] == "click") UICamera.Click(go);
                        else if (p[0] == "type" && go.GetComponent<UISlider>() != null) go.GetComponent<UISlider>().value = float.Parse(p[2]);
                        else if (p[0] == "type") go.GetComponent<UIInput>().value = p.Length > 2 ? p[2] : "";
                        else if (p[0] == "touch") Input.SetTouch(go, p.Length > 2 && p[2] == "ended" ? TouchPhase.Ended : p.Length > 2 && p[2] == "canceled" ? TouchPhase.Canceled : TouchPhase.Began);
                        else Console.WriteLine(Help);
                        break;
                }
            }
            catch (Exception e) { Console.WriteLine(e); }
        }
    }
}
