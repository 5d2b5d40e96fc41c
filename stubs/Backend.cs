// Stand-in renderer backend, not a renderer: Pango's concrete renderers are private to its Cairo
// backend or need an X display. It hands out what a real backend would (layouts, fonts and
// languages from Pango's FreeType font map) as native pointers, and a native PangoRenderer
// subclass that records what it is asked to draw.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Stubs
{
	public static class FontBackend
	{
		private const string Pango = "libpango-1.0.so.0";

		private static readonly IntPtr FontMap = pango_ft2_font_map_new();
		private static readonly IntPtr Context = pango_font_map_create_context(FontMap);

		/// <summary>A new PangoLayout holding the text in the font; the caller owns the reference.</summary>
		public static IntPtr NewLayout(string text, string font = "DejaVu Sans 12")
		{
			var layout = pango_layout_new(Context);
			var description = pango_font_description_from_string(font);
			pango_layout_set_font_description(layout, description);
			pango_font_description_free(description);
			pango_layout_set_text(layout, text, -1);
			return layout;
		}

		/// <summary>A font for a description such as "DejaVu Sans 12"; the caller owns the reference.</summary>
		public static IntPtr LoadFont(string font)
		{
			var description = pango_font_description_from_string(font);
			var result = pango_font_map_load_font(FontMap, Context, description);
			pango_font_description_free(description);
			return result;
		}

		/// <summary>Pango's interned language for a tag such as "en"; it is never freed.</summary>
		public static IntPtr Language(string tag) => pango_language_from_string(tag);

		/// <summary>A line of the layout; the layout owns it.</summary>
		public static IntPtr LayoutLine(IntPtr layout, int line) => pango_layout_get_line_readonly(layout, line);

		[DllImport("libpangoft2-1.0.so.0")]
		private static extern IntPtr pango_ft2_font_map_new();

		[DllImport(Pango)]
		private static extern IntPtr pango_font_map_create_context(IntPtr fontMap);

		[DllImport(Pango)]
		private static extern IntPtr pango_font_map_load_font(IntPtr fontMap, IntPtr context, IntPtr description);

		[DllImport(Pango)]
		private static extern IntPtr pango_font_description_from_string(string description);

		[DllImport(Pango)]
		private static extern void pango_font_description_free(IntPtr description);

		[DllImport(Pango)]
		private static extern IntPtr pango_layout_new(IntPtr context);

		[DllImport(Pango)]
		private static extern void pango_layout_set_font_description(IntPtr layout, IntPtr description);

		[DllImport(Pango)]
		private static extern void pango_layout_set_text(IntPtr layout, string text, int length);

		[DllImport(Pango)]
		private static extern IntPtr pango_layout_get_line_readonly(IntPtr layout, int line);

		[DllImport(Pango)]
		private static extern IntPtr pango_language_from_string(string tag);
	}

	/// <summary>
	/// A native subclass of PangoRenderer whose draw_glyph, draw_trapezoid and part_changed slots
	/// record each call. Pango's own draw_glyphs, draw_rectangle, draw_error_underline and
	/// draw_glyph_item reach those slots.
	/// </summary>
	public sealed class RecordingRenderer
	{
		public readonly record struct Glyph(IntPtr Font, uint Id, double X, double Y);

		public readonly record struct Trapezoid(int Part, double Y1, double X11, double X21, double Y2, double X12, double X22);

		private delegate void ClassInitFunc(IntPtr klass, IntPtr data);
		private delegate void DrawGlyphFunc(IntPtr renderer, IntPtr font, uint glyph, double x, double y);
		private delegate void DrawTrapezoidFunc(IntPtr renderer, int part, double y1, double x11, double x21, double y2, double x12, double x22);
		private delegate void PartChangedFunc(IntPtr renderer, int part);

		private const string GObject = "libgobject-2.0.so.0";

		private static readonly Dictionary<IntPtr, RecordingRenderer> Live = new();
		private static readonly ClassInitFunc ClassInit = OnClassInit;
		private static readonly DrawGlyphFunc DrawGlyph = OnDrawGlyph;
		private static readonly DrawTrapezoidFunc DrawTrapezoid = OnDrawTrapezoid;
		private static readonly PartChangedFunc PartChanged = OnPartChanged;
		private static readonly nuint Type = Register();

		/// <summary>A new native renderer; the caller owns its reference.</summary>
		public IntPtr Handle { get; }

		public List<Glyph> Glyphs { get; } = new();

		public List<Trapezoid> Trapezoids { get; } = new();

		public List<int> PartsChanged { get; } = new();

		/// <summary>Runs inside each draw_glyph call; it must not throw.</summary>
		public Action? OnGlyph { get; set; }

		public RecordingRenderer()
		{
			Handle = global::GObject.Internal.Object.NewWithProperties((global::GObject.Type)Type, []);
			lock (Live)
				Live[Handle] = this;
		}

		private static nuint Register()
		{
			var parent = pango_renderer_get_type();
			g_type_query(parent, out var query);
			return g_type_register_static_simple(parent, "StubsRecordingRenderer", query.ClassSize, ClassInit, query.InstanceSize, IntPtr.Zero, 0);
		}

		private static void OnClassInit(IntPtr klass, IntPtr data)
		{
			// PangoRendererClass: GObjectClass, then draw_glyphs, draw_rectangle,
			// draw_error_underline, draw_shape, draw_trapezoid, draw_glyph, part_changed, ...
			g_type_query(80 /* G_TYPE_OBJECT */, out var objectType);
			var slots = klass + (int)objectType.ClassSize;
			Marshal.WriteIntPtr(slots, 4 * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(DrawTrapezoid));
			Marshal.WriteIntPtr(slots, 5 * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(DrawGlyph));
			Marshal.WriteIntPtr(slots, 6 * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(PartChanged));
		}

		private static RecordingRenderer Of(IntPtr renderer)
		{
			lock (Live)
				return Live[renderer];
		}

		private static void OnDrawGlyph(IntPtr renderer, IntPtr font, uint glyph, double x, double y)
		{
			var self = Of(renderer);
			self.Glyphs.Add(new Glyph(font, glyph, x, y));
			self.OnGlyph?.Invoke();
		}

		private static void OnDrawTrapezoid(IntPtr renderer, int part, double y1, double x11, double x21, double y2, double x12, double x22)
			=> Of(renderer).Trapezoids.Add(new Trapezoid(part, y1, x11, x21, y2, x12, x22));

		private static void OnPartChanged(IntPtr renderer, int part) => Of(renderer).PartsChanged.Add(part);

		[StructLayout(LayoutKind.Sequential)]
		private struct TypeQuery
		{
			public nuint Type;
			public IntPtr TypeName;
			public uint ClassSize;
			public uint InstanceSize;
		}

		[DllImport("libpango-1.0.so.0")]
		private static extern nuint pango_renderer_get_type();

		[DllImport(GObject)]
		private static extern void g_type_query(nuint type, out TypeQuery query);

		[DllImport(GObject)]
		private static extern nuint g_type_register_static_simple(nuint parent, string name, uint classSize, ClassInitFunc classInit, uint instanceSize, IntPtr instanceInit, int flags);
	}
}
