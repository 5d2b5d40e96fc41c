/*
 * Exercises the glyph string, glyph item and glyph item iterator bindings against a layout of
 * "Hello world". The constructor takes the layout's one run and wraps it as a GlyphItem, then
 * wraps that item's glyph string, both through FromUnowned handles. The tests check the bindings'
 * measurements against each other, check that copies are deep, and walk clusters in both
 * directions.
 */
using GLib.Internal;
using Pango.Internal;

namespace Pango.Tests;

public class GlyphTests
{
    private const string Text = "Hello world";
    private readonly Layout layout = Native.NewLayout(Text);
    /// <summary>
    /// A UTF-8 copy of the layout's text; the text-indexed native calls read byte indices from it,
    /// so it must match the layout's text.
    /// </summary>
    private readonly NonNullableUtf8StringOwnedHandle text = NonNullableUtf8StringOwnedHandle.Create(Text);
    private readonly IntPtr run;
    private readonly Pango.GlyphItem item;
    private readonly Pango.GlyphString glyphs;

    public GlyphTests()
    {
        // Single() also checks that the line has exactly one run, which the tests rely on to cover
        // all 11 bytes.
        run = Native.Runs(Native.Line(layout)).Single();
        item = new Pango.GlyphItem(GlyphItemOwnedHandle.FromUnowned(run));
        glyphs = new Pango.GlyphString(GlyphStringOwnedHandle.FromUnowned(item.Handle.GetGlyphs()));
    }

    /// <summary>
    /// Measures a raw glyph string pointer through an unowned handle.
    /// </summary>
    private static int Width(IntPtr glyphString) => Internal.GlyphString.GetWidth(new GlyphStringUnownedHandle(glyphString));

    [Fact]
    public void GlyphStringsHoldAndMeasureGlyphs()
    {
        var made = new Pango.GlyphString(Internal.GlyphString.New());
        Internal.GlyphString.SetSize(made.Handle, 2);
        Assert.Equal(2, made.Handle.GetNumGlyphs());
        GlyphInfoData[] infos = [new() { Glyph = 36, Width = 1000, Attr = 1 }, new() { Glyph = 37, Width = 2000, XOffset = 3, YOffset = -4 }];
        made.Handle.SetGlyphs(infos);
        Assert.Equal(infos, made.Handle.GetGlyphs());
        // The width is the sum of the advance widths, 1000 + 2000 = 3000; the offsets do not
        // count.
        Assert.Equal(3000, Internal.GlyphString.GetWidth(made.Handle));
        var copy = Internal.GlyphString.Copy(made.Handle);
        Assert.Equal(infos, copy.GetGlyphs());
        // The copy has its own log-clusters array, and changing its glyphs below leaves the
        // original's first glyph at 36, so the copy is deep.
        Assert.NotEqual(made.Handle.GetLogClusters(), copy.GetLogClusters());
        copy.SetGlyphs([new() { Glyph = 9 }]);
        Assert.Equal(36u, made.Handle.GetGlyphs()[0].Glyph);

        var font = Native.LoadFont().Handle.DangerousGetHandle();
        var width = Internal.GlyphString.GetWidth(glyphs.Handle);
        Assert.Equal(glyphs.Handle.GetGlyphs().Sum(g => g.Width), width);
        // The test expects one glyph for each of the 11 ASCII characters.
        Assert.Equal(Text.Length, glyphs.Handle.GetNumGlyphs());
        var ink = RectangleOwnedHandle.Create();
        var logical = RectangleOwnedHandle.Create();
        Internal.GlyphString.Extents(glyphs.Handle, font, ink, logical);
        Assert.Equal(width, new Rectangle(logical).Width);
        var partLogical = RectangleOwnedHandle.Create();
        Internal.GlyphString.ExtentsRange(glyphs.Handle, 0, 5, font, RectangleOwnedHandle.Create(), partLogical);
        // The logical width of glyphs 0 to 5, "Hello", must be greater than zero and less than the
        // whole width.
        Assert.InRange(new Rectangle(partLogical).Width, 1, width - 1);

        var widths = new int[Text.Length];
        // ref widths[0] hands native code the start of the array, which it fills with one width
        // for each character; their sum must equal the whole width.
        Internal.GlyphString.GetLogicalWidths(glyphs.Handle, text, Text.Length, 0, ref widths[0]);
        Assert.Equal(width, widths.Sum());

        var analysis = Native.Analysis(run);
        Internal.GlyphString.IndexToX(glyphs.Handle, text, Text.Length, analysis, 6, false, out var x);
        Internal.GlyphString.IndexToXFull(glyphs.Handle, text, Text.Length, analysis, new LogAttrUnownedHandle(Native.LogAttrs(layout)), 6, false, out var fullX);
        // Index 6 is the "w" after "Hello ", so its x is the sum of the first six widths.
        Assert.Equal(widths.Take(6).Sum(), x);
        Assert.Equal(x, fullX);
        // One unit past that x still falls inside glyph 6, so the result is index 6 with trailing
        // 0.
        Internal.GlyphString.XToIndex(glyphs.Handle, text, Text.Length, analysis, x + 1, out var index, out var trailing);
        Assert.Equal((6, 0), (index, trailing));
    }

