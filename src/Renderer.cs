namespace Pango;

/// <summary>
/// The <c>PangoRenderer</c> base class can be subclassed to implement custom
/// rendering mechanisms for pango layouts.
/// 
/// See also [type@Pango.CairoRenderer] for an example.
/// </summary>
[GObject.HandleAttribute<Pango.Internal.RendererHandle>()]
public class Renderer : GObject.Object, GObject.GTypeProvider, GObject.InstanceFactory
{
    /// <summary>
    /// Wraps an existing handle and changes no reference counts. Callers decide whether a toggle
    /// reference is added and whether a reference is dropped.
    /// </summary>
    protected internal Renderer(Pango.Internal.RendererHandle handle) : base(handle)
    {
    }
    
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Roslynator.CSharp.Refactorings.MakeTypeMoreSpecific", "RCS1206:Use specific exception type.", Justification = "Type provided to consumers")]
    [System.Obsolete("Regular C# constructors on native classes will be removed in a future version. Please see the linked documentation for more details. It contains scenarios and possible solutions to prepare for the upcoming changes.", DiagnosticId = "GirCore1007", UrlFormat = "https://gircore.github.io/docs/integration/diagnostic/1007.html")]
    public Renderer(params GObject.ConstructArgument[] constructArguments) : this(CreateLegacy(constructArguments))
    {
    }
    
    [System.Obsolete("This constructor is a workaround to keep legacy APIs alive. Do not use it.")]
    protected Renderer(GObject.CreationData data) : base(data)
    {
    }
    
    /// <summary>
    /// Constructs an instance of this type with the specified paramaters. The new object is cast to this type. When you are using multiple inheritance you can use this function to specify properties of the type you are calling the constructor of.
    /// </summary>
    /// <param name="constructArguments">The construct arguments used for constructing a new instance</param>
    /// <returns>The newly created instance of this type</returns>
    public static Pango.Renderer NewWithProperties(GObject.ConstructArgument[] constructArguments)
    {
        // GetGType() pins the native type to Renderer, so the object is a PangoRenderer even when
        // the arguments would fit a subclass.
        return CreateInstance(GObject.Internal.Object.NewWithProperties(GetGType(), constructArguments));
    }
    
    /// <summary>
    /// Creates a new wrapper from the provided handle
    /// </summary>
    /// <param name="ptr">The pointer to the native instance</param>
    /// <param name="ownsHandle">True if C# manages the native instance; False if the native instance is managed elsewhere and we just reference it</param>
    /// <returns>The newly created wrapper</returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(ptr))]
    public static new Pango.Renderer? NewFromPointer(nint ptr, bool ownsHandle)
    {
        // A zero pointer yields null; any other pointer always yields a wrapper, as the
        // NotNullIfNotNull attribute states.
        return GObject.Internal.InstanceWrapper.WrapNullableHandle<Pango.Renderer>(ptr, ownsHandle);
    }
    
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Roslynator.CSharp.Refactorings.MakeTypeMoreSpecific", "RCS1206:Use specific exception type.", Justification = "Type provided to consumers")]
    private static Pango.Renderer CreateInstance(nint ptr)
    {
        var instance = new Pango.Renderer(new Pango.Internal.RendererHandle(ptr));
        // The toggle reference ties the native object's lifetime to this wrapper. It also
        // registers the wrapper so that later lookups of the same pointer find this instance.
        GObject.Internal.InstanceCache.AddToggleRef(instance);
        
        // Drops the reference returned by NewWithProperties, which leaves the toggle reference as
        // the managed side's hold on the native object. This must come after AddToggleRef. If the
        // order were reversed, the count could reach zero and free the object before the toggle
        // reference exists.
        GObject.Internal.Object.Unref(ptr);
        return instance;
    }
    
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Roslynator.CSharp.Refactorings.MakeTypeMoreSpecific", "RCS1206:Use specific exception type.", Justification = "Type provided to consumers")]
    private static GObject.CreationData CreateLegacy(GObject.ConstructArgument[] arguments)
    {
        // The native object is created before any managed wrapper exists. The base constructor
        // only receives the handle through CreationData.
        var handle = new Pango.Internal.RendererHandle(GObject.Internal.Object.NewWithProperties(GetGType(), arguments));
        return new GObject.CreationData()
        {
            Handle = handle,
            Setup = obj =>
            {
                GObject.Internal.InstanceCache.AddToggleRef(obj);
                // Same rule as in CreateInstance: unref only after the toggle reference is in
                // place. Otherwise the object created in CreateLegacy keeps an extra reference and
                // is never freed.
                GObject.Internal.Object.Unref(obj.Handle.DangerousGetHandle());
            }
        };
    }
    
