/*
 * COM task allocator interface for allocating, resizing, measuring and freeing blocks of native
 * memory. PreserveSig keeps each method's native return value, so no HRESULT is turned into an
 * exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PeltaVik.Windows.Shell
{
	/// <summary>
	/// Allocates, frees, and manages memory.
	/// </summary>
	[ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("00000002-0000-0000-C000-000000000046")]
	public interface IMalloc
	{
		/// <summary>
		/// Returns IntPtr.Zero when the block cannot be allocated.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		IntPtr Alloc(uint cb);
		
		[MethodImpl(MethodImplOptions.PreserveSig)]
		IntPtr Realloc(IntPtr pv, uint cb);
		
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void Free(IntPtr pv);
		
		[MethodImpl(MethodImplOptions.PreserveSig)]
		uint GetSize(IntPtr pv);
		
		[MethodImpl(MethodImplOptions.PreserveSig)]
		short DidAlloc(IntPtr pv);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		void HeapMinimize();
	}
}
