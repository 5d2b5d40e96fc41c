// Stand-in for the GObject binding layer that the project stands on: only the members that src/
// calls, doing their work through Debian's libgobject-2.0.so.0.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GObject
{
	public interface GTypeProvider
	{
		static abstract Type GetGType();
	}

	public interface InstanceFactory
	{
		static abstract object Create(IntPtr handle, bool ownsHandle);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class HandleAttribute<T> : Attribute
	{
	}

	/// <summary>A GType.</summary>
	public readonly struct Type
	{
		internal readonly nuint Value;

		private Type(nuint value) => Value = value;

		public static explicit operator Type(nuint value) => new(value);
	}

	/// <summary>
	/// A construct property. The project's classes have none, so no argument is ever read.
	/// </summary>
	public sealed class ConstructArgument
	{
	}

	public sealed class CreationData
	{
		public Internal.ObjectHandle Handle { get; set; } = null!;

		public Action<Object> Setup { get; set; } = null!;
	}

	public class Object
	{
		protected Object(Internal.ObjectHandle handle) => Handle = handle;

		protected Object(CreationData data)
		{
			Handle = data.Handle;
			data.Setup(this);
		}

		public Internal.ObjectHandle Handle { get; }
	}
}

namespace GObject.Internal
{
	/// <summary>A native object that a wrapper holds by a toggle reference, given back on release.</summary>
	public class ObjectHandle : SafeHandle
	{
		public ObjectHandle(IntPtr handle) : base(IntPtr.Zero, true) => SetHandle(handle);

		public override bool IsInvalid => handle == IntPtr.Zero;

		protected override bool ReleaseHandle()
		{
			InstanceCache.RemoveToggleRef(this);
			return true;
		}
	}

	public static class Object
	{
		internal const string Library = "libgobject-2.0.so.0";

		public static IntPtr NewWithProperties(Type type, ConstructArgument[] arguments)
		{
			if (arguments.Length > 0)
				throw new NotSupportedException("The type has no construct properties");
			return g_object_new_with_properties(type.Value, 0, IntPtr.Zero, IntPtr.Zero);
		}

		[DllImport(Library, EntryPoint = "g_object_ref")]
		public static extern IntPtr Ref(IntPtr obj);

		[DllImport(Library, EntryPoint = "g_object_unref")]
		public static extern void Unref(IntPtr obj);

		[DllImport(Library)]
		private static extern IntPtr g_object_new_with_properties(nuint type, uint nProperties, IntPtr names, IntPtr values);
	}

	public static class TypeClass
	{
		[DllImport(Object.Library, EntryPoint = "g_type_class_unref")]
		public static extern void Unref(IntPtr typeClass);
	}

	public static class Functions
	{
		[DllImport(Object.Library, EntryPoint = "g_boxed_copy")]
		public static extern IntPtr BoxedCopy(nuint boxedType, IntPtr srcBoxed);

		[DllImport(Object.Library, EntryPoint = "g_boxed_free")]
		public static extern void BoxedFree(nuint boxedType, IntPtr boxed);
	}

	/// <summary>
	/// The wrappers by native pointer. A wrapper holds a toggle reference on its object: while
	/// others hold references too the wrapper is kept alive, and when the toggle reference is the
	/// last one it is held weakly, so that collecting it releases the object.
	/// </summary>
	public static class InstanceCache
	{
		private sealed class Entry(GObject.Object obj)
		{
			public readonly WeakReference<GObject.Object> Weak = new(obj);
			public GObject.Object? Strong = obj;
		}

		private delegate void ToggleNotify(IntPtr data, IntPtr obj, bool isLastRef);

		private static readonly Dictionary<IntPtr, Entry> Entries = new();
		private static readonly ToggleNotify Notify = OnToggle;

		public static void AddToggleRef(GObject.Object obj)
		{
			var ptr = obj.Handle.DangerousGetHandle();
			lock (Entries)
				Entries[ptr] = new Entry(obj);
			g_object_add_toggle_ref(ptr, Notify, IntPtr.Zero);
		}

		internal static GObject.Object? Get(IntPtr ptr)
		{
			lock (Entries)
				return Entries.TryGetValue(ptr, out var entry) && entry.Weak.TryGetTarget(out var obj) ? obj : null;
		}

		internal static void RemoveToggleRef(ObjectHandle handle)
		{
			var ptr = handle.DangerousGetHandle();
			lock (Entries)
			{
				// A newer wrapper of the same object keeps its entry.
				if (Entries.TryGetValue(ptr, out var entry) && (!entry.Weak.TryGetTarget(out var obj) || obj.Handle == handle))
					Entries.Remove(ptr);
			}
			g_object_remove_toggle_ref(ptr, Notify, IntPtr.Zero);
		}

		private static void OnToggle(IntPtr data, IntPtr ptr, bool isLastRef)
		{
			lock (Entries)
			{
				if (Entries.TryGetValue(ptr, out var entry))
					entry.Strong = !isLastRef && entry.Weak.TryGetTarget(out var obj) ? obj : null;
			}
		}

		[DllImport(Object.Library)]
		private static extern void g_object_add_toggle_ref(IntPtr obj, ToggleNotify notify, IntPtr data);

		[DllImport(Object.Library)]
		private static extern void g_object_remove_toggle_ref(IntPtr obj, ToggleNotify notify, IntPtr data);
	}

	public static class InstanceWrapper
	{
		/// <summary>As WrapNullableHandle, but its result is never null: a zero pointer throws.</summary>
		public static T WrapHandle<T>(IntPtr handle, bool ownsHandle) where T : class, InstanceFactory
			=> WrapNullableHandle<T>(handle, ownsHandle) ?? throw new ArgumentException("A zero pointer has no wrapper", nameof(handle));

		/// <summary>
		/// Zero gives null; a pointer with a live wrapper gives that wrapper; else T makes one.
		/// With ownsHandle the caller's reference is dropped once the wrapper holds its own.
		/// </summary>
		public static T? WrapNullableHandle<T>(IntPtr handle, bool ownsHandle) where T : class, InstanceFactory
		{
			if (handle == IntPtr.Zero)
				return null;
			var instance = InstanceCache.Get(handle) as T ?? (T)T.Create(handle, ownsHandle);
			if (ownsHandle)
				Object.Unref(handle);
			return instance;
		}
	}
}