    /// <summary>
    /// Retrieves the <c>GType</c> of this class
    /// </summary>
    /// <returns>The <c>GType</c> of this class</returns>
    public static new GObject.Type GetGType()
    {
        return (GObject.Type) Pango.Internal.Renderer.GetGType();
    }
    
    /// <summary>
    /// Used when native code hands back a pointer with no wrapper yet. Unlike CreateInstance, this
    /// path adds the toggle reference and drops no reference. owned_hint is not consulted.
    /// </summary>
    static object GObject.InstanceFactory.Create(nint ptr, bool owned_hint)
    {
        var instance = new Pango.Renderer(new Pango.Internal.RendererHandle(ptr));
        GObject.Internal.InstanceCache.AddToggleRef(instance);
        return instance;
    }
    #region Methods
    
    /// <summary>
    /// Does initial setup before rendering operations on @renderer.
    /// [method@Pango.Renderer.deactivate] should be called when done drawing.
    /// [method@Pango.Renderer.draw_layout] calls this for you.
    /// 
    /// Since: 1.8
    /// </summary>
    [GLib.Version("1.8")]
    public void Activate()
    {
        // Must be paired with Deactivate. DrawRectangle, DrawTrapezoid and PartChanged expect the
        // renderer to be active between the two calls.
        Pango.Internal.Renderer.Activate(this.Handle.DangerousGetHandle());
    }
    
    /// <summary>
    /// Cleans up after rendering operations on @renderer.
    /// See docs for [method@Pango.Renderer.activate].
    /// 
    /// Since: 1.8
    /// </summary>
    [GLib.Version("1.8")]
    public void Deactivate()
    {
        Pango.Internal.Renderer.Deactivate(this.Handle.DangerousGetHandle());
    }
    
    /// <summary>
    /// Draws an error indicator under the given rectangle.
    /// 
    /// Since: 1.8
    /// </summary>
    /// <param name="x">X coordinate of underline, in Pango units in user coordinate system</param>
    /// <param name="y">Y coordinate of underline, in Pango units in user coordinate system</param>
    /// <param name="width">width of underline, in Pango units in user coordinate system</param>
    /// <param name="height">height of underline, in Pango units in user coordinate system</param>
    [GLib.Version("1.8")]
    public void DrawErrorUnderline(int x, int y, int width, int height)
    {
        // All four values are Pango units, so a 2-pixel-high underline is height 2048.
        Pango.Internal.Renderer.DrawErrorUnderline(this.Handle.DangerousGetHandle(), x, y, width, height);
    }
    
    /// <summary>
    /// Draws a single glyph with coordinates in device space.
    /// 
    /// Since: 1.8
    /// </summary>
    /// <param name="font">a <c>PangoFont</c></param>
    /// <param name="glyph">the glyph index of a single glyph</param>
    /// <param name="x">X coordinate of left edge of baseline of glyph</param>
    /// <param name="y">Y coordinate of left edge of baseline of glyph</param>
    [GLib.Version("1.8")]
    public void DrawGlyph(Pango.Font font, Pango.Glyph glyph, double x, double y)
    {
        // Unlike DrawGlyphs, coordinates here are doubles in device space, not integer Pango
        // units.
        Pango.Internal.Renderer.DrawGlyph(this.Handle.DangerousGetHandle(), font.Handle.DangerousGetHandle(), glyph, x, y);
    }
    
