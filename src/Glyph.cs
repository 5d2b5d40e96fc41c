namespace Pango
{
	/// <summary>
	/// The 32-bit id of a glyph in a font, passed by value.
	/// </summary>
	public readonly record struct Glyph(uint Value);
}
