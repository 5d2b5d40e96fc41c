namespace Pango;

/// <summary>
/// A `PangoFontset` represents a set of `PangoFont` to use when rendering text.
/// 
/// This is the simplest representation of the abstract `PangoFontset` interface.
/// Any #PangoFontsetSimple is also a #PangoFontset. However, the latter is an
/// abstrace interface that may be implemented by the backend in various ways.
/// As such, a #PangoFontset does not expose any information about the fonts
/// it represents except via the #PangoFontset interface. A #PangoFontsetSimple,
/// on the other hand, exposes its underlying list of #PangoFont. It does
/// that by implementing the #PangoFontMap interface itself.
/// 
/// A #PangoFontsetSimple is error-prone, see pango_fontset_simple_new() for details.
/// Use #PangoFontMap load_fontset() instead.
/// </summary>

[GObject.HandleAttribute<Pango.Internal.FontsetSimpleHandle>]
public class FontsetSimple : Fontset, GObject.GTypeProvider, GObject.InstanceFactory
{
    protected internal FontsetSimple(Pango.Internal.FontsetSimpleHandle handle) : base(handle)
    {
    }

#pragma warning disable CS0618
    [System.Obsolete("Regular C# constructors on native classes will be removed in a future version. Please see the linked documentation for more details. It contains scenarios and possible solutions to prepare for the upcoming changes.", DiagnosticId = "GirCore1007", UrlFormat = "https://gircore.github.io/docs/integration/diagnostic/1007.html")]
    public FontsetSimple(params GObject.ConstructArgument[] constructArguments) : this(CreateLegacy(constructArguments))
    {
    }

    [System.Obsolete("This constructor is a workaround to keep legacy APIs alive. Do not use it.")]
    protected FontsetSimple(GObject.CreationData data) : base(data)
    {
    }

    private static Pango.FontsetSimple CreateInstance(System.IntPtr ptr)
    {
        var instance = new Pango.FontsetSimple(new Pango.Internal.FontsetSimpleHandle(ptr));

        // The native constructor returns a reference owned by the caller. The toggle reference
        // adds a second one for the managed wrapper, and the caller's reference is then released
        // so that the toggle reference alone keeps the object alive.
        GObject.Internal.InstanceCache.AddToggleRef(obj: instance);
        GObject.Internal.Object.Unref(ptr);

        return instance;
    }

    private static GObject.CreationData CreateLegacy(GObject.ConstructArgument[] arguments)
    {
        // The object is created before the base constructor runs, so the constructor arguments
        // must be turned into a handle in this static helper.
        var handle = new Pango.Internal.FontsetSimpleHandle(GObject.Internal.Object.NewWithProperties(GetGType(), arguments));

        return new GObject.CreationData
        {
            Handle = handle,
            Setup = static obj =>
            {
                // Runs once the base constructor has stored the handle, with the same reference
                // swap as in CreateInstance.
                GObject.Internal.InstanceCache.AddToggleRef(obj: obj);
                GObject.Internal.Object.Unref(obj.Handle.DangerousGetHandle());
            }
        };
    }
#pragma warning restore CS0618

    /// <summary>
    /// Creates an object setting the specified constructs properties.
    /// It can be used instead of the regular constructor to provide constructor
    /// properties from the base classes.
    /// </summary>
    /// <param name="constructArguments"></param>
    /// <returns></returns> 
    public static Pango.FontsetSimple NewWithProperties(GObject.ConstructArgument[] constructArguments)
    {
        return CreateInstance(GObject.Internal.Object.NewWithProperties(GetGType(), constructArguments));
    }

    /// <summary>
    /// Creates a new <see cref="GObject.Object"/> with the type from the unmanaged code.
    /// </summary>
    /// <param name="ptr">The pointer to the unmanaged memory.</param>
    /// <param name="ownsHandle">True if created in managed code and unmanaged resources should also be released.</param>
    public static new Pango.FontsetSimple NewFromPointer(nint ptr, bool ownsHandle)
    {
        return GObject.Internal.InstanceWrapper.WrapHandle<Pango.FontsetSimple>(ptr, ownsHandle);
    }

    /// <summary>
    /// Creates a new #PangoFontsetSimple.
    /// &lt;warning&gt;
    /// #PangoFontsetSimple is not part of the Pango public API and no application
    /// should use it.
    /// 
    /// If you are designing it to be used in application code, stop thinking so and
    /// consider using a different design.
    /// 
    /// If you are using it because you have no other mechanism, read the source code
    /// of pango_fontset_simple_new() and refrain from using it.
    /// 
    /// Yes, such a mechanism does not currently exist, but as soon as such a mechanism
    /// will be added, this symbol will be removed.
    /// 
    /// Use #PangoFontMap load_fontset() instead.
    /// &lt;/warning&gt;
    /// </summary>
    /// <param name="language">a #PangoLanguage tag</param>
    public static Pango.FontsetSimple New(Pango.Language language)
    {
        // The language handle is only passed through; the new object's reference is handled by
        // CreateInstance.
        return CreateInstance(Pango.Internal.FontsetSimple.New(language.Handle));
    }

    /// <summary>
    /// This hides the base GetGType so the native type of this class is returned.
    /// </summary>
    public static new GObject.Type GetGType() => (GObject.Type) Pango.Internal.FontsetSimple.GetGType();

    static object GObject.InstanceFactory.Create(nint ptr, bool _)
    {
        // Unlike CreateInstance, no reference is released here, because this pointer is not a
        // fresh reference handed to this code; the ownership flag is ignored.
        var instance = new Pango.FontsetSimple(new Pango.Internal.FontsetSimpleHandle(ptr));

        GObject.Internal.InstanceCache.AddToggleRef(obj: instance);

        return instance;
    }

    /// <summary>
    /// &lt;note&gt;Method only available on PangoFontsetSimple objects from Pango &lt; 60.&lt;/note&gt;
    /// 
    /// Adds a font to the fontset
    /// </summary>
    /// <param name="font">a #PangoFont.</param>
    public void Append(Pango.Font font)
    {
        // The native append takes over one reference to the font, so an extra reference is added
        // first; otherwise the managed font's own reference would be handed to the fontset.
        GObject.Internal.Object.Ref(font.Handle.DangerousGetHandle());

        Pango.Internal.FontsetSimple.Append(Handle.DangerousGetHandle(), font.Handle.DangerousGetHandle());
    }

    /// <summary>
    /// &lt;note&gt;Method only available on PangoFontsetSimple objects from Pango &lt; 60.&lt;/note&gt;
    /// 
    /// Returns the number of fonts in the fontset.
    /// </summary>
    public int Size()
    {
        return Pango.Internal.FontsetSimple.Size(Handle.DangerousGetHandle());
    }
}