    /// <summary>
    /// Draws a `PangoGlyphItem` in device space.
    /// 
    /// Usually, the `text` passed to pango_renderer_draw_glyph_item()
    /// will be just the text that the `glyph_item` was shaped from.
    /// However, in situations such as hyphenation, the text may
    /// contain characters that did not explicitly appear in the
    /// `glyph_item` and can therefore not be checked via the
    /// `PangoGlyphItem.item` delimiters. In such cases, the
    /// `PangoGlyphItem.item.analysis.flags` field can be used
    /// to tell whether attributes from the glyph string apply
    /// to this glyph item.
    /// 
    /// Since: 1.22
    /// </summary>
    /// <param name="text">text corresponding to `glyph_item` or null</param>
    /// <param name="glyphItem">a `PangoGlyphItem`</param>
    /// <param name="x">X coordinate of start of glyph item</param>
    /// <param name="y">Y coordinate of baseline of glyph item</param>
    [GLib.Version("1.22")]
    public void DrawGlyphItem(string? text, Pango.GlyphItem glyphItem, int x, int y)
    {
        // The using keeps the marshalled UTF-8 buffer alive until the method returns, so it
        // outlives the native call. A null text is passed through as a null pointer.
        using var text_OwnedHandle = GLib.Internal.NullableUtf8StringOwnedHandle.Create(text);
        // glyphItem.Handle is passed directly rather than as a raw pointer, unlike font in
        // DrawGlyphs.
        Pango.Internal.Renderer.DrawGlyphItem(this.Handle.DangerousGetHandle(), text_OwnedHandle, glyphItem.Handle, x, y);
    }
    
    /// <summary>
    /// Draws a sequence of glyphs with coordinates in device space.
    /// 
    /// Since: 1.8
    /// </summary>
    /// <param name="font">a <c>PangoFont</c></param>
    /// <param name="glyphs">a <c>PangoGlyphString</c></param>
    /// <param name="x">X coordinate of left edge of baseline of glyph string</param>
    /// <param name="y">Y coordinate of left edge of baseline of glyph string</param>
    [GLib.Version("1.8")]
    public void DrawGlyphs(Pango.Font font, Pango.GlyphString glyphs, int x, int y)
    {
        Pango.Internal.Renderer.DrawGlyphs(this.Handle.DangerousGetHandle(), font.Handle.DangerousGetHandle(), glyphs.Handle, x, y);
    }
    
    /// <summary>
    /// Draws @layout with the specified [class@Pango.Renderer].
    /// 
    /// This is a convenience method around [method@Pango.Renderer.draw_layout_line].
    /// `renderer` can be any `PangoRenderer` including a [class@Pango.CairoRenderer].
    /// 
    /// Since: 1.8
    /// </summary>
    /// <param name="layout">`PangoLayout` to render</param>
    /// <param name="x">X position of left edge of baseline, in user space coordinates in Pango units.</param>
    /// <param name="y">Y position of left edge of baseline, in user space coordinates in Pango units.</param>
    [GLib.Version("1.8")]
    public void DrawLayout(Pango.Layout layout, int x, int y)
    {
        // x and y are in Pango units, 1024 per device unit. To start at 10 pixels across and 20
        // down, pass 10240 and 20480. Activation and deactivation happen inside this call.
        Pango.Internal.Renderer.DrawLayout(this.Handle.DangerousGetHandle(), layout.Handle.DangerousGetHandle(), x, y);
    }
    
    /// <summary>
    /// Draws @line with the specified [class@Pango.Renderer].
    /// 
    /// This is a low-level method. `renderer` can be any `PangoRenderer`
    /// including a [class@Pango.CairoRenderer].
    /// 
    /// Note that this method requires the renderer's layout to be
    /// properly set, which it is normally not outside of a draw callback.
    /// One way to achieve that is to temporarily set the renderer's layout
    /// to the correct value. A simpler way is to use
    /// [method@Pango.Renderer.draw_layout] instead.
    /// 
    /// Since: 1.8
    /// </summary>
    /// <param name="line">`PangoLayoutLine` to draw.</param>
    /// <param name="x">X position of left edge of baseline, in user space coordinates in Pango units.</param>
    /// <param name="y">Y position of left edge of baseline, in user space coordinates in Pango units.</param>
    [GLib.Version("1.8")]
    public void DrawLayoutLine(Pango.LayoutLine line, int x, int y)
    {
        // Same Pango-unit coordinates as DrawLayout. This call does not set the renderer's layout,
        // so GetLayout inside subclass callbacks can return null.
        Pango.Internal.Renderer.DrawLayoutLine(this.Handle.DangerousGetHandle(), line.Handle, x, y);
    }
    
