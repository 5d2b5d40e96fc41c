using System.Runtime.InteropServices;
using GObject.Internal;
using Pango.Internal;
using Stubs;

namespace Pango.Tests;

/// <summary>Layouts, lines and runs from the stand-in backend, wrapped with the project's classes.</summary>
internal static class Native
{
    public static Layout NewLayout(string text) => InstanceWrapper.WrapHandle<Layout>(FontBackend.NewLayout(text), true);

    public static Font LoadFont(string font = "DejaVu Sans 12") => InstanceWrapper.WrapHandle<Font>(FontBackend.LoadFont(font), true);

    public static IntPtr Line(Layout layout, int index = 0) => FontBackend.LayoutLine(layout.Handle.DangerousGetHandle(), index);

    /// <summary>The glyph items (runs) of a line, in order; the line owns them.</summary>
    public static List<IntPtr> Runs(IntPtr line)
    {
        var runs = new List<IntPtr>();
        for (var cell = Marshal.PtrToStructure<LayoutLineData>(line).Runs; cell != IntPtr.Zero; cell = Marshal.ReadIntPtr(cell, IntPtr.Size))
            runs.Add(Marshal.ReadIntPtr(cell));
        return runs;
    }
}
