namespace Pango
{
	/// <summary>
	/// A string of glyphs with their positions and the clusters they come from.
	/// </summary>
	public sealed class GlyphString
	{
		public Pango.Internal.GlyphStringOwnedHandle Handle { get; }

		public GlyphString(Pango.Internal.GlyphStringOwnedHandle handle)
		{
			Handle = handle;
		}
	}
}
