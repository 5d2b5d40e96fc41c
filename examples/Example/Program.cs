// Lays out a line of text through the stand-in backend, measures it, draws it through
// Pango.Renderer over the stand-in renderer, and builds a simple fontset.
using GObject.Internal;
using Pango;
using Pango.Internal;
using Stubs;

var layout = InstanceWrapper.WrapHandle<Layout>(FontBackend.NewLayout("Hello, Pango!"), true);
var line = new Pango.LayoutLine(LayoutLineOwnedHandle.FromUnowned(FontBackend.LayoutLine(layout.Handle.DangerousGetHandle(), 0)));
line.GetPixelExtents(out _, out var logical);
line.IndexToX(7, false, out var x);
Console.WriteLine($"line: {line.GetLength()} bytes, {logical.Width}x{logical.Height} pixels, index 7 at x {x / 1024.0} pixels");

var stub = new RecordingRenderer();
var renderer = Pango.Renderer.NewFromPointer(stub.Handle, true)!;
renderer.DrawLayout(layout, 0, 0);
Console.WriteLine($"drew {stub.Glyphs.Count} glyphs:");
foreach (var glyph in stub.Glyphs)
    Console.WriteLine($"  glyph {glyph.Id} at ({glyph.X}, {glyph.Y})");

var fontset = Pango.FontsetSimple.New(new Language(new LanguageUnownedHandle(FontBackend.Language("en"))));
fontset.Append(InstanceWrapper.WrapHandle<Font>(FontBackend.LoadFont("DejaVu Sans 12"), true));
Console.WriteLine($"simple fontset: {fontset.Size()} font(s)");
