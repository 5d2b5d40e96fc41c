namespace Pango
{
	/// <summary>
	/// A rectangle in Pango units or pixels, filled in by native calls.
	/// </summary>
	public sealed class Rectangle
	{
		public Pango.Internal.RectangleOwnedHandle Handle { get; }

		public Rectangle(Pango.Internal.RectangleOwnedHandle handle)
		{
			Handle = handle;
		}

		public int X => Handle.Read().X;
		public int Y => Handle.Read().Y;
		public int Width => Handle.Read().Width;
		public int Height => Handle.Read().Height;
	}
}