    /// <summary>
    /// Draws an axis-aligned rectangle in user space coordinates with the
    /// specified `PangoRenderer`.
    /// 
    /// This should be called while `renderer` is already active. Use
    /// [method@Pango.Renderer.activate] to activate a renderer.
    /// 
    /// Since: 1.8
    /// </summary>
    /// <param name="part">type of object this rectangle is part of</param>
    /// <param name="x">X position of rectangle</param>
    /// <param name="y">Y position of rectangle</param>
    /// <param name="width">rectangle width</param>
    /// <param name="height">rectangle height</param>
    [GLib.Version("1.8")]
    public void DrawRectangle(Pango.RenderPart part, int x, int y, int width, int height)
    {
        // Requires an active renderer. Call Activate first, or draw from within DrawLayout.
        Pango.Internal.Renderer.DrawRectangle(this.Handle.DangerousGetHandle(), part, x, y, width, height);
    }
    
    /// <summary>
    /// Draws a trapezoid with the given parallel sides in user space coordinates.
    /// 
    /// This should be called while `renderer` is already active. Use
    /// [method@Pango.Renderer.activate] to activate a renderer.
    /// 
    /// Since: 1.8
    /// </summary>
    /// <param name="part">type of object @renderer is rendering</param>
    /// <param name="y1">Y coordinate of first parallel</param>
    /// <param name="x11">X coordinate of start of first parallel</param>
    /// <param name="x21">X coordinate of end of first parallel</param>
    /// <param name="y2">Y coordinate of second parallel</param>
    /// <param name="x12">X coordinate of start of second parallel</param>
    /// <param name="x22">X coordinate of end of second parallel</param>
    [GLib.Version("1.8")]
    public void DrawTrapezoid(Pango.RenderPart part, double y1, double x11, double x21, double y2, double x12, double x22)
    {
        // Each pair of x values spans one of the two horizontal edges, at y1 and y2. When x11
        // equals x21, the first edge has zero length and the shape is a triangle.
        Pango.Internal.Renderer.DrawTrapezoid(this.Handle.DangerousGetHandle(), part, y1, x11, x21, y2, x12, x22);
    }
    
    /// <summary>
    /// Gets the alpha of part of the rendering under @renderer.
    /// Higher values are more opaque, ranging from 0 to 65535.
    /// 
    /// Since: 1.38
    /// </summary>
    /// <param name="part">the part to get the alpha for</param>
    /// <returns>the alpha of @part, or 0 to indicate that color should be taken from the foreground color</returns>
    [GLib.Version("1.38")]
    public ushort GetAlpha(Pango.RenderPart part)
    {
        // 0 means no alpha is set and the colour comes from the foreground attribute. It does not
        // mean fully transparent.
        return Pango.Internal.Renderer.GetAlpha(this.Handle.DangerousGetHandle(), part);
    }
    
    /// <summary>
    /// Gets the current rendering color for the specified part.
    /// 
    /// Since: 1.8
    /// </summary>
    /// <param name="part">the part to get the color for</param>
    /// <returns>the color for @part, or null if it is unset</returns>
    [GLib.Version("1.8")]
    public Pango.Color? GetColor(Pango.RenderPart part)
    {
        var colorHandle = Pango.Internal.Renderer.GetColor(this.Handle.DangerousGetHandle(), part);
        // An invalid handle means the part has no colour set, which maps to null rather than to a
        // default colour.
        return colorHandle.IsInvalid ? null : new Pango.Color(colorHandle.OwnedCopy());
    }
    
    /// <summary>
    /// Gets the layout currently being rendered using @renderer.
    /// 
    /// Calling this function only makes sense from inside a subclass's methods,
    /// like in its draw_shape() method, for example.
    /// 
    /// The returned layout should not be modified while still being
    /// rendered.
    /// 
    /// Since: 1.20
    /// </summary>
    /// <returns>the layout, or null if not set</returns>
    [GLib.Version("1.20")]
    public Pango.Layout? GetLayout()
    {
        var layoutPtr = Pango.Internal.Renderer.GetLayout(this.Handle.DangerousGetHandle());
        // false: the renderer keeps ownership of the layout, and this wrapper only references it.
        // A null pointer, meaning no layout is being rendered, gives null.
        return GObject.Internal.InstanceWrapper.WrapNullableHandle<Pango.Layout>(layoutPtr, false);
    }
    
