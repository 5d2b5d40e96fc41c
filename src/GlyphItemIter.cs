namespace Pango
{
	/// <summary>
	/// An iterator over the clusters of a glyph item.
	/// </summary>
	public sealed class GlyphItemIter
	{
		public Pango.Internal.GlyphItemIterOwnedHandle Handle { get; }

		public GlyphItemIter(Pango.Internal.GlyphItemIterOwnedHandle handle)
		{
			Handle = handle;
		}
	}
}
