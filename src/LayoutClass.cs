/*
 * Wraps a LayoutClassOwnedHandle and bases identity on that handle: Equals and GetHashCode both
 * defer to it, so two wrappers around equal handles compare equal and hash alike.
 */
using Pango.Internal;

namespace Pango
{
	public sealed class LayoutClass
	{
		public Pango.Internal.LayoutClassOwnedHandle Handle { get; }

		public LayoutClass(Pango.Internal.LayoutClassOwnedHandle handle)
		{
			Handle = handle;
		}

		public bool Equals(LayoutClass other)
		{
			if (other is null) return false;
			if (object.ReferenceEquals(this, other)) return true;
			return Handle.Equals(other.Handle);
		}

		public override bool Equals(object? obj) => object.ReferenceEquals(this, obj) || obj is LayoutClass o && Equals(o);
		public override int GetHashCode() => this.Handle.GetHashCode();
	}
}
