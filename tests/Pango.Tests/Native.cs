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
    public static List<IntPtr> Runs(IntPtr line) => Elements(Marshal.PtrToStructure<LayoutLineData>(line).Runs);

    /// <summary>The data pointers of a GSList's cells (data, next), in order.</summary>
    public static List<IntPtr> Elements(IntPtr list)
    {
        var elements = new List<IntPtr>();
        for (var cell = list; cell != IntPtr.Zero; cell = Marshal.ReadIntPtr(cell, IntPtr.Size))
            elements.Add(Marshal.ReadIntPtr(cell));
        return elements;
    }

    public static int ItemLength(IntPtr glyphItem) => Marshal.ReadInt32(Marshal.PtrToStructure<GlyphItemData>(glyphItem).Item, 4);

    /// <summary>The analysis inside the glyph item's PangoItem (offset, length, num_chars, analysis).</summary>
    public static AnalysisUnownedHandle Analysis(IntPtr glyphItem) => new(Marshal.PtrToStructure<GlyphItemData>(glyphItem).Item + 16);

    /// <summary>The layout's log attributes, one more than its characters; the layout owns them.</summary>
    public static IntPtr LogAttrs(Layout layout) => pango_layout_get_log_attrs_readonly(layout.Handle.DangerousGetHandle(), out _);

    /// <summary>A foreground colour attribute over bytes start to end; the caller owns it.</summary>
    public static IntPtr Foreground(uint start, uint end)
    {
        var attribute = pango_attr_foreground_new(65535, 0, 0);
        Marshal.WriteInt32(attribute, IntPtr.Size, (int)start);
        Marshal.WriteInt32(attribute, IntPtr.Size + 4, (int)end);
        return attribute;
    }

    /// <summary>An attribute list holding one foreground attribute; it is never freed.</summary>
    public static AttrListUnownedHandle AttrList(uint start, uint end)
    {
        var list = pango_attr_list_new();
        pango_attr_list_insert(list, Foreground(start, end));
        return new AttrListUnownedHandle(list);
    }

    [DllImport("libpango-1.0.so.0")]
    private static extern IntPtr pango_layout_get_log_attrs_readonly(IntPtr layout, out int count);

    [DllImport("libpango-1.0.so.0")]
    private static extern IntPtr pango_attr_foreground_new(ushort red, ushort green, ushort blue);

    [DllImport("libpango-1.0.so.0")]
    private static extern IntPtr pango_attr_list_new();

    [DllImport("libpango-1.0.so.0")]
    private static extern void pango_attr_list_insert(IntPtr list, IntPtr attribute);
}
