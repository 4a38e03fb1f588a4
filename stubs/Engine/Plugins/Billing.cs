// Stands in for linking the purchase plugin into the app: DllImport("__Internal") in the Game
// assembly resolves to the native billing stand-in (billing.c, built with the engine as libbilling.so).
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

static class Billing
{
    static bool hooked;

    [ModuleInitializer]
    internal static void Init()
    {
        AppDomain.CurrentDomain.AssemblyLoad += (s, e) => Hook(e.LoadedAssembly);
        foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) Hook(a);
    }

    static void Hook(Assembly a)
    {
        lock (typeof(Billing))
        {
            if (hooked || a.GetName().Name != "Game") return;
            hooked = true;
        }
        string lib = Path.Combine(Path.GetDirectoryName(typeof(Billing).Assembly.Location), "libbilling.so");
        NativeLibrary.SetDllImportResolver(a, (name, asm, path) => name == "__Internal" ? NativeLibrary.Load(lib) : IntPtr.Zero);
    }
}
