namespace Pango;

/// <summary>
/// A <c>PangoFont</c> is used to represent a font in a rendering-system-independent manner.
/// </summary>
[GObject.HandleAttribute<Pango.Internal.FontHandle>()]
public class Font : GObject.Object, GObject.InstanceFactory
{
    protected internal Font(Pango.Internal.FontHandle handle) : base(handle)
    {
    }

    /// <summary>
    /// Used when native code hands back a pointer with no wrapper yet: adds the toggle reference
    /// and drops no reference.
    /// </summary>
    static object GObject.InstanceFactory.Create(nint ptr, bool owned_hint)
    {
        var instance = new Pango.Font(new Pango.Internal.FontHandle(ptr));
        GObject.Internal.InstanceCache.AddToggleRef(instance);
        return instance;
    }
}
