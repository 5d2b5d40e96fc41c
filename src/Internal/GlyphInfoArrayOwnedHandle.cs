/*
 * Copies glyph infos into one unmanaged block of back-to-back GlyphInfoData structs, which is
 * freed when the handle is released.
 */
using System;
using System.Runtime.InteropServices;

namespace Pango.Internal {

	public class GlyphInfoArrayOwnedHandle : GlyphInfoArrayHandle {

		private GlyphInfoArrayOwnedHandle(IntPtr ptr) : base (true) {
			SetHandle (ptr);
		}

		
		public static GlyphInfoArrayOwnedHandle Create (Pango.GlyphInfo[] data)
		{
			var structureSize = Marshal.SizeOf<GlyphInfoData> ();

			var mem = Marshal.AllocHGlobal(structureSize * data.Length);
			var ptr = mem;

			for (var i = 0; i < data.Length; i++) {
				// Each struct is read from its entry's own handle, and false is passed because the
				// freshly allocated slot holds nothing to free.
				Marshal.StructureToPtr<GlyphInfoData>(Marshal.PtrToStructure<GlyphInfoData>(data[i].Handle.DangerousGetHandle ()), ptr, false);
				ptr = ptr + structureSize;
			}

			return new GlyphInfoArrayOwnedHandle (mem);
		}

		protected override bool ReleaseHandle ()
		{
			Marshal.FreeHGlobal(handle);
			return true;
		}
	}
}
