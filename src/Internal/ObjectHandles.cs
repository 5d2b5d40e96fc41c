/*
 * Typed handles for native GObject instances. Each one only passes its pointer on to ObjectHandle,
 * whose release gives back the wrapper's toggle reference. FontsetSimpleHandle derives from
 * FontsetHandle, so it is accepted wherever a fontset handle is.
 */
namespace Pango.Internal;

public class FontsetHandle : GObject.Internal.ObjectHandle
{
    public FontsetHandle(System.IntPtr handle) : base(handle)
    {
    }
}

public class FontsetSimpleHandle : FontsetHandle
{
    public FontsetSimpleHandle(System.IntPtr handle) : base(handle)
    {
    }
}

public class FontHandle : GObject.Internal.ObjectHandle
{
    public FontHandle(System.IntPtr handle) : base(handle)
    {
    }
}

public class LayoutHandle : GObject.Internal.ObjectHandle
{
    public LayoutHandle(System.IntPtr handle) : base(handle)
    {
    }
}

public class RendererHandle : GObject.Internal.ObjectHandle
{
    public RendererHandle(System.IntPtr handle) : base(handle)
    {
    }
}
