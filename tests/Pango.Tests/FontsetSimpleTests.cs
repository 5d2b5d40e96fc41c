/*
 * Checks that a simple fontset for "en" counts each appended font. It also checks that the
 * property constructor with no arguments and the parameterless constructor each give an empty
 * fontset.
 */
using Stubs;

namespace Pango.Tests;

public class FontsetSimpleTests
{
    [Fact]
    public void AppendsFontsAndCountsThem()
    {
        var fontset = FontsetSimple.New(new Language(new Internal.LanguageUnownedHandle(FontBackend.Language("en"))));
        fontset.Append(Native.LoadFont("DejaVu Sans 12"));
        fontset.Append(Native.LoadFont("DejaVu Serif 10"));

        Assert.Equal(2, fontset.Size());
    }

    [Fact]
    public void PropertyAndLegacyConstructorsGiveEmptyFontsets()
    {
        Assert.Equal(0, FontsetSimple.NewWithProperties([]).Size());
        Assert.Equal(0, new FontsetSimple().Size());
    }
}
