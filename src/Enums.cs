namespace Pango
{
	/// <summary>
	/// The part of the rendering that a color, alpha or drawing call is for.
	/// </summary>
	public enum RenderPart
	{
		Foreground = 0,
		Background = 1,
		Underline = 2,
		Strikethrough = 3,
		Overline = 4,
	}

	/// <summary>
	/// The direction of text.
	/// </summary>
	public enum Direction
	{
		Ltr = 0,
		Rtl = 1,
		TtbLtr = 2,
		TtbRtl = 3,
		WeakLtr = 4,
		WeakRtl = 5,
		Neutral = 6,
	}
}
