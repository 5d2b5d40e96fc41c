using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Pango.Internal;

/// <summary>
/// Maps the library name of the <c>[DllImport("Pango")]</c> imports to Pango's shared library.
/// </summary>
internal static class ImportResolver
{
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Register()
    {
        NativeLibrary.SetDllImportResolver(typeof(ImportResolver).Assembly, Resolve);
    }

    private static IntPtr Resolve(string libraryName, Assembly assembly, DllImportSearchPath? searchPath)
    {
        return libraryName == "Pango" ? NativeLibrary.Load("libpango-1.0.so.0", assembly, searchPath) : IntPtr.Zero;
    }
}
