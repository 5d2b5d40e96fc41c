namespace Pango;

/// <summary>
/// A <c>PangoFontset</c> represents a set of <c>PangoFont</c> to use when rendering text.
/// </summary>
public class Fontset : GObject.Object
{
    protected internal Fontset(Pango.Internal.FontsetHandle handle) : base(handle)
    {
    }

    [System.Obsolete("This constructor is a workaround to keep legacy APIs alive. Do not use it.")]
    protected Fontset(GObject.CreationData data) : base(data)
    {
    }
}
