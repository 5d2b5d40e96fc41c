/*
 * Tests the LayoutLine wrapper against lines taken from native Pango layouts. It covers measuring,
 * pixel rounding, byte offsets and resolved direction, and hit testing between x positions and
 * byte indices. It also covers the packed flag word in the line record, sharing and releasing
 * references, and equality of LayoutClass wrappers. Lines are wrapped through LineOf, which builds
 * an owned handle from the line pointer the layout hands back.
 */
using System.Runtime.InteropServices;
using Pango.Internal;

namespace Pango.Tests;

public class LayoutLineTests
{
    /// <summary>
    /// Wraps the line at index in the layout, counting from 0, through an owned handle made from
    /// the pointer Native.Line returns.
    /// </summary>
    private static LayoutLine LineOf(Layout layout, int index = 0) => new(LayoutLineOwnedHandle.FromUnowned(Native.Line(layout, index)));

    [Fact]
    public void MeasuresALine()
    {
        var shortLine = LineOf(Native.NewLayout("Hello"));
        var layout = Native.NewLayout("Hello world\nbye");
        var line = LineOf(layout);

        line.GetExtents(out var ink, out var logical);
        line.GetPixelExtents(out var pixelInk, out var pixelLogical);
        shortLine.GetExtents(out _, out var shortLogical);
        Assert.True(shortLogical.Width > 0);
        // The first line of "Hello world\nbye" holds "Hello world", so its logical width must
        // exceed that of "Hello" alone.
        Assert.True(logical.Width > shortLogical.Width);
        Assert.True(ink.Width > 0);
        // Extents are in Pango units, 1024 per pixel. Pixel rectangles must floor the start and
        // ceil the end: an X of -100 units becomes -1 and an end of 2050 becomes 3.
        foreach (var (units, pixels) in new[] { (ink, pixelInk), (logical, pixelLogical) })
        {
            // Pixel extents round outwards.
            Assert.Equal(((int)Math.Floor(units.X / 1024.0), (int)Math.Floor(units.Y / 1024.0)), (pixels.X, pixels.Y));
            Assert.Equal((int)Math.Ceiling((units.X + units.Width) / 1024.0), pixels.X + pixels.Width);
            Assert.Equal((int)Math.Ceiling((units.Y + units.Height) / 1024.0), pixels.Y + pixels.Height);
        }
        line.GetHeight(out var height);
        Assert.True(height > 0);

        // "Hello world" is 11 bytes and its newline at byte 11 belongs to neither line, so the
        // second line "bye" starts at 12 with length 3.
        Assert.Equal((0, 11, true), (line.GetStartIndex(), line.GetLength(), line.GetIsParagraphStart()));
        var second = LineOf(layout, 1);
        Assert.Equal((12, 3), (second.GetStartIndex(), second.GetLength()));
        Assert.Equal(Direction.Ltr, line.GetResolvedDirection());
        Assert.Equal(Direction.Rtl, LineOf(Native.NewLayout("שלום עולם")).GetResolvedDirection());
    }

    [Fact]
    public void HitTestsGoBothWays()
    {
        var line = LineOf(Native.NewLayout("Hello world"));

        // With trailing false this gives the leading edge of byte 6, the 'w'.
        line.IndexToX(6, false, out var x);
        Assert.True(x > 0);
        // One unit right of that edge still lies in the leading half of 'w', so the hit gives
        // index 6 with trailing 0 and reports a position inside the line.
        Assert.True(line.XToIndex(x + 1, out var index, out var trailing));
        Assert.Equal((6, 0), (index, trailing));
        // 1 << 24 units is 16384 pixels, past the end of the line, so XToIndex returns false.
        Assert.False(line.XToIndex(1 << 24, out _, out _));
    }