    /// <summary>
    /// Gets the layout line currently being rendered using @renderer.
    /// 
    /// Calling this function only makes sense from inside a subclass's methods,
    /// like in its draw_shape() method, for example.
    /// 
    /// The returned layout line should not be modified while still
    /// being rendered.
    /// 
    /// Since: 1.20
    /// </summary>
    /// <returns>the layout line, or null if not being set</returns>
    [GLib.Version("1.20")]
    public Pango.LayoutLine? GetLayoutLine()
    {
        var lineHandle = Pango.Internal.Renderer.GetLayoutLine(this.Handle.DangerousGetHandle());
        // Outside a draw callback, no line is being rendered and this returns null.
        return lineHandle.IsInvalid ? null : new Pango.LayoutLine(lineHandle.OwnedCopy());
    }
    
    /// <summary>
    /// Gets the transformation matrix that will be applied when
    /// rendering.
    /// 
    /// Since: 1.8
    /// </summary>
    /// <returns>the matrix</returns>
    [GLib.Version("1.8")]
    public Pango.Matrix? GetMatrix()
    {
        var matrixHandle = Pango.Internal.Renderer.GetMatrix(this.Handle.DangerousGetHandle());
        // Null means no matrix is set. It does not mean an identity matrix.
        return matrixHandle.IsInvalid ? null : new Pango.Matrix(matrixHandle.OwnedCopy());
    }
    
    /// <summary>
    /// Informs Pango that the way that the rendering is done for
    /// @part has changed, and that it needs to be redone.
    /// 
    /// This should be called while `renderer` is already active.
    /// 
    /// Since: 1.8
    /// </summary>
    /// <param name="part">the part to query</param>
    [GLib.Version("1.8")]
    public void PartChanged(Pango.RenderPart part)
    {
        // Requires an active renderer, so that the change takes effect on the part being drawn.
        Pango.Internal.Renderer.PartChanged(this.Handle.DangerousGetHandle(), part);
    }
    
    /// <summary>
    /// Sets the alpha for part of the rendering. Note that the alpha may
    /// ignored by the renderer (for instance, it might not be supported
    /// with [class@Pango.CairoRenderer] if using a pattern for the color).  A
    /// value of 0 for the alpha indicates that the specified color should
    /// be taken entirely from the color specified by the corresponding
    /// foreground color attribute. Other values for alpha must be between
    /// 1 and 65536 inclusive.
    /// 
    /// Since: 1.38
    /// </summary>
    /// <param name="part">the part to set the alpha for</param>
    /// <param name="alpha">an alpha value between 1 and 65536 inclusive, or 0 to unset the alpha and use the color as solid</param>
    [GLib.Version("1.38")]
    public void SetAlpha(Pango.RenderPart part, ushort alpha)
    {
        // ushort limits alpha to 0..65535. 0 unsets the alpha; every other value is passed through
        // unchanged.
        Pango.Internal.Renderer.SetAlpha(this.Handle.DangerousGetHandle(), part, alpha);
    }
    
    /// <summary>
    /// Sets the color for part of the rendering.
    /// 
    /// Since: 1.8
    /// </summary>
    /// <param name="part">the part to change the color of</param>
    /// <param name="color">the new color or null to unset the current color</param>
    [GLib.Version("1.8")]
    public void SetColor(Pango.RenderPart part, Pango.Color? color)
    {
        // A null color becomes NullHandle, which unsets the part's colour rather than setting
        // black.
        Pango.Internal.Renderer.SetColor(this.Handle.DangerousGetHandle(), part, color?.Handle ?? Pango.Internal.ColorUnownedHandle.NullHandle);
    }
    
    /// <summary>
    /// Sets the transformation matrix that will be applied when rendering.
    /// 
    /// Since: 1.8
    /// </summary>
    /// <param name="matrix">a matrix to set as the new transformation or null to unset a previously set matrix</param>
    [GLib.Version("1.8")]
    public void SetMatrix(Pango.Matrix? matrix)
    {
        // A null matrix becomes NullHandle, which removes any matrix set earlier.
        Pango.Internal.Renderer.SetMatrix(this.Handle.DangerousGetHandle(), matrix?.Handle ?? Pango.Internal.MatrixUnownedHandle.NullHandle);
    }
    #endregion
}
