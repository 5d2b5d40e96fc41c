/*
 * Exposes a Pango layout line as a boxed record whose state lives behind a LayoutLineOwnedHandle.
 * Properties read and write the record's fields through the handle. Methods pass the handle to the
 * matching functions in Pango.Internal.LayoutLine. Output rectangles are allocated and wrapped
 * before the native call, which then fills them. Instances come from an existing handle, a freshly
 * created managed handle, or the factory hook used when native code hands back a pointer. Equality
 * and hashing follow the handle, and Dispose releases it.
 */
using GLib;
using Pango.Internal;

namespace Pango
{
	public sealed class LayoutLine : GLib.BoxedRecord, GObject.GTypeProvider, GObject.InstanceFactory, System.IEquatable<LayoutLine>, System.IDisposable
	{
		public Pango.Internal.LayoutLineOwnedHandle Handle { get; }

		public LayoutLine(Pango.Internal.LayoutLineOwnedHandle handle)
		{
			Handle = handle;
		}

		/// <summary>
		/// Allocates a new managed record, so the line gets its own storage instead of wrapping an
		/// existing pointer.
		/// </summary>
		public LayoutLine() : this(Pango.Internal.LayoutLineManagedHandle.Create()) { }

		/// <summary>
		/// ownsHandle picks the wrapper kind: true wraps the pointer directly in a new owned
		/// handle, and false routes it through FromUnowned instead.
		/// </summary>
		static object GObject.InstanceFactory.Create(nint handle, bool ownsHandle)
			=> new LayoutLine(ownsHandle ? new LayoutLineOwnedHandle(handle) : LayoutLineOwnedHandle.FromUnowned(handle));

		public static new GObject.Type GetGType() => (GObject.Type)Pango.Internal.LayoutLine.GetGType();

		public int StartIndex
		{
			get => Handle.GetStartIndex();
			set => Handle.SetStartIndex(value);
		}

		public int Length
		{
			get => Handle.GetLength();
			set => Handle.SetLength(value);
		}

		public uint IsParagraphStart
		{
			get => Handle.GetIsParagraphStart();
			set => Handle.SetIsParagraphStart(value);
		}

		public uint ResolvedDir
		{
			get => Handle.GetResolvedDir();
			set => Handle.SetResolvedDir(value);
		}

		/// <summary>
		/// Each returned Rectangle wraps the same handle that is passed to the native call, so the
		/// values GetExtents writes appear in inkRect and logicalRect after it returns.
		/// </summary>
		public void GetExtents(out Rectangle inkRect, out Rectangle logicalRect)
		{
			var inkRectHandle = RectangleOwnedHandle.Create();
			inkRect = new Rectangle(inkRectHandle);
			var logicalRectHandle = RectangleOwnedHandle.Create();
			logicalRect = new Rectangle(logicalRectHandle);
			Pango.Internal.LayoutLine.GetExtents(Handle, inkRectHandle, logicalRectHandle);
		}

		/// <remarks>
		/// Since 1.44
		/// </remarks>
		[Version("1.44")]
		public void GetHeight(out int height)
		{
			Pango.Internal.LayoutLine.GetHeight(Handle, out height);
		}

		/// <remarks>
		/// Since 1.50
		/// </remarks>
		[Version("1.50")]
		public int GetLength()
		{
			return Pango.Internal.LayoutLine.GetLength(Handle);
		}

		/// <summary>
		/// Follows the same pattern as GetExtents, except that GetPixelExtents fills the
		/// rectangles.
		/// </summary>
		public void GetPixelExtents(out Rectangle inkRect, out Rectangle logicalRect)
		{
			var inkRectHandle = RectangleOwnedHandle.Create();
			inkRect = new Rectangle(inkRectHandle);
			var logicalRectHandle = RectangleOwnedHandle.Create();
			logicalRect = new Rectangle(logicalRectHandle);
			Pango.Internal.LayoutLine.GetPixelExtents(Handle, inkRectHandle, logicalRectHandle);
		}

		/// <remarks>
		/// Since 1.50
		/// </remarks>
		[Version("1.50")]
		public Pango.Direction GetResolvedDirection()
		{
			return Pango.Internal.LayoutLine.GetResolvedDirection(Handle);
		}

		/// <remarks>
		/// Since 1.50
		/// </remarks>
		[Version("1.50")]
		public int GetStartIndex()
		{
			return Pango.Internal.LayoutLine.GetStartIndex(Handle);
		}

		public void IndexToX(int index, bool trailing, out int xPos)
		{
			Pango.Internal.LayoutLine.IndexToX(Handle, index, trailing, out xPos);
		}

		/// <remarks>
		/// Since 1.50
		/// </remarks>
		[Version("1.50")]
		public bool GetIsParagraphStart()
		{
			return Pango.Internal.LayoutLine.IsParagraphStart(Handle);
		}

		/// <remarks>
		/// Since 1.10
		/// </remarks>
		[Version("1.10")]
		public Pango.LayoutLine? Ref()
		{
			// An invalid returned handle maps to null rather than to a wrapper around it.
			var ret = Pango.Internal.LayoutLine.Ref(Handle);
			return ret.IsInvalid ? null : new LayoutLine(ret);
		}

		public void Unref()
		{
			Pango.Internal.LayoutLine.Unref(Handle);
		}

		/// <summary>
		/// The boolean result comes straight from the native call, which also sets index and
		/// trailing.
		/// </summary>
		public bool XToIndex(int xPos, out int index, out int trailing)
		{
			return Pango.Internal.LayoutLine.XToIndex(Handle, xPos, out index, out trailing);
		}

		/// <summary>
		/// Gives BoxedRecord callers the raw pointer held by Handle.
		/// </summary>
		nint GLib.BoxedRecord.GetHandle() => this.Handle.DangerousGetHandle();

		/// <summary>
		/// Null is unequal and the same instance is equal; in every other case, handle equality
		/// decides.
		/// </summary>
		public bool Equals(LayoutLine other)
		{
			if (other is null) return false;
			if (object.ReferenceEquals(this, other)) return true;
			return Handle.Equals(other.Handle);
		}

		public override bool Equals(object? obj) => object.ReferenceEquals(this, obj) || obj is LayoutLine o && Equals(o);
		public override int GetHashCode() => this.Handle.GetHashCode();
		/// <summary>
		/// Disposal goes only to Handle, because the wrapper holds no other state.
		/// </summary>
		public void Dispose() => this.Handle.Dispose();
	}
}
