/*
 * Tests the attribute callback handlers by calling each one's native delegate through a function
 * pointer, as native code would. The results must reach native code, filter delegates must see a
 * copied attribute, and Async and Notified handlers must stay alive only until their callback or
 * destroy notify has run, while Forever handlers stay.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Pango.Internal;

namespace Pango.Tests;

/// <summary>Calls each handler's native callback through its function pointer, as native code would.</summary>
public unsafe class CallbackTests
{
    private static IntPtr CallCopy(Internal.AttrDataCopyFunc callback)
        => ((delegate* unmanaged<IntPtr, IntPtr>)Marshal.GetFunctionPointerForDelegate(callback))(IntPtr.Zero);

    /// <summary>
    /// Passes the attribute pointer and zero user data; the native result is an int, read as true
    /// when it is nonzero.
    /// </summary>
    private static bool CallFilter(Internal.AttrFilterFunc callback, IntPtr attribute)
        => ((delegate* unmanaged<IntPtr, IntPtr, int>)Marshal.GetFunctionPointerForDelegate(callback))(attribute, IntPtr.Zero) != 0;

    private static void CallDestroy(GLib.Internal.DestroyNotify notify)
        => ((delegate* unmanaged<IntPtr, void>)Marshal.GetFunctionPointerForDelegate(notify))(IntPtr.Zero);

    [Fact]
    public void DataCopyHandlersReturnTheManagedResult()
    {
        var calls = 0;
        // Each call bumps calls first, so the results 41 through 45 show that each native call ran
        // the delegate once, in order, and that the Forever handler answers twice.
        Pango.AttrDataCopyFunc copy = () => 40 + ++calls;

        Assert.Equal(41, CallCopy(new AttrDataCopyFuncCallHandler(copy).NativeCallback));
        Assert.Equal(42, CallCopy(new AttrDataCopyFuncAsyncHandler(copy).NativeCallback));
        var forever = new AttrDataCopyFuncForeverHandler(copy);
        Assert.Equal(43, CallCopy(forever.NativeCallback));
        Assert.Equal(44, CallCopy(forever.NativeCallback));
        var notified = new AttrDataCopyFuncNotifiedHandler(copy);
        Assert.Equal(45, CallCopy(notified.NativeCallback));
        CallDestroy(notified.DestroyNotify);

        // A null delegate gives a null NativeCallback and a null DestroyNotify instead of
        // throwing.
        var none = new AttrDataCopyFuncNotifiedHandler(null!);
        Assert.Null(none.NativeCallback);
        Assert.Null(none.DestroyNotify);
    }

    [Fact]
    public void FilterHandlersGetACopyOfTheAttribute()
    {
        // The attribute's start and end indices are 2 and 5, as the check at the end reads back
        // from the two 32-bit fields after the class pointer.
        var attribute = Native.Foreground(2, 5);
        var seen = new List<Pango.Attribute>();
        Pango.AttrFilterFunc filter = a =>
        {
            seen.Add(a);
            // The answers alternate true, false, true, false, so the asserts show that each
            // handler passes the delegate's answer back as the native int.
            return seen.Count % 2 == 1;
        };

        Assert.True(CallFilter(new AttrFilterFuncCallHandler(filter).NativeCallback, attribute));
        Assert.False(CallFilter(new AttrFilterFuncAsyncHandler(filter).NativeCallback, attribute));
        Assert.True(CallFilter(new AttrFilterFuncForeverHandler(filter).NativeCallback, attribute));
        var notified = new AttrFilterFuncNotifiedHandler(filter);
        Assert.False(CallFilter(notified.NativeCallback, attribute));
        CallDestroy(notified.DestroyNotify);

        Assert.Equal(4, seen.Count);
        Assert.All(seen, a =>
        {
            var copy = a.Handle.DangerousGetHandle();
            // The wrapper points to a different block than the native attribute, so the delegate
            // got a copy that keeps the same range.
            Assert.NotEqual(attribute, copy);
            Assert.Equal((2, 5), (Marshal.ReadInt32(copy, IntPtr.Size), Marshal.ReadInt32(copy, IntPtr.Size + 4)));
        });
        var none = new AttrFilterFuncNotifiedHandler(null!);
        Assert.Null(none.NativeCallback);
        Assert.Null(none.DestroyNotify);
    }

    [Fact]
    public void HandlersStayAliveUntilReleased()
    {
        var (async, asyncCallback) = Unreferenced(() => new AttrDataCopyFuncAsyncHandler(() => 1), h => h.NativeCallback);
        var (notified, notifiedDestroy) = Unreferenced(() => new AttrDataCopyFuncNotifiedHandler(() => 1), h => h.DestroyNotify);
        var (forever, _) = Unreferenced(() => new AttrDataCopyFuncForeverHandler(() => 1), h => h.NativeCallback);
        // Before any native call, the Async and Notified handlers survive a full collection even
        // though nothing managed refers to them.
        Collect();
        Assert.True(Alive(async));
        Assert.True(Alive(notified));

        ((delegate* unmanaged<IntPtr, IntPtr>)asyncCallback)(IntPtr.Zero);
        ((delegate* unmanaged<IntPtr, void>)notifiedDestroy)(IntPtr.Zero);
        // One call of the Async callback, or one destroy notify, lets the handler be collected;
        // the Forever handler stays alive regardless.
        Collect();
        Assert.False(Alive(async));
        Assert.False(Alive(notified));
        Assert.True(Alive(forever));
    }

    /// <summary>A handler that nothing managed refers to, and the native pointer of one of its callbacks.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static (WeakReference<T>, IntPtr) Unreferenced<T>(Func<T> make, Func<T, Delegate> callback) where T : class
    {
        // Not inlined, so the handler local ends with this frame and only the weak reference and
        // the native pointer are left.
        var handler = make();
        return (new WeakReference<T>(handler), Marshal.GetFunctionPointerForDelegate(callback(handler)));
    }

    /// <summary>
    /// Not inlined, so the target fetched by TryGetTarget does not linger in the caller's frame and
    /// keep the handler alive.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool Alive<T>(WeakReference<T> handler) where T : class => handler.TryGetTarget(out _);

    /// <summary>
    /// The second collection reclaims what the finalizers released in between.
    /// </summary>
    private static void Collect()
    {
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
    }
}
