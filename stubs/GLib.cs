// Stand-in for the GLib binding layer that the project stands on: only the members that src/
// calls, doing their work through Debian's libglib-2.0.so.0.
using System;
using System.Runtime.InteropServices;

namespace GLib
{
	public static class Functions
	{
		[DllImport("libglib-2.0.so.0", EntryPoint = "g_malloc")]
		public static extern IntPtr Malloc(nuint size);

		[DllImport("libglib-2.0.so.0", EntryPoint = "g_free")]
		public static extern void Free(IntPtr mem);
	}

	public interface BoxedRecord
	{
		nint GetHandle();
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class VersionAttribute : Attribute
	{
		public VersionAttribute(string version) => Version = version;

		public string Version { get; }
	}
}

namespace GLib.Internal
{
	public delegate void DestroyNotify(IntPtr data);

	/// <summary>A UTF-8 copy of a managed string in GLib memory; a zero handle stands for null.</summary>
	public abstract class Utf8StringHandle : SafeHandle
	{
		protected Utf8StringHandle(string? value) : base(IntPtr.Zero, true)
		{
			if (value is null)
				return;
			var bytes = System.Text.Encoding.UTF8.GetBytes(value);
			SetHandle(Functions.Malloc((nuint)bytes.Length + 1));
			Marshal.Copy(bytes, 0, handle, bytes.Length);
		}

		public override bool IsInvalid => handle == IntPtr.Zero;

		protected override bool ReleaseHandle()
		{
			Functions.Free(handle);
			return true;
		}
	}

	public abstract class NullableUtf8StringHandle(string? value) : Utf8StringHandle(value);

	public sealed class NullableUtf8StringOwnedHandle : NullableUtf8StringHandle
	{
		private NullableUtf8StringOwnedHandle(string? value) : base(value) { }

		public static NullableUtf8StringOwnedHandle Create(string? value) => new(value);
	}

	public abstract class NonNullableUtf8StringHandle(string value) : Utf8StringHandle(value);

	public sealed class NonNullableUtf8StringOwnedHandle : NonNullableUtf8StringHandle
	{
		private NonNullableUtf8StringOwnedHandle(string value) : base(value) { }

		public static NonNullableUtf8StringOwnedHandle Create(string value) => new(value);
	}

	/// <summary>A GSList returned to the caller: releasing it frees the cells, the caller takes the elements.</summary>
	public sealed class SListOwnedHandle : SafeHandle
	{
		private SListOwnedHandle() : base(IntPtr.Zero, true) { }

		public override bool IsInvalid => handle == IntPtr.Zero;

		protected override bool ReleaseHandle()
		{
			g_slist_free(handle);
			return true;
		}

		[DllImport("libglib-2.0.so.0")]
		private static extern void g_slist_free(IntPtr list);
	}
}