    [Fact]
    public void RecordFieldsShareTheBitWord()
    {
        // A line built without a native pointer reads all four fields as zero.
        var line = new LayoutLine();
        Assert.Equal((0, 0, 0u, 0u), (line.StartIndex, line.Length, line.IsParagraphStart, line.ResolvedDir));

        line.StartIndex = 4;
        line.Length = 7;
        // WeakRtl reads back as 5, as the next assertion expects.
        line.ResolvedDir = (uint)Direction.WeakRtl;
        line.IsParagraphStart = 1;
        Assert.Equal((4, 7, 1u, 5u), (line.StartIndex, line.Length, line.IsParagraphStart, line.ResolvedDir));
        // Direction and paragraph-start share one word, so writing either must leave the other as
        // it was.
        line.ResolvedDir = (uint)Direction.Rtl;
        Assert.Equal(1u, line.IsParagraphStart);
        line.IsParagraphStart = 0;
        Assert.Equal((uint)Direction.Rtl, line.ResolvedDir);
        // With the flag cleared, Bits holds only the direction shifted left by one, so the flag is
        // bit 0 and the direction sits above it.
        Assert.Equal((uint)Direction.Rtl << 1, Marshal.PtrToStructure<LayoutLineData>(line.Handle.DangerousGetHandle()).Bits);
        line.Dispose();
        Assert.True(line.Handle.IsClosed);

        // "Hello\n" is 6 bytes and the Hebrew word is four letters of two UTF-8 bytes each, which
        // gives start 6 and length 8.
        var native = LineOf(Native.NewLayout("Hello\nשלום"), 1);
        Assert.Equal((6, 8, 1u, (uint)Direction.Rtl), (native.StartIndex, native.Length, native.IsParagraphStart, native.ResolvedDir));
        // The getter methods and the record fields must agree; GetIsParagraphStart returns a bool
        // where the field holds 0 or 1.
        Assert.Equal((native.GetStartIndex(), native.GetLength(), native.GetIsParagraphStart()), (native.StartIndex, native.Length, native.IsParagraphStart == 1));
    }

    [Fact]
    public void RefSharesTheNativeLine()
    {
        var layout = Native.NewLayout("Hello\nworld");
        var line = LineOf(layout);

        // Ref gives a second wrapper over the same native line, so the two compare and hash alike,
        // while the next line of the layout compares unequal.
        var again = line.Ref()!;
        Assert.Equal(line, again);
        Assert.Equal(line.GetHashCode(), again.GetHashCode());
        Assert.NotEqual(line, LineOf(layout, 1));
        again.Unref();
        again.Handle.SetHandleAsInvalid(); // Unref gave its reference back
        // The first wrapper stays usable after the extra reference is given back.
        Assert.Equal(5, line.GetLength());

        line.Dispose();
        Assert.True(line.Handle.IsClosed);
        // Once the handle is closed, reading a field throws instead of touching the native line.
        Assert.Throws<InvalidOperationException>(() => line.StartIndex);
    }

    [Fact]
    public void LayoutClassEqualityFollowsTheHandle()
    {
        // The class structures are looked up by GType. Wrappers over the same handle compare and
        // hash alike, and wrappers over the renderer's class compare unequal.
        var handle = new LayoutClassOwnedHandle(g_type_class_ref(g_type_from_name("PangoLayout")));
        var other = new LayoutClassOwnedHandle(g_type_class_ref(Internal.Renderer.GetGType()));

        Assert.Equal(new LayoutClass(handle), new LayoutClass(handle));
        Assert.Equal(new LayoutClass(handle).GetHashCode(), new LayoutClass(handle).GetHashCode());
        Assert.NotEqual(new LayoutClass(handle), new LayoutClass(other));
    }

    /// <summary>
    /// GObject entry points used only to fetch the class structures above.
    /// </summary>
    [DllImport("libgobject-2.0.so.0")]
    private static extern nuint g_type_from_name(string name);

    [DllImport("libgobject-2.0.so.0")]
    private static extern IntPtr g_type_class_ref(nuint type);
}
