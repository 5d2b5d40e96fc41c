namespace Pango
{
	/// <summary>
	/// A pair of a PangoItem and the glyphs resulting from shaping it.
	/// </summary>
	public sealed class GlyphItem
	{
		public Pango.Internal.GlyphItemOwnedHandle Handle { get; }

		public GlyphItem(Pango.Internal.GlyphItemOwnedHandle handle)
		{
			Handle = handle;
		}
	}
}
