/*
 * Tests the Renderer wrapper by driving it over a RecordingRenderer, which records the glyphs,
 * trapezoids and part changes that drawing sends it. The constructor wraps the stub's handle, so
 * each test's drawing calls land in that test's stub lists. Layout, line, glyph string and glyph
 * item drawing are checked by the count, order and position of recorded glyphs. Shapes, colour,
 * alpha and matrix are set and checked between Activate and Deactivate.
 */
using GLib.Internal;
using Pango.Internal;
using Stubs;

namespace Pango.Tests;

public class RendererTests
{
    private readonly RecordingRenderer stub = new();
    private readonly Renderer renderer;

    /// <summary>
    /// The wrapper made here is the one a later lookup of stub.Handle must return.
    /// </summary>
    public RendererTests() => renderer = Renderer.NewFromPointer(stub.Handle, true)!;

    [Fact]
    public void DrawsLayoutsLinesGlyphsAndItems()
    {
        var layout = Native.NewLayout("Hello world");
        Layout? layoutWhileDrawing = null;
        LayoutLine? lineWhileDrawing = null;
        // The renderer's current layout and line are read during the first glyph callback, while
        // drawing is still under way; once DrawLayout returns, both read as null.
        stub.OnGlyph = () =>
        {
            layoutWhileDrawing ??= renderer.GetLayout();
            lineWhileDrawing ??= renderer.GetLayoutLine();
        };

        renderer.DrawLayout(layout, 0, 0);

        // One glyph is recorded per character of "Hello world", and each lies to the right of the
        // one before.
        Assert.Equal(11, stub.Glyphs.Count);
        Assert.All(stub.Glyphs.Zip(stub.Glyphs.Skip(1)), pair => Assert.True(pair.Second.X > pair.First.X));
        Assert.Same(layout, layoutWhileDrawing);
        Assert.Equal(11, lineWhileDrawing!.GetLength());
        Assert.Null(renderer.GetLayout());
        Assert.Null(renderer.GetLayoutLine());

        stub.Glyphs.Clear();
        var line = Native.Line(layout);
        renderer.DrawLayoutLine(new LayoutLine(LayoutLineOwnedHandle.FromUnowned(line)), 0, 0);
        Assert.Equal(11, stub.Glyphs.Count);

        var run = Native.Runs(line)[0];
        var item = new GlyphItem(GlyphItemOwnedHandle.FromUnowned(run));
        var glyphs = new GlyphString(GlyphStringOwnedHandle.FromUnowned(item.Handle.GetGlyphs()));
        var font = Native.LoadFont();
        stub.Glyphs.Clear();
        // The x offset of 2048 Pango units is 2 pixels, and the first glyph is recorded at X 2.
        renderer.DrawGlyphs(font, glyphs, 2048, 0);
        Assert.Equal(glyphs.Handle.GetGlyphs().Select(g => g.Glyph), stub.Glyphs.Select(g => g.Id));
        Assert.Equal(2, stub.Glyphs[0].X);
        Assert.All(stub.Glyphs, g => Assert.Equal(font.Handle.DangerousGetHandle(), g.Font));

        stub.Glyphs.Clear();
        renderer.DrawGlyphItem("Hello world", item, 0, 0);
        Assert.Equal(glyphs.Handle.GetNumGlyphs(), stub.Glyphs.Count);

        stub.Glyphs.Clear();
        // DrawGlyph is called directly here, so it is bracketed by Activate and Deactivate.
        renderer.Activate();
        renderer.DrawGlyph(font, new Glyph(36), 1.5, 2.5);
        renderer.Deactivate();
        Assert.Equal([new RecordingRenderer.Glyph(font.Handle.DangerousGetHandle(), 36, 1.5, 2.5)], stub.Glyphs);
    }

    [Fact]
    public void DrawsShapesOnlyWhileActive()
    {
        // Without Activate, the rectangle produces no trapezoid.
        renderer.DrawRectangle(RenderPart.Foreground, 0, 0, 10240, 10240);
        Assert.Empty(stub.Trapezoids);

        renderer.Activate();
        // In pixels this rectangle sits at (1, 2) with size 10 by 5, so the recorded trapezoid
        // runs from y 2 to 7 with both edges spanning x 1 to 11.
        renderer.DrawRectangle(RenderPart.Background, 1024, 2048, 10240, 5120);
        renderer.DrawTrapezoid(RenderPart.Strikethrough, 1, 2, 3, 4, 5, 6);
        renderer.PartChanged(RenderPart.Underline);
        // After the Underline part change, the error underline adds more trapezoids, all recorded
        // under Underline.
        renderer.DrawErrorUnderline(0, 0, 10240, 2048);
        renderer.Deactivate();

        Assert.Equal(new RecordingRenderer.Trapezoid((int)RenderPart.Background, 2, 1, 11, 7, 1, 11), stub.Trapezoids[0]);
        Assert.Equal(new RecordingRenderer.Trapezoid((int)RenderPart.Strikethrough, 1, 2, 3, 4, 5, 6), stub.Trapezoids[1]);
        Assert.Contains((int)RenderPart.Underline, stub.PartsChanged);
        Assert.True(stub.Trapezoids.Count > 2);
        Assert.All(stub.Trapezoids.Skip(2), t => Assert.Equal((int)RenderPart.Underline, t.Part));
    }

    [Fact]
    public void KeepsColorAlphaAndMatrix()
    {
        renderer.Activate();
        renderer.SetColor(RenderPart.Foreground, new Color { Red = 1, Green = 2, Blue = 65535 });
        var color = renderer.GetColor(RenderPart.Foreground)!;
        Assert.Equal((1, 2, 65535), (color.Red, color.Green, color.Blue));
        // A part whose colour was never set reads back as null, and setting null clears a colour
        // that was set.
        Assert.Null(renderer.GetColor(RenderPart.Background));
        renderer.SetColor(RenderPart.Foreground, null);
        Assert.Null(renderer.GetColor(RenderPart.Foreground));

        renderer.SetAlpha(RenderPart.Underline, 300);
        Assert.Equal(300, renderer.GetAlpha(RenderPart.Underline));

        // The matrix scales by 2 and shifts x by 1, so the 10 by 5 pixel rectangle below is
        // recorded from x 1 to 21 and y 0 to 10.
        renderer.SetMatrix(new Matrix { Xx = 2, Yy = 2, X0 = 1 });
        var matrix = renderer.GetMatrix()!;
        Assert.Equal((2, 0, 0, 2, 1, 0), (matrix.Xx, matrix.Xy, matrix.Yx, matrix.Yy, matrix.X0, matrix.Y0));
        renderer.DrawRectangle(RenderPart.Foreground, 0, 0, 10240, 5120);
        Assert.Equal(new RecordingRenderer.Trapezoid(0, 0, 1, 21, 10, 1, 21), stub.Trapezoids.Single());
        renderer.SetMatrix(null);
        Assert.Null(renderer.GetMatrix());
        renderer.Deactivate();
    }

    [Fact]
    public void WrapsEachNativeRendererOnce()
    {
        // A zero pointer yields null, and the stub's handle yields the wrapper created in the
        // constructor rather than a new one.
        Assert.Null(Renderer.NewFromPointer(0, false));
        Assert.Same(renderer, Renderer.NewFromPointer(stub.Handle, false));
    }
}
