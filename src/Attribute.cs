namespace Pango
{
	/// <summary>
	/// A text attribute over a range of bytes.
	/// </summary>
	public sealed class Attribute
	{
		public Pango.Internal.AttributeOwnedHandle Handle { get; }

		public Attribute(Pango.Internal.AttributeOwnedHandle handle)
		{
			Handle = handle;
		}
	}
}
