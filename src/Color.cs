/*
 * Wraps a native color record. The parameterless constructor makes a new record through
 * ColorManagedHandle.Create, and each channel property reads or writes that record through Handle
 * on every access.
 */
namespace Pango
{
	/// <summary>
	/// A color in RGB, 16 bits a channel.
	/// </summary>
	public sealed class Color
	{
		public Pango.Internal.ColorHandle Handle { get; }

		public Color(Pango.Internal.ColorOwnedHandle handle)
		{
			Handle = handle;
		}

		public Color() : this(Pango.Internal.ColorManagedHandle.Create()) { }

		public ushort Red
		{
			get => Handle.GetRed();
			set => Handle.SetRed(value);
		}

		public ushort Green
		{
			get => Handle.GetGreen();
			set => Handle.SetGreen(value);
		}

		public ushort Blue
		{
			get => Handle.GetBlue();
			set => Handle.SetBlue(value);
		}
	}
}
