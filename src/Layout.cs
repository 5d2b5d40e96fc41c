namespace Pango;

/// <summary>
/// A <c>PangoLayout</c> represents an entire paragraph of text.
/// </summary>
[GObject.HandleAttribute<Pango.Internal.LayoutHandle>()]
public class Layout : GObject.Object, GObject.InstanceFactory
{
    protected internal Layout(Pango.Internal.LayoutHandle handle) : base(handle)
    {
    }

    /// <summary>
    /// Used when native code hands back a pointer with no wrapper yet: adds the toggle reference
    /// and drops no reference.
    /// </summary>
    static object GObject.InstanceFactory.Create(nint ptr, bool owned_hint)
    {
        var instance = new Pango.Layout(new Pango.Internal.LayoutHandle(ptr));
        GObject.Internal.InstanceCache.AddToggleRef(instance);
        return instance;
    }
}