    [Fact]
    public void GlyphItemsCopySplitAndSpace()
    {
        item.Handle.SetYOffset(5);
        item.Handle.SetStartXOffset(6);
        item.Handle.SetEndXOffset(7);
        var copy = Internal.GlyphItem.Copy(item.Handle);
        var owned = item.Handle.OwnedCopy();
        var unowned = item.Handle.UnownedCopy();
        // Each of the three copies has its own record and its own glyph string, yet keeps the y
        // offset 5 and the x offsets 6 and 7.
        foreach (GlyphItemHandle other in new GlyphItemHandle[] { copy, owned, unowned })
        {
            Assert.NotEqual(item.Handle.DangerousGetHandle(), other.DangerousGetHandle());
            Assert.NotEqual(item.Handle.GetGlyphs(), other.GetGlyphs());
            Assert.Equal((5, 6, 7), (other.GetYOffset(), other.GetStartXOffset(), other.GetEndXOffset()));
            Assert.Equal(Text.Length, new GlyphStringUnownedHandle(other.GetGlyphs()).GetNumGlyphs());
        }
        Internal.GlyphItem.Free(unowned);

        // Splitting at byte 6 returns the front piece, "Hello " with 6 bytes, and leaves "world",
        // 5 bytes, in copy.
        var before = Internal.GlyphItem.Split(copy, text, 6);
        Assert.Equal((6, 5), (Native.ItemLength(before.DangerousGetHandle()), Native.ItemLength(copy.DangerousGetHandle())));

        using var pieces = Internal.GlyphItem.ApplyAttrs(item.Handle.UnownedCopy(), text, Native.AttrList(0, 5));
        var elements = Native.Elements(pieces.DangerousGetHandle());
        // Each piece is disposed through an owned handle; with AttrList(0, 5) the run is expected
        // to come back as two pieces.
        elements.ForEach(piece => new GlyphItemOwnedHandle(piece).Dispose());
        Assert.Equal(2, elements.Count);

        var spaced = item.Handle.OwnedCopy();
        var width = Width(spaced.GetGlyphs());
        // 1024 Pango units are one pixel of letter spacing, so the spaced copy must grow wider.
        Internal.GlyphItem.LetterSpace(spaced, text, new LogAttrArrayUnownedHandle(Native.LogAttrs(layout)), 1024);
        Assert.True(Width(spaced.GetGlyphs()) > width);

        var widths = new int[Text.Length];
        Internal.GlyphItem.GetLogicalWidths(item.Handle, text, ref widths[0]);
        Assert.Equal(Width(item.Handle.GetGlyphs()), widths.Sum());

        using var managed = GlyphItemManagedHandle.Create();
        managed.SetYOffset(9);
        Assert.Equal(9, managed.GetYOffset());
    }

    [Fact]
    public void GlyphItemArraysCopyEachRecord()
    {
        var first = new Pango.GlyphItem(item.Handle.OwnedCopy());
        var second = new Pango.GlyphItem(item.Handle.OwnedCopy());
        first.Handle.SetYOffset(1);
        second.Handle.SetYOffset(2);

        using var array = GlyphItemArrayOwnedHandle.Create([first, second]);
        // The count of 2 is given both to the handle and to ToArray, since a raw array pointer
        // carries no length.
        var back = new GlyphItemArrayUnownedHandle(array.DangerousGetHandle(), 2).ToArray(2);

        // Each record is read back with its own y offset and an 11-glyph string, so Create copied
        // both items.
        Assert.Equal([1, 2], back.Select(i => i.Handle.GetYOffset()));
        Assert.All(back, i => Assert.Equal(Text.Length, new GlyphStringUnownedHandle(i.Handle.GetGlyphs()).GetNumGlyphs()));
    }

    [Fact]
    public void IteratorsWalkClustersBothWays()
    {
        var iter = new Pango.GlyphItemIter(GlyphItemIterManagedHandle.Create());
        var forward = new List<(int, int, int, int)>();
        for (var more = Internal.GlyphItemIter.InitStart(iter.Handle, item.Handle, text); more; more = Internal.GlyphItemIter.NextCluster(iter.Handle))
            forward.Add((iter.Handle.GetStartIndex(), iter.Handle.GetEndIndex(), iter.Handle.GetStartGlyph(), iter.Handle.GetEndGlyph()));
        // In this ASCII run each cluster spans one byte and one glyph, giving (i, i + 1, i, i + 1)
        // for i from 0 to 10.
        Assert.Equal(Enumerable.Range(0, Text.Length).Select(i => (i, i + 1, i, i + 1)), forward);
        Assert.False(Internal.GlyphItemIter.NextCluster(iter.Handle));
        // After the last cluster, NextCluster returns false and the iterator stays on the last
        // cluster, characters 10 to 11.
        Assert.Equal((Text.Length - 1, Text.Length), (iter.Handle.GetStartChar(), iter.Handle.GetEndChar()));
        Assert.Equal(item.Handle.DangerousGetHandle(), iter.Handle.GetGlyphItem());

        var backward = new List<(int, int, int, int)>();
        for (var more = Internal.GlyphItemIter.InitEnd(iter.Handle, item.Handle, text); more; more = Internal.GlyphItemIter.PrevCluster(iter.Handle))
            backward.Add((iter.Handle.GetStartIndex(), iter.Handle.GetEndIndex(), iter.Handle.GetStartGlyph(), iter.Handle.GetEndGlyph()));
        backward.Reverse();
        // Walking backward from InitEnd and reversing the list gives the same clusters as the
        // forward walk.
        Assert.Equal(forward, backward);

        Internal.GlyphItemIter.InitStart(iter.Handle, item.Handle, text);
        Internal.GlyphItemIter.NextCluster(iter.Handle);
        var copy = new Pango.GlyphItemIter(Internal.GlyphItemIter.Copy(iter.Handle));
        // The iterator sits on the second cluster, and the copy keeps that position, bytes 1 to 2.
        Assert.Equal((1, 2), (copy.Handle.GetStartIndex(), copy.Handle.GetEndIndex()));

        using var array = GlyphItemIterArrayOwnedHandle.Create([iter, copy]);
        Internal.GlyphItemIter.NextCluster(iter.Handle);
        var back = new GlyphItemIterArrayUnownedHandle(array.DangerousGetHandle(), 2).ToArray(2);
        // The array holds snapshots: advancing iter after Create leaves both elements at bytes 1
        // to 2, still pointing at the same text buffer.
        Assert.All(back, i => Assert.Equal((1, 2, text.DangerousGetHandle()), (i.Handle.GetStartIndex(), i.Handle.GetEndIndex(), i.Handle.GetText())));
        iter.Handle.Dispose(); // G_SLICE=debug-blocks (test.runsettings) aborts on a free by the wrong allocator
        copy.Handle.Dispose();
    }
}
